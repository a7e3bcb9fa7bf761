namespace MeltaNix
{
    using UnityEngine;

    /// <summary>
    /// Holds the NPC speech bubbles shown beside the map panels, as its children.
    /// </summary>
    public class NpcDialogController : SingletonMono<NpcDialogController>
    {
        public void OnBtnQuit()
        {
            foreach (Transform npc in transform)
            {
                npc.gameObject.SetActive(false);
            }
        }
    }
}
