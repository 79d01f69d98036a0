// Stand-in for Unity Ads 2.x (UnityEngine.Advertisements): never ready and reports Skipped, unless a test sets
// Advertisement.StandInReady / Advertisement.StandInResult (Engine.Reset restores both).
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
		public static bool StandInReady;
		public static ShowResult StandInResult = ShowResult.Skipped;
		internal static void Clear() { StandInReady = false; StandInResult = ShowResult.Skipped; }

		public static void Initialize(string gameId, bool testMode) { }
		public static bool IsReady() { return StandInReady; }
		public static bool IsReady(string placementId) { return StandInReady; }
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
