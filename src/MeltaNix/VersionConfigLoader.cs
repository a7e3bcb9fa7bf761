/*
 * Reads each line of the asset, trimmed so that a trailing '\r' from CRLF files is dropped. It
 * splits the line on '=' and copies the value of buildVersion or timeStamp into
 * currentConfigStore. Other lines are ignored, and a key that appears again overwrites the earlier
 * value.
 */
namespace MeltaNix
{
    using UnityEngine;

    /// <summary>
    /// Reads the build info, lines of "key=value" with the keys buildVersion and timeStamp.
    /// </summary>
    public class VersionConfigLoader
    {
        public ConfigStore currentConfigStore = new ConfigStore();

        public void LoadConfig(TextAsset asset)
        {
            foreach (string line in asset.text.Split('\n'))
            {
                // Only the text between the first and second '=' counts as the value.
                string[] pair = line.Trim().Split('=');
                if (pair[0] == "buildVersion")
                {
                    currentConfigStore.buildVersion = pair[1];
                }
                else if (pair[0] == "timeStamp")
                {
                    currentConfigStore.timeStamp = pair[1];
                }
            }
        }

        public class ConfigStore
        {
            public string buildVersion;
            public string timeStamp;
        }
    }
}
