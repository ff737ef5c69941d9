/*
 * Copies a cubemap, a color-shift mask, a water color, an area size and two offsets from the
 * inspector into the shader properties of every listed material, each frame. Edits made while
 * playing therefore reach those materials on the next frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Passtorendersettings : MonoBehaviour
{
	[SerializeField]
	private Texture colorshiftmask;
	[SerializeField]
	private Color watercolor;
	[SerializeField]
	private float areasize;

	[SerializeField]
	private Cubemap cubemap;

	[SerializeField]
	private List<Material> materials = new List<Material>();

	[SerializeField, Range(0, 100)]
	private float offsetx = 1;

	[SerializeField, Range(0, 100)]
	private float offsety = 1;

	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		// The property names are case-sensitive and take effect only where a material's shader
		// declares them.
		foreach (Material material in materials)
		{

			material.SetTexture("_CubeMap", cubemap);
			material.SetTexture("_ColorshiftMask", colorshiftmask);
			material.SetColor("_WaterColor", watercolor);
			material.SetFloat("_OffsetY", offsety);
			material.SetFloat("_OffsetX", offsetx);
			material.SetFloat("_AreasizeM", areasize);
		}
	}
}
