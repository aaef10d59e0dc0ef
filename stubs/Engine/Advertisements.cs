// Stand-in for Unity Ads: always ready; Show prints "[Ads] show" and reports Finished on the next
// frame, never inside the Show call.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static void Initialize(string gameId, bool testMode = false) { }
		public static bool IsReady() { return true; }

		public static void Show(ShowOptions options)
		{
			Console.WriteLine("[Ads] show");
			Engine.Later(() => options.resultCallback(ShowResult.Finished));
		}
	}
}
