namespace Game
{
    using UnityEngine;
    using UnityEngine.SceneManagement;

    /// <summary>
    ///     Launcher that starts the app by loading the main scene.
    /// </summary>
    public class ObbLoaderStarter : MonoBehaviour
    {
        /// <summary>
        ///     Reference to an optional background graphic to keep impression while
        ///     file transfers are going on.
        /// </summary>
        [SerializeField] private GameObject backgroundGraphicPrefab;

        /// <summary>
        ///     Starts the app.
        /// </summary>
        protected void Awake()
        {
            // Go straight to initialization.
            this.Continue();
        }

        /// <summary>
        ///     Basically the second half of Awake.
        /// </summary>
        private void Continue()
        {
            // Unity load.
            SceneManager.LoadScene("Main");
        }
    }
}
