/*
 * Sends game analytics to Google Analytics through a GoogleAnalyticsV4 instance created from a
 * resource prefab. Callers stage per-event values with AddParameter, then call SendEvent or a
 * SendHeatmapEvent overload. An EventSampler decides whether each hit goes out, and the staged
 * parameters are cleared afterwards either way. AddParameters maps staged values to custom
 * dimensions and integer custom metrics, and heatmap sends put position and yaw into metrics.
 * Device details are sent once at construction, outside the sampler and without counting toward
 * EventCount.
 */
using Pelnevia.Framework.Analytics;
using UnityEngine;
using System.Collections.Generic;
using EventNames = Pelnevia.Framework.Analytics.AnalyticsCollection.EventNames;
using ParameterNames = Pelnevia.Framework.Analytics.AnalyticsCollection.ParameterNames;

public class GoogleAnalyticsTracker : AnalyticsServiceBase {
	#region impl public function
	public GoogleAnalyticsTracker() {
		// Load trackers from Google Analytics prefab
		GoogleAnalyticsV4 prefab = Resources.Load<GoogleAnalyticsV4>("Analytics/GAv4");
		_googleAnalytics = GameObject.Instantiate<GoogleAnalyticsV4> (prefab);
		_googleAnalytics.bundleVersion = BuildInfo.BundleVersion;
		EventCount = 0;
		// The sampler ceiling becomes 10000 * 1.25 = 12500 and its accepted count starts at 2500,
		// so the random draw is first raised to (12500 - 2500) / 12500 = 0.8. Each accepted event
		// lowers that exponent, which pushes the draw up and makes acceptance less likely. Past
		// 12500 accepted events the exponent turns negative and the draw is at least 1.
		_sampler = new EventSampler (10000);
		_parameters = new Dictionary<ParameterNames, object> (8);
		// The session is started before LogSystemInfo logs its hits.
		_googleAnalytics.StartSession();

		LogSystemInfo();
	}

	private void RestartSession() {
		_googleAnalytics.StopSession ();
		_googleAnalytics.StartSession ();
	}

	/// <summary>
	/// A duplicate name logs an error and keeps the first value, so each name holds one value until
	/// the next send clears it.
	/// </summary>
	public void AddParameter(ParameterNames parameterName, object value) {
		if (_parameters.ContainsKey (parameterName)) {
			GameLog.LogError (LogCategory.Analytics, "Parameter already in data list: {0}", AnalyticsNameExtensions.ToParameterKey(parameterName));
		} else {
			_parameters.Add (parameterName, value);
		}
	}

	public void ClearParameters() {
		_parameters.Clear ();
	}

	/// <summary>
	/// Counts only hits that passed the sampler in SendEvent and SendHeatmapEvent; system info hits
	/// are not counted.
	/// </summary>
	public int EventCount {
		get { return _sendCount; }
		private set { _sendCount = value; }
	}

	public void SetUserInfo(string userId, int birthYear, Gender gender) {
	}
	#endregion // impl public function

	#region impl private function
	/// <summary>
	/// Each property goes out as an event whose action is the property name and whose label is the
	/// value text; a 1920 by 1080 screen gives the label "1920 x 1080".
	/// </summary>
	private void LogSystemInfo() {
		// System Info
		SendSystemInfo("ScreenResolution", string.Concat(Screen.currentResolution.width, " x ", Screen.currentResolution.height));
		SendSystemInfo("systemMemorySize", SystemInfo.systemMemorySize.ToString());
		SendSystemInfo("graphicsDeviceName", SystemInfo.graphicsDeviceName);
		SendSystemInfo("graphicsMemorySize", SystemInfo.graphicsMemorySize.ToString());
		SendSystemInfo("deviceModel", SystemInfo.deviceModel);
		SendSystemInfo("operatingSystem", SystemInfo.operatingSystem);
		SendSystemInfo("cpu", SystemInfo.processorType);
	}

	private void SendSystemInfo(string action, long value) {
		EventHitBuilder builder = new EventHitBuilder()
			.SetEventCategory("SystemInfo_since_v001")
			.SetEventAction(action)
			.SetEventValue(value);
		_googleAnalytics.LogEvent(builder);
	}

	private void SendSystemInfo(string action, string label) {
		EventHitBuilder builder = new EventHitBuilder()
			.SetEventCategory("SystemInfo_since_v001")
			.SetEventAction(action)
			.SetEventLabel(label);
		_googleAnalytics.LogEvent (builder);
	}

