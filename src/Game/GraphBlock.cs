/*
 * Collects every PuzzleElement below it in Awake and sets each one's ParentBlock to this block,
 * ready for graph building.
 */
using UnityEngine;

namespace Game
{
    public class GraphBlock : MonoBehaviour
    {
        public PuzzleElement[] PuzzleElements { get; private set; }

        protected void Awake()
        {
            PuzzleElements = GetComponentsInChildren<PuzzleElement>();

            for (int i = 0; i < PuzzleElements.Length; i++)
            {
                PuzzleElements[i].ParentBlock = this;
            }
        }
    }
}
