namespace MeltaNix
{
    /// <summary>
    /// Static state that outlives the scene objects; cleared when the game restarts.
    /// </summary>
    public static class StaticCache
    {
        public static void Clear()
        {
            GunSaleManager.listIDGun.Clear();
            BulletShotRegistry.dicBulShtCo.Clear();
            ReviveController.isNeedPauseZB = false;
            ReviveController.isUsingRevive = false;
            TutorialManager.isTutorialPlay = false;
        }
    }
}
