// Stand-in for Unity Ads (UnityEngine.Advertisements): a placement is ready once initialized and
// online; Show prints `ad: PLACEMENT` and reports Finished, unless a test set testResult.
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
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static ShowResult testResult = ShowResult.Finished;

		public static bool isSupported
		{
			get { return true; }
		}

		public static bool isInitialized { get; internal set; }

		public static void Initialize(string gameId, bool testMode)
		{
			Advertisement.isInitialized = true;
		}

		public static bool IsReady(string placementId)
		{
			return Advertisement.isInitialized && Application.internetReachability != NetworkReachability.NotReachable;
		}

		public static void Show(string placementId, ShowOptions showOptions = null)
		{
			Console.WriteLine("ad: " + placementId);
			showOptions?.resultCallback?.Invoke(Advertisement.testResult);
		}
	}
}
