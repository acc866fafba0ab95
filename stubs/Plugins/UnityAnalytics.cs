// Stand-in for Unity Analytics and its heatmap plug-in: both keep what they are sent, with a copy
// of each event's parameters.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static bool enabled { get; set; }
		public static readonly List<string> UserInfo = new List<string>();
		public static readonly List<KeyValuePair<string, Dictionary<string, object>>> Events = new List<KeyValuePair<string, Dictionary<string, object>>>();
		public static void SetUserBirthYear(int birthYear) => UserInfo.Add("birth year " + birthYear);
		/// <summary>Takes the gender as the caller's enum.</summary>
		public static void SetUserGender(System.Enum gender) => UserInfo.Add("gender " + gender);
		public static void SetUserId(string id) => UserInfo.Add("id " + id);
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
			=> Events.Add(new KeyValuePair<string, Dictionary<string, object>>(customEventName, new Dictionary<string, object>(eventData)));
	}
}

namespace UnityAnalyticsHeatmap
{
	public static class HeatmapEvent
	{
		/// <summary>Each sent event: its name, the point, the rotation or destination, the time and the parameters.</summary>
		public static readonly List<(string name, UnityEngine.Vector3 position, UnityEngine.Vector3 rotationOrDestination, float time, Dictionary<string, object> options)> Sent
			= new List<(string, UnityEngine.Vector3, UnityEngine.Vector3, float, Dictionary<string, object>)>();
		public static void Send(string eventName, UnityEngine.Vector3 v, float time, float rotation, Dictionary<string, object> options)
			=> Sent.Add((eventName, v, new UnityEngine.Vector3(0f, rotation, 0f), time, new Dictionary<string, object>(options)));
		public static void Send(string eventName, UnityEngine.Vector3 v, UnityEngine.Vector3 destination, float time, Dictionary<string, object> options)
			=> Sent.Add((eventName, v, destination, time, new Dictionary<string, object>(options)));
		public static void Send(string eventName, UnityEngine.Transform transform, float time, Dictionary<string, object> options)
			=> Sent.Add((eventName, transform.position, transform.eulerAngles, time, new Dictionary<string, object>(options)));
	}
}
