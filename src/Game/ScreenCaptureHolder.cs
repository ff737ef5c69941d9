/*
 * Wraps a RawImage so that other code can set its texture and its tint color without reaching the
 * image directly.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class ScreenCaptureHolder : MonoBehaviour
    {
        [SerializeField] RawImage image;

        public void SetTexture(Texture2D texture)
        {
            image.texture = texture;
        }

        public void SetColor(Color color)
        {
            image.color = color;
        }
    }
}
