/*
 * ColorID-keyed switch whose on state can be read and set.
 */
namespace Game
{
    public interface ISwitch : IPuzzleObjectProperty
    {
        ColorID ID { get; }
        bool IsOn { get; set; }
    }
}
