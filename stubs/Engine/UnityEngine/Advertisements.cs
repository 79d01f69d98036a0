// Stand-in for Unity Ads 2.x (UnityEngine.Advertisements): an ad service, neither billing nor a licence. Once initialized it is
// ready, and a shown ad is watched to its end (ShowResult.Finished). A test may set Advertisement.StandInReady = false or
// Advertisement.StandInResult to Skipped or Failed to reach the caller's refusal paths (Engine.Reset restores both).
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool StandInReady = true;
		public static ShowResult StandInResult = ShowResult.Finished;
		static bool initialized;
		internal static void Clear() { initialized = false; StandInReady = true; StandInResult = ShowResult.Finished; }

		public static void Initialize(string gameId, bool testMode) { initialized = true; }
		public static bool IsReady() { return initialized && StandInReady; }
		// The ad "plays" at once: the callback gets StandInResult.
		public static void Show(string placementId, ShowOptions options)
		{
			if (options != null && options.resultCallback != null) options.resultCallback(StandInResult);
		}
	}

	// The script on the scene's "UserInfo" object (ads and offers) is not in the game's code: this stand-in receives
	// its three messages (hide, viewpop, fullfn) and records them.
	public class UserInfoStandIn : MonoBehaviour
	{
		public readonly List<string> Received = new List<string>();
		void hide() { Received.Add("hide"); }
		void viewpop() { Received.Add("viewpop"); }
		void fullfn() { Received.Add("fullfn"); }
	}
}
