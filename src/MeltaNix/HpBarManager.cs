namespace MeltaNix
{
    using UnityEngine;

    /// <summary>
    /// Shows the HP bar of the zombie last hit, and spawns skill and hit effects.
    /// </summary>
    public class HpBarManager : SingletonMono<HpBarManager>
    {
        /// <summary>
        /// One bar each for the zombie's total HP, its shield and its hat.
        /// </summary>
        public UISlider totalBar;
        public UISlider shieldBar;
        public UISlider hatBar;

        /// <summary>
        /// The zombie whose bars are shown.
        /// </summary>
        private GameObject target;

        public void DeSpawnEff(Transform effect)
        {
            SingletonMono<EffectManager>.instance.DeSpawnEff(effect);
        }

        /// <summary>
        /// A hit on another zombie first hides the shield and hat bars of the last one. A bar at
        /// zero is hidden.
        /// </summary>
        public void ShowHPBarZB(GameObject zombie, float fraction, HpShowType hpType)
        {
            if (target != zombie)
            {
                target = zombie;
                shieldBar.gameObject.SetActive(false);
                hatBar.gameObject.SetActive(false);
            }
            UISlider bar = hpType == HpShowType.Shield ? shieldBar : (hpType == HpShowType.Hat ? hatBar : totalBar);
            bar.value = fraction;
            bar.gameObject.SetActive(fraction > 0f);
        }

        public GameObject SpawnEff(string path)
        {
            return SingletonMono<EffectManager>.instance.SpawnEff(path);
        }
    }
}
