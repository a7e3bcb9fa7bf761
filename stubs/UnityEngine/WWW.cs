// Stand-in for the Unity engine: WWW, a download by URL (the picture it gives is a blank placeholder: nothing is drawn)
using System.Collections;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>GETs the URL; a coroutine that yields it goes on once the answer is in, as in the engine.</summary>
	public sealed class WWW : IEnumerator
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task<HttpResponseMessage> get;

		public WWW(string url) { get = client.GetAsync(url); }

		/// <summary>Null once an answer came with a success status; else what went wrong.</summary>
		public string error
		{
			get
			{
				if (!get.IsCompleted) return null;
				if (!get.IsCompletedSuccessfully) return get.Exception != null ? get.Exception.InnerException.Message : "cancelled";
				return get.Result.IsSuccessStatusCode ? null : (int)get.Result.StatusCode + " " + get.Result.ReasonPhrase;
			}
		}

		/// <summary>The downloaded picture, a blank placeholder.</summary>
		public Texture2D texture { get { return new Texture2D(); } }

		object IEnumerator.Current { get { return null; } }
		bool IEnumerator.MoveNext() { return !get.IsCompleted; }
		void IEnumerator.Reset() { }
	}
}
