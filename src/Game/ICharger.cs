namespace Game
{
    /// <summary>
    /// Powers a battery bay it stands in.
    /// </summary>
    public interface ICharger : IPuzzleObjectProperty
    {
    }
}
