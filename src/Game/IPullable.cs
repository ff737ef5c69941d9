using Fenralor.Utils.Actors;
using Fenralor.Utils.Animations;

namespace Game
{
    /// <summary>
    /// Something the player can pull towards itself; it animates along with the player's pull.
    /// </summary>
    public interface IPullable : IPuzzleObjectProperty
    {
        AnimatorWrapper AnimatorWrapper { get; }
        BiomechanicStateHandler StateHandler { get; }
    }
}
