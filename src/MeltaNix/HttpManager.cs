namespace MeltaNix
{
    using System;
    using System.Collections;
    using System.Net.Http;
    using System.Text;
    using System.Threading.Tasks;
    using SimpleJSON;
    using UnityEngine;

    /// <summary>
    /// Posts to the game server whose base URL is the environment setting GAME_SERVER_URL (unset:
    /// 127.0.0.1 at the port GAME_SERVER_PORT, default 5088). The
    /// callback runs inside a frame with ResultCode.SUCCESS and the JSON answer, or with
    /// NOT_CONNECT (no answer) or HTTP_ERROR (an error status) and null.
    /// </summary>
    public class HttpManager : SingletonMono<HttpManager>
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        public void RequestPOSTPaymentResponseJson(string api, Hashtable headers, string body, Action<int, JsonNode> callback)
        {
            StartCoroutine(Post(api, headers, body, callback));
        }

        public void RequestDataPOSTResponseJson(string api, Hashtable headers, string body, Action<int, JsonNode> callback)
        {
            StartCoroutine(Post(api, headers, body, callback));
        }

        /// <summary>
        /// The port named the server of this API; the one base URL setting serves every API here.
        /// </summary>
        public void RequestDataPOSTResponseJson(string api, string port, Hashtable headers, string body, Action<int, JsonNode> callback)
        {
            StartCoroutine(Post(api, headers, body, callback));
        }

        private IEnumerator Post(string api, Hashtable headers, string body, Action<int, JsonNode> callback)
        {
            string baseUrl = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "5088") + "/";
            Task<HttpResponseMessage> send = client.PostAsync(baseUrl + api, new StringContent(body, Encoding.UTF8, (string)headers["ContentType"]));
            while (!send.IsCompleted)
            {
                yield return null;
            }
            if (!send.IsCompletedSuccessfully)
            {
                callback(ResultCode.NOT_CONNECT, null);
                yield break;
            }
            if (!send.Result.IsSuccessStatusCode)
            {
                callback(ResultCode.HTTP_ERROR, null);
                yield break;
            }
            Task<string> read = send.Result.Content.ReadAsStringAsync();
            while (!read.IsCompleted)
            {
                yield return null;
            }
            callback(ResultCode.SUCCESS, JsonParser.Parse(read.Result));
        }
    }
}
