namespace MeltaNix
{
    using UnityEngine;

    /// <summary>
    /// The quest screen's unlock notice; only held in a field.
    /// </summary>
    public class UnlockItem : MonoBehaviour
    {
    }
}
