/*
 * Shows one mission in the selection grid: a numbered name, objective icons created under a
 * holder, a locked look and a highlight animation.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using Fenralor.Utils.Objectives;
using System.Collections.Generic;

namespace Game
{
	public class MissionSelectTile : MonoBehaviour
	{
		[SerializeField]
		Text text;
		[SerializeField]
		private GameObject activeAnimation;
		[SerializeField]
		Color disabledColor;
		[SerializeField]
		Graphic[] graphics;
		[SerializeField]
		private RectTransform objectivesHolder;

		bool highlight = true;

		private List<ObjectiveTile> objectiveTiles = new List<ObjectiveTile>();

		/// <summary>
		/// highlight starts true and the setter only calls SetHighlight on a change, so setting
		/// true on a fresh tile leaves the animation untouched.
		/// </summary>
		public bool Highlight
		{
			get { return highlight; }
			
			set
			{
				if (highlight != value)
				{
					SetHighlight(value);
				}
			}
		}

		public void SetName(int number, string name)
		{
			// The number is padded to two digits: 3 and "Name" give "03/Name".
			text.text = number.ToString( "00" ) + "/" + name;
		}

		public void AddObjective(GameObject prefab, bool completed, MissionChapter chapter)
		{
			var go = Instantiate(prefab, objectivesHolder);
			var objectiveTile = go.GetComponent<ObjectiveTile>();
			if(completed)
			{
				objectiveTile.SetCompleted(true);
			}

			objectiveTile.OverrideChapter(chapter);

			objectiveTiles.Add(objectiveTile);
		}

		public void SetLocked( bool locked)
		{
			Color graphicColor = !locked ? Color.white : disabledColor;
			for( int i = 0, count = graphics.Length; i < count; ++i )
			{
				Graphic graphic = graphics[i];
				graphic.color = graphicColor;
				// Objective tiles are updated inside the graphics loop, so with no graphics they
				// keep their previous state.
				for (int j = 0; j < objectiveTiles.Count; ++j)
				{
					var objectiveTile = objectiveTiles[j];
					objectiveTile.SetInactive(locked);
				}
			}
			GetComponent<Button>().interactable = !locked;
		}

		public void SetHighlight( bool highlight )
		{
			this.highlight = highlight;
			// activeAnimation is shown when highlight is false and hidden when it is true.
			this.activeAnimation.SetActive(!highlight);
		}
	}
}
