namespace MeltaNix
{
    using UnityEngine;

    /// <summary>
    /// The logo shown at start.
    /// </summary>
    public class LogoController : MonoBehaviour
    {
    }
}
