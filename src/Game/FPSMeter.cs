using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	public class FPSMeter : MonoBehaviour
	{
		[SerializeField]
		private int sampleFrames = 10;

		private List<float> frameTimes = new List<float>();

		protected void Awake()
		{
			DontDestroyOnLoad(gameObject);
		}

		protected void OnGUI()
		{
			if(GameDebugMenuService.ShowFPS && Event.current.type == EventType.Repaint)
			{
				// Keeps the last sampleFrames timestamps. OnGUI can run several times a frame, so
				// only the repaint event is sampled, once per frame.
				frameTimes.Add(Time.realtimeSinceStartup);
				if (frameTimes.Count > sampleFrames)
				{
					frameTimes.RemoveAt(0);
				}
				float sampleBegin = frameTimes[0];
				float sampleEnd = frameTimes[frameTimes.Count - 1];
				float sampleTime = sampleEnd - sampleBegin;
				int sampleFrameNum = frameTimes.Count;
				// With 10 stamps spread over 0.18 s this gives 1 / (0.18 / 10) ≈ 56 fps. The first
				// call has a span of zero and gives infinity.
				float sampleFPS = 1f / (sampleTime / sampleFrameNum);
				GUI.Label(new Rect(new Vector2(10, Screen.height - 75), new Vector2(200, 20)), Mathf.RoundToInt(sampleFPS).ToString() + " fps");
			}
		}
	}
}
