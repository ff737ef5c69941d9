/*
 * A service asset that instantiates input-component prefabs by interaction type and tints every
 * renderer in each new instance with the colour assigned to the current mission's chapter.
 * InstantiateInteractionPrefab finds the prefab, spawns it facing the given direction, colours it
 * and returns the first IInputComponent found in its hierarchy. The mission selector is fetched
 * lazily from the global service locator unless one was supplied.
 */
using System.Collections.Generic;
using System;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// A service providing the prefabs of input components (buttons)
    /// </summary>
    public class InteractionPrefabs : ScriptableObject, IService
    {
        const float GIZMO_OFFSET_Y = 1f;
        /// <summary>
        /// Shader colour property that AdjustColors writes.
        /// </summary>
        const string PROP_COLOR = "_Color";
        
        public enum InteractionType
        {
            /// <summary>
            /// Numbering starts at 1, so the default value 0 matches no member.
            /// </summary>
            ArrowButton = 1,
            SwitchButton,
            CollectButton,
            HitButton,
            IgniteButton,
            Plank,
            ExitButton,
            DropQuad,
            MoveBusButton,
            SwitchButtonLeft,
            SwitchButtonRight
        }
        
        [System.Serializable]
        public class InputPrefab
        {
            public InteractionType Type;
            public GameObject Prefab;
        }
        
        [System.Serializable]
        public struct ChapterToColor
        {
            [SerializeField] public MissionChapter chapter;
            [SerializeField] public Color color;
            
            public MissionChapter Chapter { get { return chapter; } }
            public Color Color { get { return color; } }
        }
        
        [SerializeField] List<ChapterToColor> chapterColors;
        [SerializeField] List<InputPrefab> inputPrefabs;
        Fenralor.Utils.GameService.IMissionSelector missionSelect;
        Fenralor.Utils.GameService.IMissionSelector MissionSelect
        {
            get { return missionSelect ?? (missionSelect = GlobalServiceLocator.Instance.Get<MissionSelectionService>()); }
            set { missionSelect = value; }
        }
        
        /// <summary>
        /// Unity creates ScriptableObjects without calling this constructor, so MissionSelect is
        /// otherwise the game's mission selection service.
        /// </summary>
        public InteractionPrefabs(Fenralor.Utils.GameService.IMissionSelector missionSelector)
        {
            MissionSelect = missionSelector;
        }

        /// <summary>
        /// A linear search picks the first entry whose type matches. For example, asking for
        /// ArrowButton with forward (1,0,0) spawns that prefab rotated so its local z axis points
        /// along +x. An unregistered type yields null.
        /// </summary>
        public IInputComponent InstantiateInteractionPrefab(InteractionType type, Vector3 position, Vector3 forward)
        {
            for (int i = 0; i < inputPrefabs.Count; i++) {
                if (inputPrefabs [i].Type == type) {
                    var go = Instantiate (inputPrefabs [i].Prefab, position, Quaternion.LookRotation (forward));
                    AdjustColors(go);
                    // The component is searched for on the root and its children, so it may sit
                    // below the prefab's root.
                    return go.GetComponentInChildren<IInputComponent>();
                }
            }
            return null; // invalid prefab
        }
        
        /// <summary>
        /// Returns the colour of the first entry for the current chapter in list order, or white
        /// when the chapter has no entry. The current mission must be a
        /// MissionDatabase.MissionData.
        /// </summary>
        public Color GetColorForCurrentChapter()
        {
            var mission = MissionSelect.CurrentMission as MissionDatabase.MissionData;
            var chapter = mission.Chapter;
            for (int i = 0, n = chapterColors.Count; i < n; ++i) {
                var ctc = chapterColors[i];
                if (ctc.Chapter == chapter) {
                    return ctc.Color;
                }
            }
            return Color.white;
        }
        
        void AdjustColors(GameObject obj)
        {
            var c = GetColorForCurrentChapter();
            var rends = obj.GetComponentsInChildren<Renderer>();
            foreach (var r in rends) {
                // Renderer.material gives each renderer its own material instance, so tinting one
                // button leaves the shared material and other buttons unchanged.
                var mat = r.material;
                mat.SetColor(PROP_COLOR, c);
            }
        }
    }
}
