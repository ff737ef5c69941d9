/*
 * A service asset that holds three outline materials and a table that maps original meshes to
 * replacement meshes.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game
{
    public class ElementOutlineConfig : ScriptableObject, Fenralor.Utils.Services.IService
    {
        [UnityEngine.SerializeField] Material inactive, active1, active2;
        [UnityEngine.SerializeField] List<MeshReplacementEntry> lookup;
        
        public Material Inactive { get { return inactive; } }
        public Material Active1 { get { return active1; } }
        public Material Active2 { get { return active2; } }
        
        [System.Serializable]
        public struct MeshReplacementEntry
        {
            [UnityEngine.SerializeField] Mesh original;
            [UnityEngine.SerializeField] Mesh replacement;
            
            public MeshReplacementEntry(Mesh original, Mesh replacement)
            {
                this.original = original;
                this.replacement = replacement;
            }
            
            public Mesh Original { get { return original; } }
            public Mesh Replacement { get { return replacement; } }
        }
        
        /// <summary>
        /// Scans the table in list order and returns a new copy of the first matching replacement,
        /// or a copy of the original when nothing matches. The caller gets its own mesh instance,
        /// so changing it leaves the shared asset untouched. When the same original appears twice,
        /// only the first entry counts.
        /// </summary>
        public Mesh GetReplacementMesh(Mesh original)
        {
            foreach (var entry in lookup) {
                if (entry.Original == original) {
                    return Instantiate (entry.Replacement);
                }
            }
            return Instantiate(original);
        }
    }
}
