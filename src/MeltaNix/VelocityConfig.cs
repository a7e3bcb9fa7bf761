/*
 * Holds base speeds and per-difficulty speed rates as static fields. LoadParam copies them from
 * ConfigManager.instance.configVelocity by ID, and they stay 0 until it runs. IDs 1 to 3 are the
 * fast, normal and slow base speeds. IDs 4 to 12 are the rates in groups of three for easy, normal
 * and difficult, each ordered fast, normal, slow.
 */
namespace MeltaNix
{
    using UnityEngine;

    public static class VelocityConfig
    {
        public static float FAST;
        public static float NORMAL;
        public static float RATE_DIFFICULT_FAST;
        public static float RATE_DIFFICULT_NORMAL;
        public static float RATE_DIFFICULT_SLOW;
        public static float RATE_EASY_FAST;
        public static float RATE_EASY_NORMAL;
        public static float RATE_EASY_SLOW;
        public static float RATE_NORMAL_FAST;
        public static float RATE_NORMAL_NORMAL;
        public static float RATE_NORMAL_SLOW;
        public static float SLOW;

        public static void LoadParam()
        {
            // Every field is overwritten on each call. Calling it again after the velocity config
            // reloads brings all twelve values up to date.
            FAST = ConfigManager.instance.configVelocity.GetValue(1);
            NORMAL = ConfigManager.instance.configVelocity.GetValue(2);
            SLOW = ConfigManager.instance.configVelocity.GetValue(3);
            RATE_EASY_FAST = ConfigManager.instance.configVelocity.GetValue(4);
            RATE_EASY_NORMAL = ConfigManager.instance.configVelocity.GetValue(5);
            RATE_EASY_SLOW = ConfigManager.instance.configVelocity.GetValue(6);
            RATE_NORMAL_FAST = ConfigManager.instance.configVelocity.GetValue(7);
            RATE_NORMAL_NORMAL = ConfigManager.instance.configVelocity.GetValue(8);
            RATE_NORMAL_SLOW = ConfigManager.instance.configVelocity.GetValue(9);
            RATE_DIFFICULT_FAST = ConfigManager.instance.configVelocity.GetValue(10);
            RATE_DIFFICULT_NORMAL = ConfigManager.instance.configVelocity.GetValue(11);
            RATE_DIFFICULT_SLOW = ConfigManager.instance.configVelocity.GetValue(12);
        }
    }
}
