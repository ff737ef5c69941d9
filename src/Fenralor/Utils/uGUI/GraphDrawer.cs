/*
 * Plots a function as a polyline inside a fixed square from 100 to 200 on both axes, first drawing
 * the square's four edges.
 */
using System;
using UnityEngine;

namespace Fenralor.Utils.uGUI
{
	public static class GraphDrawer
	{
		public static void Draw(Func<float, float> function)
		{
			GUIUtils.DrawLine(new Vector2[]
			{
				new Vector2(100.0f, 100.0f),
				new Vector2(200.0f, 100.0f)
			});
			GUIUtils.DrawLine(new Vector2[]
			{
				new Vector2(200.0f, 100.0f),
				new Vector2(200.0f, 200.0f)
			});
			GUIUtils.DrawLine(new Vector2[]
			{
				new Vector2(200.0f, 200.0f),
				new Vector2(100.0f, 200.0f)
			});
			GUIUtils.DrawLine(new Vector2[]
			{
				new Vector2(100.0f, 200.0f),
				new Vector2(100.0f, 100.0f)
			});

			// Samples x from 0 to 0.99 in steps of 0.01. The 1 - y term flips y, so y = 1 lands on
			// the edge at 100 and y = 0 lands on the edge at 200.
			for (int i = 0; i < 99; ++i)
			{
				float x0 = i / 100.0f;
				float y0 = function(x0);
				float x1 = (i + 1) / 100.0f;
				float y1 = function(x1);

				GUIUtils.DrawLine(new Vector2[]
				{
					new Vector2(100.0f + 100.0f * x0, 100.0f + 100.0f * (1.0f - y0) ),
					new Vector2(100.0f + 100.0f * x1, 100.0f + 100.0f * (1.0f - y1))
				});
			}
		}
	}
}
