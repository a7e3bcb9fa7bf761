namespace MeltaNix
{
	using System.Collections;
	using UnityEngine;

	/// <summary>
	/// Covers the screen while a handler works: Begin, wait until it is finished, uncover, End.
	/// </summary>
	public class FadeManager : MonoBehaviour
	{
		public static FadeManager Instance;
		public Behaviour fadingTexture;
		public UISprite fadingTexture2;

		void Awake()
		{
			Instance = this;
		}

		public void DoAction(ILoadingHandler handler, bool fadeIn)
		{
			StartCoroutine(Run(handler, fadeIn));
		}

		IEnumerator Run(ILoadingHandler handler, bool fadeIn)
		{
			// One frame for the cover to show before the work starts.
			if (fadeIn)
			{
				yield return null;
			}
			handler.Begin();
			while (!handler.IsFinished())
			{
				yield return null;
			}
			fadingTexture.enabled = false;
			fadingTexture2.alpha = 0f;
			handler.End();
		}
	}
}
