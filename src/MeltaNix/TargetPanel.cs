namespace MeltaNix
{
    using UnityEngine;

    /// <summary>
    /// The aim of the battle HUD; popups for head shots rise from its Center.
    /// </summary>
    public class TargetPanel : MonoBehaviour
    {
        public GameObject Center;
    }
}
