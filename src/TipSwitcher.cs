/*
 * Shows this object and, among the tip objects, only the one whose list position counted from 1
 * equals the record's ID; MyDisable hides everything.
 */
using System.Collections.Generic;
using FendaRel;
using UnityEngine;

public class TipSwitcher : MonoBehaviour
{
    public List<GameObject> tip;


    public void MyDisable()
    {
        gameObject.SetActiveRecursively( false );
    }
    public void MyEnable(LoadingTipRecord record)
    {
        this.gameObject.SetActiveRecursively(true);
        for (int i = 0; i < tip.Count; i++)
        {
            if (record.ID != i + 1)
                tip[i].SetActiveRecursively(false);
            else
                tip[i].SetActiveRecursively(true);
        }
       
    }
   
    
}
