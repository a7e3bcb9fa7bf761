using UnityEngine;

using System.Collections.Generic;

using MeltaNix;
/// <summary>
/// Boss control. Use for agent.choose target
/// </summary>
public class DummyPathSelector : SingletonMono<DummyPathSelector>
{
    public List<DummyPathPoint> listDummyPath1;

    public List<DummyPathPoint> listDummyPath2;

    public BossArea bossArea;

    private int currPath = 1;

    /// <summary>
    /// Gets the list target.Agent will use  list  target to protect Boss.Dynamic 
    /// get target to decide path
    /// </summary>
    /// <returns>The list target.</returns>
    public List<DummyPathPoint> getListTarget(Transform currTransform, Transform playerTarget)
    {
        Vector3 dircPlayer = currTransform.position - playerTarget.position;
        float distanceToPlayer = dircPlayer.sqrMagnitude;

        List<DummyPathPoint> listResult;

        if (currPath == 1)
        {
            currPath = 2;
            listResult = listDummyPath2;
        }
        else
        {
            currPath = 1;
            listResult = listDummyPath1;
        }

        List<DummyPathPoint> listSelect = new List<DummyPathPoint>();

        int countPath = listResult.Count;
        float distanceTarget = 0;
        int countSelect = 0;
        for (int i = 0; i < countPath; i++)
        {
            distanceTarget = (listResult[i].transform.position - playerTarget.position).sqrMagnitude;

            if (distanceToPlayer > distanceTarget)
            {
                listSelect.Add(listResult[i]);

                // countSelect is not used in the result.
                ++countSelect;
            }
        }

        return listSelect;
    }
}
