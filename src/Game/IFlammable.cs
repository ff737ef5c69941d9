/*
 * Flammable element that can be set aflame or extinguished, and may be consumable.
 */
namespace Game
{
    public interface IFlammable : IPuzzleObjectProperty
    {
        bool IsAflame { get; set; }
        bool IsConsumable { get; }

        void SetAflame();
        void Extinguish();
    }
}
