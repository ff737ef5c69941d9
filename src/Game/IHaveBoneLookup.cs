/*
 * Exposes a BoneTypeLookup for looking up an object's bones.
 */
using Fenralor.Utils.Bones;

namespace Game
{
    public interface IHaveBoneLookup
    {
        BoneTypeLookup BoneLookup { get; }
    }
}
