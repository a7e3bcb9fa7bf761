namespace MeltaNix
{
    using System;
    using System.Globalization;

    /// <summary>
    /// Finds the player's country, from the setting GAME_COUNTRY_CODE or else the device region,
    /// and lets GameController choose the language for it.
    /// </summary>
    public class CountryCodeDetector : SingletonMono<CountryCodeDetector>
    {
        public void StartGetCountryCode()
        {
            GameController gc = GameController.instance;
            gc.countryAutoDetect = Environment.GetEnvironmentVariable("GAME_COUNTRY_CODE") ?? RegionInfo.CurrentRegion.TwoLetterISORegionName;
            gc.isAutoCountry = true;
            gc.isLoadedCountry = true;
            gc.ResetLang(EffectPaths.GetNumberOfSecondsFromMilestone());
        }
    }
}
