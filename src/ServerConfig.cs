/*
 * Keeps a persistent server clock: it starts from local time, is reset from the servertime field
 * whenever InitData parses a JSON reply, and Update advances it each whole second. The raw reply
 * and its commonconfig and eventconfig sections are kept as strings.
 */
using System;
using UnityEngine;
using SimpleJSON;
using System.Globalization;

public class ServerConfig : SingletonMono<ServerConfig>
{
    #region Private Data
    private JsonNode resultLevel1;
    private JsonNode resultLevel2;
    private JsonNode resultLevel3;
    private float countTime = 0;
    #endregion
    #region feat members
    public string data;
    public string commonconfig;
    public string servertime;
    public System.Int64 lServerTime;
    public string eventconfig;
    #endregion
    /// <summary>
    /// The remote config API on the game server (HttpManager's base URL setting).
    /// </summary>
    public string serverLink = "checkConfig";

    void Awake()
    {

        UnityEngine.Object.DontDestroyOnLoad(this);
        lServerTime = System.DateTime.Now.ToFileTime();

    }
    private void CountTime()
    {
        countTime += Time.deltaTime;
        if (countTime >= 1)
        {
            // lServerTime is a file time in 100-nanosecond ticks, so 10,000,000 adds one second;
            // subtracting 1 keeps the remainder, e.g. 1.02 s leaves 0.02.
            lServerTime += 10000000;
            countTime -= 1;
        }
    }

    public void InitData(string data)
    {
        this.data = data;
        resultLevel1 = JsonParser.Parse(data.Trim());
        commonconfig = resultLevel1["commonconfig"].ToString();
        servertime = resultLevel1["servertime"].ToString();
        lServerTime = System.DateTime.ParseExact(servertime.Trim(new char[] { '"' }), "yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture).ToFileTime();
        eventconfig = resultLevel1["eventconfig"].ToString();
    }
    void Update()
    {
        CountTime();
    }
}
