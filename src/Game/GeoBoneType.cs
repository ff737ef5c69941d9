/*
 * Provides a shared bone descriptor for the lantern bone, named "Bip001 Lantern_Item".
 */
using Fenralor.Utils.Bones;
using UnityEngine;

namespace Game
{
	public class GeoBoneType : BoneTypeDescriptor
	{
        public GeoBoneType() : base(string.Empty) { }

        public static BoneTypeDescriptor LanternBone = new BoneTypeDescriptor("Bip001 Lantern_Item");
		}
}
