/*
 * UI tile whose serialized Image shows the sprite passed to SetIcon.
 */
using Fenralor.Utils.Services;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class SolutionTile : MonoBehaviour
    {
        [SerializeField] private Image icon;

        public void SetIcon(Sprite icon)
        {
            this.icon.sprite = icon;
        }
    }
}
