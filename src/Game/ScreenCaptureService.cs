/*
 * Captures a camera's view into a Texture2D and can show that capture in place of the camera. The
 * constructor instantiates a ScreenCaptureHolder prefab from Resources, keeps it across scene
 * loads and hides it. CaptureFromCamera renders into a temporary RenderTexture and copies the
 * pixels into LastResult. StartRenderWithLastResult shows the holder with that texture, or black
 * if there is none, and deactivates the camera. StopRenderWithLastResult reverses this.
 */
using Fenralor.Utils.Services;

using UnityEngine;

namespace Game
{
	public class ScreenCaptureService : IService
	{
		private ScreenCaptureHolder screenCaptureHolder;
		private RenderTexture renderTexture;
		private Texture2D resultingTexture;

		public ScreenCaptureService()
		{
            screenCaptureHolder = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/ScreenCaptureHolder") as GameObject).GetComponent<ScreenCaptureHolder>();
            Object.DontDestroyOnLoad(screenCaptureHolder.gameObject);
			screenCaptureHolder.gameObject.SetActive(false);
            resultingTexture = null;
		}

        public Texture2D LastResult { get { return resultingTexture; } }

        public void CaptureFromCamera(Camera camera, int width, int height, float resultingResolutionMultiplier = 1f)
		{
			// Skipped when system memory is under 1024 MB; LastResult then keeps any earlier
			// capture.
			if (SystemInfo.systemMemorySize < 1024) return;

			// Example: 1920x1080 at 0.5 gives 960x540, and CeilToInt rounds fractional sizes up.
			int textureWidth = Mathf.CeilToInt(width * resultingResolutionMultiplier);
            int textureHeight = Mathf.CeilToInt(height * resultingResolutionMultiplier);

			renderTexture = new RenderTexture(textureWidth, textureHeight, 24);
			RenderTexture previousTarget = camera.targetTexture;
			RenderTexture previousActive = RenderTexture.active;
			camera.targetTexture = renderTexture;

			// The previous capture is destroyed before it is replaced.
			if (resultingTexture != null) Object.Destroy(resultingTexture);
			resultingTexture = new Texture2D(textureWidth, textureHeight, TextureFormat.RGB24, false);
			camera.Render();
			// ReadPixels reads from RenderTexture.active, so this must be set after Render and
			// before the read. Both the camera target and the active texture are restored
			// afterwards.
			RenderTexture.active = renderTexture;
			resultingTexture.ReadPixels(new Rect(0, 0, textureWidth, textureHeight), 0, 0, false);
			resultingTexture.Apply();

			camera.targetTexture = previousTarget;
			RenderTexture.active = previousActive;
			renderTexture.Release();
			Object.Destroy(renderTexture);
			renderTexture = null;
		}

		public void StartRenderWithLastResult(Camera cameraToDisable)
		{
			if (LastResult != null)
			{
				screenCaptureHolder.SetColor(Color.white);
				screenCaptureHolder.SetTexture(LastResult);
			}
			else
			{
                screenCaptureHolder.SetColor(Color.black);
            }

			screenCaptureHolder.gameObject.SetActive(true);
            cameraToDisable.gameObject.SetActive(false);
        }

        public void StopRenderWithLastResult(Camera cameraToEnable, bool clearResult = false)
		{
			screenCaptureHolder.gameObject.SetActive(false);
            cameraToEnable.gameObject.SetActive(true);
            screenCaptureHolder.SetColor(Color.black);

			if (clearResult)
			{
                ClearResult();
			}
        }

        public void ClearResult()
        {
			Object.Destroy(resultingTexture);
			resultingTexture = null;
        }
	}
}
