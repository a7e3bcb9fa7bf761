/*
 * Each click adds a tutorial NPC and queues idControlNPCNext; an id of 29 then becomes 33.
 */
using UnityEngine;
using MeltaNix;

public class TutorialNpcButton : MonoBehaviour {

    public int idControlNPCNext;

    void OnClick()
    {
        SingletonMono<TutorialManager>.instance.AddNpc();
        TutorialManager.AddIDNpcNext(idControlNPCNext);
        if (idControlNPCNext == 29)
            idControlNPCNext = 33;
    }

}
