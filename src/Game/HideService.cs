using Fenralor.Utils.Services;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	public class HideService : IService
	{
		private List<IHideable> hideableList;

		// Made on first use too: the service locator builds this service without running the constructor.
		private List<IHideable> hideables { get { return hideableList ?? (hideableList = new List<IHideable>()); } set { hideableList = value; } }

		public HideService()
		{
			hideables = new List<IHideable>();
		}

		/// <summary>
		/// Duplicates are ignored, so a hideable registered twice is still toggled once.
		/// </summary>
		public void Register(IHideable hideable)
		{
			if (!hideables.Contains(hideable))
			{
				hideables.Add(hideable);
			}
		}

		public void Unregister(IHideable hideable)
		{
			hideables.Remove(hideable);
		}

		/// <summary>
		/// Only hideables not already hidden are told to hide, so Hide never runs twice on the same
		/// one; Show mirrors this.
		/// </summary>
		public void Hide()
		{
			for (int i = 0; i < hideables.Count; i++)
			{
				IHideable hideable = hideables[i];
				if (!hideable.Hidden)
				{
					hideable.Hide();
				}
			}
		}

		public void Show()
		{
			for (int i = 0; i < hideables.Count; i++)
			{
				IHideable hideable = hideables[i];
				if (hideable.Hidden)
				{
					hideable.Show();
				}
			}
		}
	}
}
