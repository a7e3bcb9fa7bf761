namespace MeltaNix
{
    using UnityEngine;

    /// <summary>
    /// Runs the battle HUD: hit effects, the multi-kill label, the crosshairs and the slow motion
    /// of the battle's last hit.
    /// </summary>
    public class MainUIEvent : MonoBehaviour
    {
        private const string BloodPath = "Effect/Blood";
        private const float LastHitTime = 1f;
        private const float LastHitTimeScale = 0.5f;

        public TargetPanel targetPanel;

        public UILabel lbMultiKill;

        /// <summary>
        /// Real time at which the last-hit slow motion ends; 0 when it is not running.
        /// </summary>
        private float lastHitEnd;

        /// <summary>
        /// A bullet reached the part: blood at the point, and the damage when it did any.
        /// </summary>
        public void BulletHitZombie(HitType hitType, HeadPart part, Vector3 hitPoint, Vector3 hitDir, Vector3 hitNormal, BulletHit hit, int damage, int crit)
        {
            GameObject blood = SingletonMono<EffectManager>.instance.SpawnEff(BloodPath);
            if (blood != null)
            {
                blood.transform.position = hitPoint;
                blood.GetComponent<EffectBase>().Emit();
            }
            if (damage > 0)
            {
                SingletonMono<MainUIManager>.instance.ShowDamage(damage, crit != 0, hitPoint);
            }
        }

        public void CheckMultiKill(int kills)
        {
            if (kills >= 2)
            {
                lbMultiKill.text = kills + " kills!";
                lbMultiKill.gameObject.SetActive(true);
            }
        }

        public void DisableEffect()
        {
            if (IsRunLastHit())
            {
                EndLastHit();
            }
            lbMultiKill.gameObject.SetActive(false);
        }

        private void EndLastHit()
        {
            lastHitEnd = 0f;
            Time.timeScale = 1f;
            SlowMotionState.isSlowMotion = false;
        }

        public bool IsRunLastHit()
        {
            return lastHitEnd > 0f;
        }

        public void SetLastHit()
        {
            lastHitEnd = Time.realtimeSinceStartup + LastHitTime;
            Time.timeScale = LastHitTimeScale;
            SlowMotionState.isSlowMotion = true;
        }

        public void StopGunAnimation()
        {
            foreach (Animation anim in SingletonMono<GameController>.instance.player.gun.GetComponentsInChildren<Animation>())
            {
                anim.Stop();
            }
        }

        private void Update()
        {
            if (IsRunLastHit() && Time.realtimeSinceStartup >= lastHitEnd)
            {
                EndLastHit();
            }
        }

        /// <summary>
        /// Hides every crosshair.
        /// </summary>
        public void HideAllCrosshairs()
        {
            foreach (CrosshairTarget crosshair in GetComponentsInChildren<CrosshairTarget>())
            {
                crosshair.Hide();
            }
        }
    }
}
