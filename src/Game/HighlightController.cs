/*
 * Builds two outline copies of a graphic root at start and switches them between outline states.
 * Start gets ElementOutlineConfig from the service locator and makes an inner and an outer copy
 * whose mesh filters use the config's replacement meshes. It parents both under graphicRoot,
 * caches their renderers and hides them. SetHighlightLevel then clears both sets and applies the
 * full or medium materials, while SetColor tints the materials both sets currently use.
 */
using Fenralor.Utils;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
	public class HighlightController : MonoBehaviour, IHighlightController
	{
		[SerializeField]
		private GameObject graphicRoot;

		private Renderer[] innerRenderers;
		private Renderer[] outerRenderers;

		private ElementOutlineConfig config;

		private void Start()
		{
			config = GlobalServiceLocator.Instance.Get<ElementOutlineConfig>();

			// Both copies are taken before either is parented under graphicRoot, so the second is
			// made from the root as it stood before the first was attached.
			GameObject inner = CreateDuplicate(graphicRoot, "_Inactive");
			GameObject outer = CreateDuplicate(graphicRoot, "_Active1");

			inner.transform.SetParent(graphicRoot.transform);
			outer.transform.SetParent(graphicRoot.transform);

			// Renderers are cached only here, and every later outline and colour call works on
			// these two arrays.
			this.innerRenderers = inner.GetComponentsInChildren<Renderer>();
			this.outerRenderers = outer.GetComponentsInChildren<Renderer>();

			DisableOutline();
		}

		public void SetHighlightLevel(HighlightLevel level)
		{
			// Every level starts from a cleared state. Any level other than Full or Medium leaves
			// the outline off.
			DisableOutline();

			if (level == HighlightLevel.Full)
			{
				SetFullOutline();
				return;
			}

			if (level == HighlightLevel.Medium)
			{
				SetMediumOutline();
				return;
			}
		}

		public void SetColor(Color color)
		{
			// Assigns color to the materials
			AssignColor(innerRenderers, color);
			AssignColor(outerRenderers, color);
		}

		public void SetFullOutline()
		{
			// Full outline enables both sets: the inner copy with config.Active1 and the outer
			// with config.Active2.
			AssignMaterial(innerRenderers, config.Active1);
			AssignMaterial(outerRenderers, config.Active2);
		}

		public void SetMediumOutline()
		{
			// Medium outline shows only the inner copy, using config.Inactive.
			AssignMaterial(innerRenderers, config.Inactive);
			SetRenderersEnabled(outerRenderers, false);
		}

		public void DisableOutline()
		{
			SetRenderersEnabled(innerRenderers, false);
			SetRenderersEnabled(outerRenderers, false);
		}

		private void AssignColor(Renderer[] renderers, Color color)
		{
			for (int i = 0, count = renderers.Length; i < count; i++)
			{
				Renderer renderer = renderers[i];
				renderer.material.SetColor("_Color", color);
			}
		}

		private void AssignMaterial(Renderer[] renderers, Material material)
		{
			for (int i = 0, count = renderers.Length; i < count; i++)
			{
				Renderer renderer = renderers[i];
				// Shrinking the array to one slot before assigning leaves each renderer with
				// exactly one material, and the renderer is enabled again along with it.
				renderer.materials = new Material[1];
				renderer.material = material;
				renderer.enabled = true;
			}
		}

		private void SetRenderersEnabled(Renderer[] renderers, bool active)
		{
			for (int i = 0, count = renderers.Length; i < count; i++)
			{
				Renderer renderer = renderers[i];
				renderer.enabled = active;
			}
		}

		private GameObject CreateDuplicate(GameObject original, string nameSuffix)
		{
			// The copy comes from Ragdoll.CreateAlignedRagdoll with the original passed as both
			// arguments, and is stripped below.
			GameObject replica = Ragdoll.CreateAlignedRagdoll( original, original );

			// Remove all non-transform, non-mesh components
			Component[] modelComponents = replica.GetComponentsInChildren<Component>();
			// Only transforms, mesh filters and mesh renderers survive, so the copy draws the mesh
			// without the original's scripts, colliders or other components.
			foreach (Component component in modelComponents)
			{
				switch(component)
				{
					case MeshFilter _:
					case MeshRenderer _:
					case SkinnedMeshRenderer _:
					case Transform _:
						continue;
					default:
						break;
				}
				Destroy(component);
			}

			// Replace meshes with their outlined counterpart
			MeshFilter[] meshFilters = replica.GetComponentsInChildren<MeshFilter>();
			foreach (MeshFilter meshFilter in meshFilters)
			{
				Mesh replacement = config.GetReplacementMesh(meshFilter.sharedMesh);
				meshFilter.mesh = replacement;
			}

			replica.name += nameSuffix;

			return replica;
		}
	}
}
