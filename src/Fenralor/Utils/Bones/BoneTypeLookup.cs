using UnityEngine;

namespace Fenralor.Utils.Bones
{
    /// <summary>
    /// Names a bone of a character rig.
    /// </summary>
    public class BoneTypeDescriptor
    {
        public readonly string BoneName;

        public BoneTypeDescriptor(string boneName)
        {
            BoneName = boneName;
        }
    }

    /// <summary>
    /// A rig's bone lookup, made from its root transform; nothing looks a bone up yet.
    /// </summary>
    public class BoneTypeLookup
    {
        public BoneTypeLookup(Transform root)
        {
        }
    }
}
