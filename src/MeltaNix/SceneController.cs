/*
 * Switches scenes by build index, either directly or through LoadingManager, and hides the splash
 * object on request. The loading UI object starts hidden at Start.
 */
namespace MeltaNix
{
    using UnityEngine;

    public class SceneController : MonoBehaviour
    {
        public UnityEngine.GameObject uiLoading;
        public UnityEngine.GameObject splash;

        public SceneId GetCurrentScene()
        {
            // The current level index is cast to SceneId, so SceneId values must follow the
            // scenes' build order.
            return (SceneId)Application.loadedLevel;
        }

        public void HideSplash()
        {
            this.splash.SetActive(false);
        }

        public void LoadScene(SceneId scene)
        {
            Application.LoadLevel((int)scene);
        }

        public void LoadSceneWithLoading(SceneId scene)
        {
            // Goes through LoadingManager instead of loading the level directly.
            SingletonMono<LoadingManager>.instance.LoadToScene(scene);
        }

        private void Start()
        {
            this.uiLoading.SetActive(false);
        }
    }
}
