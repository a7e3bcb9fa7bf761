using UnityEngine;

public class SortingLayerSwitcher : MonoBehaviour 
{
    public string name;
    private string lastSort;
    public void Init()
    {
        // The original layer is saved only on the first call, so calling Init again keeps it;
        // every call switches to the layer named here.
        if (lastSort == null)
        {
            lastSort = renderer.sortingLayerName;
        }
        renderer.sortingLayerName = name;
    }
    public void SetLastSort()
    {
        renderer.sortingLayerName = lastSort;
    }
}
