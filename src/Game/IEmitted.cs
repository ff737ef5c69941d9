namespace Game
{
    /// <summary>
    /// Marks what an emitter puts out (a flame jet, a gas cloud): found near the emission origin,
    /// and not itself a fuel that catches fire.
    /// </summary>
    public interface IEmitted : IPuzzleObjectProperty
    {
    }
}
