namespace MeltaNix
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The contents of a combo pack; gunID -1 means no gun.
    /// </summary>
    [Serializable]
    public class PromoPack
    {
        public int gunID = -1;
        public int goldAmount;
        public int cashAmount;
        public int aidKidAmount;
        public int grenadeAmount;
        public List<BoostItem> listBoost = new List<BoostItem>();
    }
}
