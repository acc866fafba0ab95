// Stand-in for the GameAnalytics SDK: keeps what it is sent, in order, in GameAnalytics.Sent.
using System.Collections.Generic;

namespace GameAnalyticsSDK
{
	public enum GAProgressionStatus { Undefined, Start, Complete, Fail }
	public enum GAGender { Undefined, male, female }

	public class GameAnalytics : UnityEngine.MonoBehaviour
	{
		public static readonly List<string> Sent = new List<string>();
		public static void SetBuildAllPlatforms(string build) => Sent.Add("build " + build);
		public static void SetCustomDimension01(string dimension) => Sent.Add("dimension01 " + dimension);
		/// <summary>
		/// Records any name as given, whereas the GameAnalytics SDK checks a design event id (one
		/// to five colon-separated parts) and does not send an invalid one.
		/// </summary>
		public static void NewDesignEvent(string eventName) => Sent.Add("design " + eventName);
		public static void NewDesignEvent(string eventName, float eventValue) => Sent.Add("design " + eventName + " = " + eventValue);
		public static void NewProgressionEvent(GAProgressionStatus status, string progression01) => Sent.Add("progression " + status + " " + progression01);
		public static void NewProgressionEvent(GAProgressionStatus status, string progression01, string progression02) => Sent.Add("progression " + status + " " + progression01 + ":" + progression02);
		public static void NewProgressionEvent(GAProgressionStatus status, string progression01, string progression02, int score) => Sent.Add("progression " + status + " " + progression01 + ":" + progression02 + " score " + score);
	}
}

namespace GameAnalyticsSDK.Events
{
	public class GA_SpecialEvents : UnityEngine.MonoBehaviour { }

	public static class GA_Setup
	{
		public static void SetGender(GAGender gender) => GameAnalytics.Sent.Add("gender " + gender);
		public static void SetBirthYear(int birthYear) => GameAnalytics.Sent.Add("birth year " + birthYear);
	}
}
