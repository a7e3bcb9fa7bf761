namespace MeltaNix
{
    using UnityEngine;

    /// <summary>
    /// The pages opened over the map; quitting closes them and shows the map again.
    /// </summary>
    public class UIPageManager : SingletonMono<UIPageManager>
    {
        public GameObject[] pages;

        public void OnBtnQuit()
        {
            foreach (GameObject page in pages)
            {
                if (page != null)
                {
                    page.SendMessage("Hide", null, SendMessageOptions.DontRequireReceiver);
                    page.SetActive(false);
                }
            }
            GameController.instance.subMapState = SubMapState.MAP_STATE_NONE;
            MainUIManager.instance.mapGO.SetActive(true);
        }
    }
}
