/*
 * An Image that, in play mode, shows a sprite loaded from the localization service by sheet and
 * key. On enable it subscribes to the service's loaded event. If loading has already finished, it
 * applies the image at once. Otherwise it hides the image and its optional background until the
 * event fires, then fades both in. OnDisable removes the subscription.
 */
using UnityEngine;
using UnityEngine.UI;
using Fenralor.Utils.Services;

namespace Fenralor.Utils.Localization
{
    /// <summary>
    /// Uses Localization to look up an image resource at run time.
    /// </summary>
    public class LocalizedImage : Image
    {
        [SerializeField] private bool preserveAspectLocalized;
        [SerializeField] private string sheet = "images";
        [SerializeField] private string key = "game_logo";
        [SerializeField] private float fadeInTime = 0.3f;
        [SerializeField] private Image background;

        private LocalizationService localization;
        private LocalizationService.LocalizedImage image;
        
        protected override void OnEnable()
        {
            base.OnEnable();

            if (Application.isPlaying)
            {
                preserveAspect = preserveAspectLocalized;
                localization = GlobalServiceLocator.Instance.Get<LocalizationService>();
                localization.OnLocalizationLoaded += OnLocalizationLoaded;

                if (localization.LoadingFinished)
                {
                    OnLocalizationLoaded();
                }
                else
                {
                    // A zero-duration fade hides the graphic instantly while localization is still
                    // loading, so it can fade in later.
                    CrossFadeAlpha(0f, 0f, true);
                    
                    if (background != null)
                        background.CrossFadeAlpha(0f, 0f, true);
                }
            }
        }

        private void OnLocalizationLoaded()
        {
            LocalizationService.LocalizedImage localizedImage = new LocalizationService.LocalizedImage(sheet, key);

            if (localizedImage.Value == null)
            {
                throw new System.ArgumentException(string.Format("[LocalizedImage] Unable to load image for: [{0} - {1}]", sheet, key));
            }

            // Each load creates a new Sprite covering the whole texture, pivoted at its centre
            // (0.5, 0.5). It is set as overrideSprite, so the serialized sprite stays untouched.
            overrideSprite = Sprite.Create(localizedImage.Value, new Rect(0, 0, localizedImage.Value.width, localizedImage.Value.height), new Vector2(0.5f, 0.5f));
            
            CrossFadeAlpha(1f, fadeInTime, true);
            
            if (background != null)
                background.CrossFadeAlpha(1f, fadeInTime, true);
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            // localization stays null if the component was never enabled in play mode, so the
            // unsubscribe is skipped then.
            if (Application.isPlaying && localization != null)
            {
                localization.OnLocalizationLoaded -= OnLocalizationLoaded;
            }
        }
    }
}
