/*
 * Hands this object's Camera to the cutscene camera service on Awake.
 */
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
	public class RegisterCutsceneCamera : MonoBehaviour
	{
		protected void Awake()
		{
			CutsceneCameraService cameraService = GlobalServiceLocator.Instance.Get<CutsceneCameraService>();
			cameraService.RegisterCamera(GetComponent<Camera>());
		}
	}
}
