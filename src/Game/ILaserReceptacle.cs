namespace Game
{
    /// <summary>
    /// On while a laser beam reaches it.
    /// </summary>
    public interface ILaserReceptacle : IPuzzleObjectProperty
    {
        bool IsOn { get; set; }
    }
}
