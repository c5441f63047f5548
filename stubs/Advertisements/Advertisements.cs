// Stand-in for the Unity Ads plug-in. Plain stand-in, ad services are not rebuilt: once
// initialized it is ready, and a shown video plays through to Finished.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool isInitialized { get; private set; }

		public static void Initialize(string gameId)
		{
			isInitialized = true;
		}

		public static bool IsReady()
		{
			return isInitialized;
		}

		public static void Show(string placementId, ShowOptions showOptions)
		{
			if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(isInitialized ? ShowResult.Finished : ShowResult.Failed);
		}

		internal static void Reset()
		{
			isInitialized = false;
		}
	}
}
