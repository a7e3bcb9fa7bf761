using UnityEngine;

/// <summary>
/// A paged panel: Show turns on one of its pages and turns the others off.
/// </summary>
public class PanelController : MonoBehaviour
{
    public GameObject[] pages;

    public void Init()
    {
        Show(0);
    }

    public void Show(int page)
    {
        for (int i = 0; i < pages.Length; i++)
        {
            pages[i].SetActive(i == page);
        }
    }
}
