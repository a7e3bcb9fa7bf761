namespace MeltaNix
{
    using UnityEngine;

    /// <summary>
    /// The frames drawn around the map pages (2: achievements, 3: quests).
    /// </summary>
    public class ItemManager : SingletonMono<ItemManager>
    {
        public GameObject[] frames;

        public void HideAll()
        {
            foreach (GameObject frame in frames)
            {
                frame.SetActive(false);
            }
        }
    }
}
