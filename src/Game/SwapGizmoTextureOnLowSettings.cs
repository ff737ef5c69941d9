/*
 * Switches the materials on the chosen renderers between a two-texture look and a single-texture
 * look, following the graphics setting. Awake subscribes to graphics-change events and caches each
 * renderer's main and occluded textures. It then applies the current setting. OnDestroy
 * unsubscribes. From then on, every change event re-applies the new mode to the cached entries.
 */
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
using Fenralor.Utils.Settings;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class SwapGizmoTextureOnLowSettings : MonoBehaviour
    {
        private const string TEX_DEFAULT = "_MainTex";
        private const string TEX_OCCLUDED = "_OccTex";
        
        private GlobalEvents globalEvents;
        private GraphicsSettingsService graphicSettings;

        [SerializeField] private Renderer[] targetedRenderers;
        [Serializable]
        public struct RendererTextures
        {
            public RendererTextures(Renderer renderer, Texture defaultTexture, Texture occludedTexture)
            {
                Renderer = renderer;
                DefaultTexture = defaultTexture;
                OccludedTexture = occludedTexture;
            }

            public Renderer Renderer { get; private set; }
            public Texture DefaultTexture { get; private set; }
            public Texture OccludedTexture { get; private set; }
        }

        /// <summary>
        /// Holds only the renderers already processed, each with both textures present.
        /// </summary>
        private List<RendererTextures> lookup = new List<RendererTextures>();

        void Awake()
        {
            globalEvents = GlobalServiceLocator.Instance.Get<GlobalEvents>();
            globalEvents.Subscribe<GraphicsSettingsChangedEvent>(OnGraphicsSettingsChangedEvent);
            graphicSettings = GlobalServiceLocator.Instance.Get<GraphicsSettingsService>();

            foreach (var renderer in targetedRenderers)
            {
                // Reading material gives this renderer its own material instance, so later texture
                // swaps leave the shared material asset unchanged.
                var mat = renderer.material;
                var defTex = mat.GetTexture(TEX_DEFAULT);
                var occTex = mat.GetTexture(TEX_OCCLUDED);

                // A missing texture ends Awake at once. Later renderers are not cached, and the
                // current setting is not applied until the next change event.
                if (defTex == null || occTex == null)
                {
                    Debug.LogWarning("Couldn't find either a _MainTex or a _OccTex on the Material!", renderer.gameObject);
                    return;
                }

                RendererTextures entry = new RendererTextures(renderer, defTex, occTex);
                lookup.Add(entry);
            }

            SetToGraphicsMode(graphicSettings.CurrentSetting);
        }

        void OnDestroy()
        {
            globalEvents.Unsubscribe<GraphicsSettingsChangedEvent>(OnGraphicsSettingsChangedEvent);
        }

        private void OnGraphicsSettingsChangedEvent(GraphicsSettingsChangedEvent evt)
        {
            SetToGraphicsMode(evt.Mode);
        }

        private void SetToGraphicsMode(GraphicsMode mode)
        {
            // The check follows the enum's order: LOW and anything below it count as not pretty,
            // and any higher mode counts as pretty.
            var pretty = mode > GraphicsMode.LOW;

            MakePretty(lookup, pretty);
        }

        private void MakePretty(List<RendererTextures> entries, bool pretty)
        {
            foreach (var value in entries)
            {
                var mat = value.Renderer.material;

                mat.SetTexture(TEX_DEFAULT, value.DefaultTexture);
                // In the low mode the occluded slot gets the main texture, so occluded areas look
                // the same as unoccluded ones.
                mat.SetTexture(TEX_OCCLUDED, pretty ? value.OccludedTexture : value.DefaultTexture);
            }
        }
    }
}
