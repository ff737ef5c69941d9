namespace Game
{
    /// <summary>
    /// Holds a charger; on while one stands in it.
    /// </summary>
    public interface IBatteryBay : IPuzzleObjectProperty
    {
        bool IsOn { get; set; }
    }
}
