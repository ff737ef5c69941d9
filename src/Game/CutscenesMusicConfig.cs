/*
 * Lists cutscenes that stop music and cutscenes that resume it. Matching is by name substring: a
 * cutscene counts as listed when its name contains a listed cutscene's name, so an entry named
 * "Intro" also matches "Intro_B".
 */
using Fenralor.Utils;
using Fenralor.Utils.Cutscene;
using UnityEngine;

namespace Game
{
    public class CutscenesMusicConfig : ScriptableObject
    {
        [SerializeField]
        private CutsceneSequence[] cutscenesStoppingMusic;
        [SerializeField]
        private CutsceneSequence[] cutscenesResumingMusic;

        public bool StopsMusic(CutsceneSequence cutscene)
        {
            return Contains(cutscenesStoppingMusic, cutscene);
        }

        public bool ResumesMusic(CutsceneSequence cutscene)
        {
            return Contains(cutscenesResumingMusic, cutscene);
        }

        private bool Contains(CutsceneSequence[] cutscenes, CutsceneSequence cutscene)
        {
            foreach (var c in cutscenes)
            {
                if (cutscene.name.Contains(c.name))
                    return true;
            }
            return false;
        }
    }
}