	private void SendSystemInfo(string action, string label, long value) {
		EventHitBuilder builder = new EventHitBuilder()
			.SetEventCategory("SystemInfo_since_v001")
			.SetEventAction(action)
			.SetEventLabel(label)
			.SetEventValue(value);
		_googleAnalytics.LogEvent (builder);
	}

	/// <summary>
	/// Sampling is decided first, and the staged parameters are dropped at the end whether or not
	/// the hit was sent, so every call needs its parameters added again. A UI_View becomes a screen
	/// view named by the staged UI_ScreenName, which must be added beforehand because the
	/// dictionary indexer throws on a missing key. Any other name becomes an event whose category
	/// and action come from the event name, with the staged parameters attached.
	/// </summary>
	public void SendEvent(EventNames eventName, AnalyticsEventData eventData) {
		if (_sampler.ShouldSend(eventData)) {
			// Send log to server if only it is allowed by sampling rate
			string eventKey = AnalyticsNameExtensions.ToEventKey(eventName);
			if (eventName == EventNames.UI_View) {
				_googleAnalytics.LogScreen (_parameters[ParameterNames.UI_ScreenName] as string);
				GameLog.Log (LogCategory.Analytics, "Send View: {0}", eventKey);
			} else {
				EventHitBuilder builder = new EventHitBuilder ()
					.SetEventCategory (AnalyticsNameExtensions.ToEventCategory(eventName))
					.SetEventAction (eventKey);
				AddParameters (_parameters, builder);
				_googleAnalytics.LogEvent (builder);
				GameLog.Log (LogCategory.Analytics, "Send Event: {0}", eventKey);
			}
			EventCount++;
		}

		ClearParameters ();
	}

	/// <summary>
	/// Position and rotation go into metrics 1 to 4 with one decimal, so x = 12.34 is sent as 123.
	/// Staged parameters are added after them.
	/// </summary>
	public void SendHeatmapEvent(EventNames eventName, Vector3 position, float time, float rotation, AnalyticsEventData eventData) {
		if (_sampler.ShouldSend(eventData)) {
			// Send log to server if only it is allowed by sampling rate
			string eventKey = AnalyticsNameExtensions.ToEventKey(eventName);
			EventHitBuilder builder = new EventHitBuilder ()
				.SetEventCategory (AnalyticsNameExtensions.ToEventCategory(eventName))
				.SetEventAction (eventKey);
			AddMetric (CustomMetricIndex.Metric1, position.x, builder);
			AddMetric (CustomMetricIndex.Metric2, position.y, builder);
			AddMetric (CustomMetricIndex.Metric3, position.z, builder);
			AddMetric (CustomMetricIndex.Metric4, rotation, builder);
			AddParameters (_parameters, builder);
			_googleAnalytics.LogEvent (builder);
			GameLog.Log (LogCategory.Analytics, "Send HeatmapEvent: {0}", eventKey);
			EventCount++;
		}

		ClearParameters ();
	}

    /// <summary>
    /// The vertical part of the move is dropped so the yaw is measured in the XZ plane. For
    /// example, a move from (0,0,0) to (1,5,0) gives the flat direction (1,0,0) and a yaw of 90
    /// degrees.
    /// </summary>
    public void SendHeatmapEvent(EventNames eventName, Vector3 position, Vector3 destination, float time, AnalyticsEventData eventData)
    {
		Vector3 diffPosition = destination - position;
		diffPosition.y = 0;
		float rotationY = 0;
		// A move with neither x nor z keeps rotation 0, which keeps LookRotation away from a zero
		// vector.
		if (diffPosition.x != 0 || diffPosition.z != 0)
		{
			rotationY = Quaternion.LookRotation(diffPosition, Vector3.up).eulerAngles.y;
		}
        SendHeatmapEvent(eventName, position, time, rotationY, eventData);
    }

    /// <summary>
    /// The destination is the point one unit along the transform's forward axis, so the yaw sent is
    /// the facing direction on the XZ plane.
    /// </summary>
    public void SendHeatmapEvent(EventNames eventName, Transform target, float time, AnalyticsEventData eventData)
    {
        SendHeatmapEvent(eventName, target.position, target.position + target.forward, time, eventData);
    }

	private void AddMetric(CustomMetricIndex metric, float value, EventHitBuilder builder) {
		SetFloatMetric (builder, metric, value, 1);
	}

