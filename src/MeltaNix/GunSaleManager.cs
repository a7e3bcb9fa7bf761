namespace MeltaNix
{
    using System.Collections.Generic;

    /// <summary>
    /// The guns unlocked in this session, the ones a sale may be offered for.
    /// </summary>
    public static class GunSaleManager
    {
        public static List<int> listIDGun = new List<int>();
    }
}
