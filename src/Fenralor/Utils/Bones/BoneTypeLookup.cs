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
    /// Finds the bones of a rig under its root transform.
    /// </summary>
    public class BoneTypeLookup
    {
        private readonly Transform root;

        public BoneTypeLookup(Transform root)
        {
            this.root = root;
        }
    }
}
