/*
 * Logs analytics events instead of sending them anywhere. AddParameter stages parameters under
 * their formatted key. Each track call asks an EventSampler whether to send, logs the event with
 * all staged parameters as either "Would send" or "Skipping send", and then clears them. The sent
 * count is pushed to DebuggingOutput each time it changes.
 */
using System.Collections.Generic;
using System.Text;

using Pelnevia.Framework.Analytics;

using UnityEngine;


public class LoggedAnalyticsService : AnalyticsServiceBase
{
	#region Private Members

	private int _eventcount;
	private EventSampler _sampler;
	/// <summary>
	/// Keyed by the formatted parameter key, so two enum values whose keys format to the same text
	/// collide.
	/// </summary>
	private Dictionary<string, object> _data = new Dictionary<string, object>();

	#endregion Private Members

	#region Public Members

    /// <summary>
    /// Constructor
    /// </summary>
	public LoggedAnalyticsService()
	{
		_sampler = new EventSampler(100);
		EventCount = 0;
	}

    /// <summary>
    /// Number of events send since platform launch
    /// </summary>
	public int EventCount
	{
		get 
		{ 
			return _eventcount; 
		}
		private set 
		{ 
			_eventcount = value; 
			// Pushes the new count to DebuggingOutput under "analyticsCnt" on every set, including
			// the constructor's reset to 0.
			DebuggingOutput.AddOutput("analyticsCnt", "Analytics Event Count: " + _eventcount.ToString());
		}
	}

	/// <summary>
	/// Add parameter to the list
	/// </summary>
	/// <param name="name">The name of the parameter, as defined inside ParameterNames</param>
	/// <param name="ob">The object to send</param>
	public void AddParameter(AnalyticsCollection.ParameterNames name, object ob)
	{
        string parameterKey = name.ToParameterKey();

		// Unlike a plain Dictionary.Add, a duplicate is logged as an error and the first value is
		// kept.
		if (_data.ContainsKey(parameterKey))
		{
			GameLog.LogError(LogCategory.Analytics, "Parameter already in data list: {0}", parameterKey);
		}
		else
        {
		    _data.Add(parameterKey, ob);
		}
	}

	public void ClearParameters()
	{
        _data.Clear();
	}

	public void SetUserInfo(string name, int year, Gender gender)
	{
	}

    public void TrackEvent(AnalyticsCollection.EventNames eventName, AnalyticsEventData eventData)
    {
        if (_sampler.ShouldSend(eventData))
        {
            // The parameter dump comes from LogParameter, one "key: value" line per staged
            // parameter.
            GameLog.Log(LogCategory.Analytics, "Would send Event: {0}\n{1}", eventName, LogParameter(_data));
            EventCount++;
        }
        else
        {
            GameLog.Log(LogCategory.Analytics, "Skipping send Event: {0}\n{1}", eventName, LogParameter(_data));
        }
        // Cleared whether or not the event was sent, like the other trackers.
        ClearParameters();
    }

	public void TrackHeatmapEvent(AnalyticsCollection.EventNames eventName, Vector3 eventPosition, float levelSize, float camLenzRot, AnalyticsEventData eventData)
	{
	    // Heatmap events are sampled with their position as well as eventData.
	    if (_sampler.ShouldSendAt(eventData, eventPosition))
		{
			GameLog.Log(LogCategory.Analytics, "Would send HeatmapEvent: {0}\n{1}", eventName, LogParameter(_data));
	        EventCount++;
		}
		else
        {
			GameLog.Log(LogCategory.Analytics, "Skipping send HeatmapEvent: {0}\n{1}", eventName, LogParameter(_data));
        }
        ClearParameters();
    }

	public void TrackHeatmapEvent(AnalyticsCollection.EventNames eventName, Vector3 eventPosition1, Vector3 eventPosition2, float levelSize, AnalyticsEventData eventData)
	{
	    // Only the first of the two positions is given to the sampler.
	    if (_sampler.ShouldSendAt(eventData, eventPosition1))
		{
		    GameLog.Log(LogCategory.Analytics, "Would send HeatmapEvent: {0}\n{1}", eventName, LogParameter(_data));
	        EventCount++;
		}
		else
        {
			GameLog.Log(LogCategory.Analytics, "Skipping send HeatmapEvent: {0}\n{1}", eventName, LogParameter(_data));
        }
        ClearParameters();
    }

	public void TrackHeatmapEvent(AnalyticsCollection.EventNames eventName, Transform eventPosition, float levelSize, AnalyticsEventData eventData)
	{
		// Samples at the Transform's world position at the moment of the call.
		if (_sampler.ShouldSendAt(eventData, eventPosition.position))
		{
		    GameLog.Log(LogCategory.Analytics, "Would send HeatmapEvent: {0}\n{1}", eventName, LogParameter(_data));
	        EventCount++;
		}
		else
        {
			GameLog.Log(LogCategory.Analytics, "Skipping send HeatmapEvent: {0}\n{1}", eventName, LogParameter(_data));
        }
        ClearParameters();
    }
	
	#endregion Public Members	


	#region Private Members

	private string LogParameter(Dictionary<string, object> dict)
	{
		StringBuilder logger = new StringBuilder();

		foreach (KeyValuePair<string, object> kvp in dict)
		{
			// A null value makes ToString throw here.
			logger.Append(kvp.Key).Append(": ").Append(kvp.Value.ToString()).Append("\n");
		}

		return logger.ToString();
	}

	#endregion Private Members
}
