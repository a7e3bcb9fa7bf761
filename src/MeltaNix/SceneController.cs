namespace MeltaNix
{
    using UnityEngine;

    public class SceneController : MonoBehaviour
    {
        public UnityEngine.GameObject uiLoading;

        public SceneId GetCurrentScene()
        {
            // SceneId values must follow the build index order, because the cast here and in
            // LoadScene relies on it.
            return (SceneId)Application.loadedLevel;
        }

        public void HideSplash()
        {
        }

        public void LoadScene(SceneId scene)
        {
            Application.LoadLevel((int)scene);
        }

        public void LoadSceneWithLoading(SceneId scene)
        {
            // Goes through SceneLoadManager instead of loading the level directly.
            SingletonMono<SceneLoadManager>.instance.LoadToScene(scene);
        }

        private void Start()
        {
            // uiLoading must be assigned, or Start throws.
            this.uiLoading.SetActive(false);
        }
    }
}
