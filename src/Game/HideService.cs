/*
 * Keeps a list of hideable objects and hides or shows all of them at once, skipping any already in
 * the requested state. Register ignores duplicates, and Unregister on an unknown object leaves the
 * list unchanged.
 */
using Fenralor.Utils.Services;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	public class HideService : IService
	{
		private readonly List<IHideable> hideables;

		public HideService()
		{
			hideables = new List<IHideable>();
		}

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
