/*
 * Sends game analytics through Unity Analytics and the Unity heatmap package. Callers stage values
 * with AddParameter under their string keys, then call SendEvent or a SendHeatmapEvent overload.
 * An EventSampler decides whether each one is sent, and the staged dictionary is cleared after
 * every send call either way. That same dictionary object is passed as the event's parameters.
 * SetUserInfo sets user properties directly, without sampling.
 */
using Pelnevia.Framework.Analytics;
using UnityEngine;
using UnityAnalyticsHeatmap;
using UnityEngine.Analytics;
using System.Collections.Generic;
using EventNames = Pelnevia.Framework.Analytics.AnalyticsCollection.EventNames;
using ParameterNames = Pelnevia.Framework.Analytics.AnalyticsCollection.ParameterNames;

public class UnityAnalyticsTracker : AnalyticsServiceBase {
	#region impl public function
	public UnityAnalyticsTracker() {
		Analytics.enabled = true;
		EventCount = 0;
		// For 110 samples the ceiling is 137.5 and the accepted count starts at 28 (27.5 rounded).
		// The first exponent on the random draw is (137.5 - 28) / 137.5, about 0.8, and each event
		// sent makes acceptance less likely.
		_sampler = new EventSampler (110);
		_parameters = new Dictionary<string, object> ();
	}

	/// <summary>
	/// Counts sampled sends plus each user property set in SetUserInfo.
	/// </summary>
	public int EventCount {
		get { return _sendCount; }
		private set { _sendCount = value; }
	}
	/// <summary>
	/// Keys are turned into their string form here because the dictionary is handed straight to the
	/// analytics calls. A duplicate key logs an error and keeps the first value.
	/// </summary>
	public void AddParameter(ParameterNames parameterName, object value) {
		string parameterKey = AnalyticsNameExtensions.ToParameterKey(parameterName);
		if (_parameters.ContainsKey (parameterKey)) {
			GameLog.LogError (LogCategory.Analytics, "Parameter already in data list: {0}", parameterKey);
		} else {
			_parameters.Add (parameterKey, value);
		}
	}

	public void ClearParameters() {
		_parameters.Clear ();
	}

	/// <summary>
	/// Birth years of 1900 or earlier and null or empty ids are not sent, while gender always is.
	/// For example, birthYear 0 with an empty id sets only gender and adds 1 to EventCount.
	/// </summary>
	public void SetUserInfo(string userId, int birthYear, Gender gender) {
		if (birthYear > 1900) {
			Analytics.SetUserBirthYear(birthYear);
			EventCount++;
		}
		Analytics.SetUserGender (gender);
		EventCount++;

		if (!string.IsNullOrEmpty(userId)) {
			Analytics.SetUserId (userId);
			EventCount++;
		}
	}

	public void SendEvent(EventNames eventName, AnalyticsEventData eventData) {
		if (_sampler.ShouldSend(eventData)) {
			string eventKey = AnalyticsNameExtensions.ToEventKey(eventName);
			Analytics.CustomEvent(eventKey, _parameters);
			GameLog.Log (LogCategory.Analytics, "Send Event: {0}", eventKey);
			EventCount++;
		}

		ClearParameters ();
	}

	public void SendHeatmapEvent(EventNames eventName, Vector3 position, float time, float rotation, AnalyticsEventData eventData) {
		if (_sampler.ShouldSend(eventData)) {
			// Send log to server if only it is allowed by sampling rate
			string eventKey = AnalyticsNameExtensions.ToEventKey(eventName);
			HeatmapEvent.Send(eventKey, position, time, rotation, _parameters);
			GameLog.Log (LogCategory.Analytics, "Send HeatmapEvent: {0}", eventKey);
			EventCount++;
		}

		ClearParameters ();
	}

	/// <summary>
	/// Both points go to HeatmapEvent.Send unchanged; no yaw is computed here.
	/// </summary>
	public void SendHeatmapEvent(EventNames eventName, Vector3 position, Vector3 destination, float time, AnalyticsEventData eventData) {
		if (_sampler.ShouldSend(eventData)) {
			// Send log to server if only it is allowed by sampling rate
			string eventKey = AnalyticsNameExtensions.ToEventKey(eventName);
			HeatmapEvent.Send(eventKey, position, destination, time, _parameters);
			GameLog.Log (LogCategory.Analytics, "Send HeatmapEvent: {0}", eventKey);
			EventCount++;
		}

		ClearParameters ();
	}

	public void SendHeatmapEvent(EventNames eventName, Transform target, float time, AnalyticsEventData eventData) {
		if (_sampler.ShouldSend(eventData)) {
			// Send log to server if only it is allowed by sampling rate
			string eventKey = AnalyticsNameExtensions.ToEventKey(eventName);
			HeatmapEvent.Send(eventKey, target, time, _parameters);
			GameLog.Log (LogCategory.Analytics, "Send HeatmapEvent: {0}", eventKey);
			EventCount++;
		}

		ClearParameters ();
	}
	#endregion // impl public function

	#region variable private
	private Dictionary<string, object> _parameters;
	private int _sendCount;
	#endregion // variable private

	#region variable private
	// Do not send many events too frequently
	private EventSampler _sampler;
	#endregion // variable private
}
