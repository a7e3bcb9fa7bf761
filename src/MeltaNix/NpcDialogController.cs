namespace MeltaNix
{
    using UnityEngine;

    /// <summary>
    /// Holds the NPC speech bubbles shown beside the map panels, as its children.
    /// </summary>
    public class NpcDialogController : SingletonMono<NpcDialogController>
    {
        private GameObject bubble;

        /// <summary>
        /// Shows a new NPC bubble from its prefab in place of the last one, with text; its button
        /// names idControlNext as the tutorial's next NPC.
        /// </summary>
        public void ShowNpc(string text, int idControlNext)
        {
            Destroy(bubble);
            bubble = Instantiate(Resources.Load("Prefab/UI/Tutorial/NpcBubble")) as GameObject;
            bubble.transform.parent = transform;
            bubble.GetComponentInChildren<UILabel>().text = text;
            bubble.GetComponent<TutorialNpcButton>().idControlNPCNext = idControlNext;
        }

        public void OnBtnQuit()
        {
            foreach (Transform npc in transform)
            {
                npc.gameObject.SetActive(false);
            }
        }
    }
}