	/// <summary>
	/// Each staged name has a fixed dimension or metric slot; names without a case are logged and
	/// not attached. Values are unboxed with direct casts, so each must be staged as exactly the
	/// type its setter casts to (string, int, bool or float), or the cast throws.
	/// </summary>
	private void AddParameters(Dictionary<ParameterNames, object> parameters, EventHitBuilder builder) {
		// Add data for every registered data
		foreach (KeyValuePair<ParameterNames, object> pair in parameters) {
			switch (pair.Key) {
			case ParameterNames.Gameplay_Section:
				SetDimension (builder, CustomDimensionIndex.Dimension1, pair.Value);
				break;
			case ParameterNames.Gameplay_Route:
				SetDimension (builder, CustomDimensionIndex.Dimension2, pair.Value);
				break;
			case ParameterNames.Gameplay_Controls:
				SetDimension (builder, CustomDimensionIndex.Dimension3, pair.Value);
				break;
			case ParameterNames.Gameplay_CrashReason:
				SetDimension (builder, CustomDimensionIndex.Dimension4, pair.Value);
				break;
			case ParameterNames.Gameplay_TotalCrashCnt:
				SetIntMetric (builder, CustomMetricIndex.Metric1, pair.Value);
				break;
			case ParameterNames.Gameplay_TotalResetCnt:
				SetIntMetric (builder, CustomMetricIndex.Metric4, pair.Value);
				break;
			case ParameterNames.Gameplay_BoostActive:
				SetBoolMetric (builder, CustomMetricIndex.Metric2, pair.Value);
				break;
			case ParameterNames.Gameplay_BoostRatio:
				SetFloatMetric (builder, CustomMetricIndex.Metric3, pair.Value, 2);
				break;
			case ParameterNames.Gameplay_Dist:
				SetFloatMetric (builder, CustomMetricIndex.Metric5, pair.Value, 0);
				break;
			case ParameterNames.Gameplay_Velocity:
				SetFloatMetric (builder, CustomMetricIndex.Metric6, pair.Value, 1);
				break;
			case ParameterNames.Gameplay_Time:
				SetFloatMetric (builder, CustomMetricIndex.Metric11, pair.Value, 1);
				break;
			case ParameterNames.Gameplay_TimeTotal:
				SetFloatMetric (builder, CustomMetricIndex.Metric12, pair.Value, 1);
				break;
			case ParameterNames.Gameplay_FPS:
				SetIntMetric (builder, CustomMetricIndex.Metric13, pair.Value);
				break;
			default:
				GameLog.Log (LogCategory.Analytics, "GoogleAnalytics Parameter not supported: {0}", pair.Key);
				break;
			}
		}
	}

	private void SetBoolMetric(EventHitBuilder builder, CustomMetricIndex metric, object value) {
		// Booleans are sent as "1" or "0".
		builder.SetCustomMetric((int)metric, (bool)value? "1": "0");
	}

	private void SetIntMetric(EventHitBuilder builder, CustomMetricIndex metric, object value) {
		int intValue = (int)value;
		builder.SetCustomMetric((int)metric, intValue.ToString());
	}

	private void SetStringMetric(EventHitBuilder builder, CustomMetricIndex metric, object value) {
		builder.SetCustomMetric((int)metric, ((string)value));
	}

	/// <summary>
	/// Multiplies by ten once per decimal place, then rounds: 3.14159 with 2 decimals becomes
	/// 314.159 and is sent as 314.
	/// </summary>
	private void SetFloatMetric(EventHitBuilder builder, CustomMetricIndex metric, object value, int decimals) {
		float scaled = (float)value;
		// Google Analytics doesn't have double type, Integer only
		for (int j = 0; j < decimals; j++) {
			scaled *= 10;
		}
		builder.SetCustomMetric((int)metric, Mathf.RoundToInt(scaled).ToString());
	}

	private void SetDimension(EventHitBuilder builder, CustomDimensionIndex dimension, object value) {
		builder.SetCustomDimension((int)dimension, (string)value);
	}
	#endregion // impl private function

	#region variable private
	/// <summary>
	/// Holds the staged values for the next send, keyed by parameter name, and is cleared after
	/// every send call.
	/// </summary>
	private Dictionary<ParameterNames, object> _parameters;
	private int _sendCount;
	#endregion // variable private

	#region variable private
	// Do not send many events too frequently
	private EventSampler _sampler;
	private GoogleAnalyticsV4 _googleAnalytics;
	#endregion // variable private
}
