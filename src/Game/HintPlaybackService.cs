/*
 * Shows a recorded hint sequence one step at a time and abandons it when the player deviates.
 * SchedulePlayback stores a name and an entry list. Start builds one hidden GameObject per entry
 * (a ground line ending in a pip, or an icon), shows the first one and subscribes ReceiveMove to
 * HintEntry events. Each incoming move hides the current visual, then either advances currentHint
 * on a match or tears everything down through StopPlayback. The next visual appears only when
 * ShowNextHintIfAvailable is called.
 */
using Fenralor.Utils.Events;
using Fenralor.Utils.Flow;
using Fenralor.Utils.Services;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	public class HintPlaybackService : IScopedService
	{
		private const float PIP_SIZE = 0.3f;
		private const float LINE_SIZE = 0.04f;
		private const float UI_OFFSET = 0.03f;
		/// <summary>
		/// Point count for a line whose ends differ in height by more than 0.1. Flatter lines use 2
		/// points.
		/// </summary>
		private const int DENSITY = 25;
		
		public event Action<bool> OnHintPlaybackChanged = delegate { };

		private readonly LevelCameraService cameraService;
		private readonly GlobalEvents events;
		/// <summary>
		/// These three materials are shared by every visual built here, and their color is
		/// overwritten with the current chapter color each time a segment is built.
		/// </summary>
		private readonly Material line;
		private readonly Material pip;
		private readonly Material gizmoIndicator;
		private readonly List<GameObject> hintVisuals = new List<GameObject>();
		private readonly InteractionPrefabs interactionPrefabs;
		
		private string hintName;
		/// <summary>
		/// This is the caller's list, held by reference. StopPlayback clears it, so the list handed
		/// to SchedulePlayback is emptied when playback stops or is rescheduled.
		/// </summary>
		private List<HintEntry> hints;
		private bool playbackRunning;
		/// <summary>
		/// Index of the entry expected next. It equals hints.Count once every step has matched.
		/// </summary>
		private int currentHint;

		
		public HintPlaybackService(GlobalEvents events, LevelCameraService cameraService, Material line, Material pip, Material gizmoIndicator, InteractionPrefabs interactionPrefabs)
		{
            this.interactionPrefabs = interactionPrefabs;
			this.cameraService = cameraService;
			this.events = events;
			this.line = line;
			this.pip = pip;
			this.gizmoIndicator = gizmoIndicator;
		}

		public string HintName { get { return hintName; } }
		public bool PlaybackRunning { get { return playbackRunning; } }
		public bool CanShowCurrentHint { get { return playbackRunning && currentHint < hints.Count; } }
		/// <summary>
		/// True only after hints have been scheduled and before Start has begun playing them.
		/// </summary>
		public bool WillPlayHints { get { return hints != null && !PlaybackRunning; } }
		public HintEntry CurrentHint { get { return currentHint < hints.Count ? hints[currentHint] : null; } }
		
		public void Start()
		{
			if (WillPlayHints)
			{
				playbackRunning = true;
				OnHintPlaybackChanged(playbackRunning);
				PlaybackHints(hints); 
			}
		}

		public void Stop()
		{
			if (hints != null && PlaybackRunning)
			{
				StopPlayback();
			}
		}

		/// <summary>
		/// Always stops first. That destroys current visuals, empties the previously scheduled list
		/// and raises OnHintPlaybackChanged(false) even if nothing was running. Playback begins
		/// only when Start is called.
		/// </summary>
		public void SchedulePlayback(string name, List<HintEntry> hints)
		{
			StopPlayback();
			hintName = name;
			this.hints = hints;
		}
		
		/// <summary>
		/// ReceiveMove only hides the old visual, so this reveals the one at the advanced index.
		/// Past the last entry it does nothing.
		/// </summary>
		public void ShowNextHintIfAvailable() {
			if(currentHint < hintVisuals.Count) {
				hintVisuals[currentHint].SetActive(true);
			}
		}
		
		/// <summary>
		/// True when the points are at most 0.1 units apart, the same tolerance CompareTo uses.
		/// </summary>
		public bool HintTargetPositionValid(Vector3 playerPosition, Vector3 targetPosition) {
			float distance = Vector3.Distance(playerPosition, targetPosition);
			return distance <= 0.1f;
		}
		
		private void StopPlayback()
		{
			// Unsubscribing first keeps further HintEntry events out of ReceiveMove during
			// teardown.
			events.Unsubscribe<HintEntry>(ReceiveMove);
			for (int i = 0; i < hintVisuals.Count; i++)
			{
				GameObject.Destroy (hintVisuals[i]);
			}
			playbackRunning = false;
			OnHintPlaybackChanged(playbackRunning);

			if (hints != null)
            {
                hints.Clear ();
                hints = null;
            }

			hintVisuals.Clear ();
		}

		private void PlaybackHints(List<HintEntry> hints)
		{
			events.Subscribe<HintEntry>(ReceiveMove);
			hintVisuals.Clear();

			// Every entry gets its visual up front, all created inactive, and only index 0 is
			// shown if the list is not empty.
			currentHint = 0;

			for (int i = 0; i < hints.Count; i++)
			{
				hintVisuals.Add(GenerateHintSegment(hints[i]));
			}
			
			if (currentHint < hintVisuals.Count)
			{
				hintVisuals[currentHint].SetActive (true);
			}
		}

		private GameObject GenerateHintSegment(HintEntry hintEntry)
		{
			GameObject go = new GameObject("Hint");
			// A target without an icon gives a line, and an icon takes precedence over a target.
			// An entry with neither still yields an empty, inactive object, which keeps
			// hintVisuals index-aligned with hints.
			if (hintEntry.HasPlayerTarget && !hintEntry.HasIcon)
			{
				CreateLine(go, hintEntry);
			}
			else if (hintEntry.HasIcon) {
				CreateIcon(go, hintEntry);
			}
			go.SetActive(false);
			return go;
		}

        private void CreateLine(GameObject go, HintEntry hintEntry)
        {
			// Make the hint look at the ground
			go.transform.forward = -Vector3.up;

			Vector3 dirCorrection;
			
            Vector3 currentOffset = hintEntry.positionPlayerTarget - hintEntry.positionPlayerCurrent;
			// The offset is 0.12 units (0.3 × 0.4) along the move direction. It is zero when the
			// target equals the start, because Unity normalizes a zero vector to zero.
			dirCorrection = currentOffset.normalized * PIP_SIZE * 0.4f;

			Vector3 hintStartPos = hintEntry.positionPlayerCurrent + Vector3.up * UI_OFFSET;
			Vector3 hintEndPos = hintEntry.positionPlayerTarget + Vector3.up * UI_OFFSET;

			int density = 0;

			// Example: ends at y 0.03 and 1.03 differ by 1, giving 25 arc points. Ends at equal
			// height give 2 points.
			if(Mathf.Abs(hintStartPos.y - hintEndPos.y) > 0.1f)
			{
				density = DENSITY;
			}
			else
			{
				density  = 2;
			}
			
			LineRenderer lr = go.AddComponent<LineRenderer>();
			Vector3[] positions = new Vector3[density];
			for (int i = 0; i < density; i++)
			{
				// max is density − 1 (24 or 1), so t spans 0 to 1 without dividing by zero. The
				// start is always inset, and the end only in the 2-point case.
				positions[i] = GetArcPoint(hintStartPos + dirCorrection, hintEndPos - (density != 2 ? Vector3.zero : dirCorrection), i, density-1);
			}
			lr.sharedMaterial = line;

			// This sets the color on the shared material, so every existing line takes the newest
			// chapter color.
			line.color = interactionPrefabs.GetColorForCurrentChapter();
			lr.loop = false;
			lr.useWorldSpace = true;
			lr.widthMultiplier=LINE_SIZE;
			lr.positionCount=density;
			lr.SetPositions(positions);
			Gradient gradient = new Gradient ();
			// White keys leave the material's color as it is. Alpha rises from 0 at the start to
			// full at the midpoint and stays full to the end.
			gradient.SetKeys(new GradientColorKey[] 
			{
				new GradientColorKey(Color.white, 0f),
				new GradientColorKey(Color.white, 0.5f),
				new GradientColorKey(Color.white, 1f)},
				new GradientAlphaKey[] 
			{
					new GradientAlphaKey(0f, 0), 
					new GradientAlphaKey(1.0f, 0.5f), 
					new GradientAlphaKey(1.0f, 1.0f) 
			}
			);
			lr.colorGradient=gradient;
			lr.alignment=LineAlignment.View;
			
			// The pip sits at the raised end point, not at the inset line end.
			CreatePip(go, hintEndPos);
        }

		private void CreateIcon(GameObject go, HintEntry hintEntry)
        {
            go.transform.position = hintEntry.positionIcon;
            // The icon takes the camera's facing at build time, and nothing here updates it later.
            go.transform.forward = cameraService.Camera.transform.forward;
			GameObject quad = MakeQuad (go, gizmoIndicator, Vector3.one);
			quad.AddComponent<AutoScale> ();
        }

		private void CreatePip(GameObject go, Vector3 position)
	    {
			GameObject quad = MakeQuad(go, pip, Vector3.one * PIP_SIZE);
			quad.transform.position = position;
            quad.transform.forward = -Vector3.up;
		}

	    /// <summary>
	    /// Builds a quad parented to go at its local origin with the given scale. CreatePrimitive
	    /// adds a collider, and Destroy removes it at the end of the frame.
	    /// </summary>
	    private GameObject MakeQuad(GameObject go, Material mat, Vector3 scale)
	    {
		    GameObject quad = GameObject.CreatePrimitive(PrimitiveType.Quad);
		    GameObject.Destroy(quad.GetComponent<Collider>());

		    quad.GetComponent<Renderer>().sharedMaterial = mat;
		    // This writes to the material passed in, so every quad sharing it changes color.
		    mat.color = interactionPrefabs.GetColorForCurrentChapter();

		    quad.transform.parent = go.transform;
		    quad.transform.localPosition = Vector3.zero;
		    quad.transform.localRotation = Quaternion.identity;
		    quad.transform.localScale = scale;

			return quad;
        }

        /// <summary>
        /// Interpolates linearly between the ends and adds a vertical offset of
        /// Math.InverseQuadratic(t) times the height difference plus 0.1. Example: ends at y 0 and
        /// 1 give arcHeight 1.1, with t = i/24 in the 25-point case.
        /// </summary>
        private static Vector3 GetArcPoint(Vector3 startPos, Vector3 endPos, int current, int max)
        {
            float arcHeight = Mathf.Abs(startPos.y - endPos.y) + 0.1f;
            float t = (float)current / max;
            Vector3 heightDelta = Vector3.up * Fenralor.Utils.Math.InverseQuadratic(t) * arcHeight;
            return Vector3.Lerp(startPos, endPos, t) + heightDelta;
        }

		/// <summary>
		/// The current visual is hidden before the check, so even a matching move leaves nothing
		/// shown until ShowNextHintIfAvailable runs. A move after the last entry, or one that does
		/// not match, ends playback and empties the list.
		/// </summary>
		private void ReceiveMove(HintEntry hintEntry)
		{
			if (currentHint < hints.Count)
			{
				hintVisuals[currentHint].SetActive(false);
			}
			if (currentHint < hints.Count && hints[currentHint].CompareTo(hintEntry))
			{
				currentHint++;
			}
			else
			{
				StopPlayback();
			}
		}
	}
}
