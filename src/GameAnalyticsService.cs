/*
 * Sends game analytics to the GameAnalytics SDK as design and progression events. Callers stage
 * values with AddParameter and then call TrackEvent. If the EventSampler lets the event through,
 * SendBasicEvent builds colon-separated design-event names from the staged values, and
 * SendProgressEvent issues a progression event for gameplay-flow events. Both read the shared
 * _data dictionary and reuse the single StringBuilder. Staged parameters are cleared after every
 * TrackEvent call, whether or not the event was sent, so each event needs its own AddParameter
 * calls.
 */
using System.Collections.Generic;
using System.Text;
using Pelnevia.Framework.Analytics;
using UnityEngine;
using EventNames = Pelnevia.Framework.Analytics.AnalyticsCollection.EventNames;
using ParameterNames = Pelnevia.Framework.Analytics.AnalyticsCollection.ParameterNames;

public class GameAnalyticsService : AnalyticsServiceBase
{
	#region Private Members

    private StringBuilder _workingStringBuilder;
    private EventSampler _sampler;
    private Dictionary<ParameterNames, object> _data;

    /// <summary>
    /// Incremented only after an event passes sampling in TrackEvent.
    /// </summary>
    private int _eventcount;

    #endregion Private Members


    #region Public Members

    /// <summary>
    /// Constructor. Creating GameObject with GA Components
    /// </summary>
	public GameAnalyticsService()
	{
        // Builds a scene object carrying the SDK components and sets the build version for all
        // platforms from BuildInfo.Version.
        GameObject go = new GameObject("GameAnalytics_autogen");
        GameAnalyticsSDK.GameAnalytics.SetBuildAllPlatforms(BuildInfo.Version);
        go.AddComponent<GameAnalyticsSDK.Events.GA_SpecialEvents>();
        go.AddComponent<GameAnalyticsSDK.GameAnalytics>();

        // One builder is reused for every event name; each send resets its Length to 0 rather than
        // allocating a new one.
        _workingStringBuilder = new StringBuilder(128);
        _sampler = new EventSampler(2500);
        _data = new Dictionary<ParameterNames, object>();

        EventCount = 0;
    }

    /// <summary>
    /// Number of events send since game start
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
        }
    }

    /// <summary>
    /// Add parameter to the list
    /// </summary>
    /// <param name="name">The name of the parameter, as defined inside ParameterNames</param>
    /// <param name="ob">The object to send</param>
    public void AddParameter(ParameterNames name, object ob)
    {
        // Dictionary.Add throws ArgumentException if the same parameter is staged twice before the
        // event is tracked or the parameters are cleared.
        _data.Add(name, ob);
    }

    public void ClearParameters()
    {
        _data.Clear();
    }

    /// <summary>
    /// Sends an event to GameAnalytics based on the EventNames
    /// </summary>
    /// <param name="eventName">The name of the data. Should be one of the constants</param>
    public void TrackEvent(EventNames eventName, AnalyticsEventData eventData)
    {
        // Sampling decides from eventData alone; a skipped event still clears the staged
        // parameters below.
        if (_sampler.ShouldSend(eventData))
        {
            // If the event needs a parameter that was never staged, _data[...] throws
            // KeyNotFoundException. It is logged here, and a basic event already dispatched is not
            // undone.
            try
            {
                SendBasicEvent(eventName, eventData);
                SendProgressEvent(eventName, eventData);
            }
            catch (System.Exception ex)
            {
                GameLog.LogException(LogCategory.Analytics, ex);
            }
            // Counts every sampled event, including ones whose sending threw.
            EventCount++;
        }
        ClearParameters();
    }

    private void SendBasicEvent(EventNames eventName, AnalyticsEventData eventData)
    {
        // Every case appends to an emptied builder; events with no case dispatch nothing.
        _workingStringBuilder.Length = 0;
        switch (eventName)
        {
            case EventNames.UserFlow_ScreenVisit:
                _workingStringBuilder.Append("User Flow:Screen Visit:");
                // Needs UI_ScreenName staged; its ToString text ends the event name.
                _workingStringBuilder.Append(_data[ParameterNames.UI_ScreenName]);
                DispatchEventToService(_workingStringBuilder.ToString());
                break;
            case EventNames.UserFlow_EnterGameplay:
                _workingStringBuilder.Append("User Flow:Enter Gameplay");
                // Enter and exit name the route; exit also appends the section after another
                // colon.
                _workingStringBuilder.Append(":Route ").Append(_data[ParameterNames.Gameplay_Route]);
                DispatchEventToService(_workingStringBuilder.ToString());
                break;
            case EventNames.UserFlow_ExitGameplay:
                _workingStringBuilder.Append("User Flow:Exit Gameplay");
                _workingStringBuilder.Append(":Route ").Append(_data[ParameterNames.Gameplay_Route]);
                _workingStringBuilder.Append(":").Append(_data[ParameterNames.Gameplay_Section]);
                DispatchEventToService(_workingStringBuilder.ToString());
                break;
            case EventNames.Gameplay_RebootGame:
                _workingStringBuilder.Append("User Flow:RebootGame");
                DispatchEventToService(_workingStringBuilder.ToString());
                break;
            case EventNames.Gameplay_Crash:
                // Crash and FinishSection both need Gameplay_Controls staged. Its text is mapped
                // to a short label and stored as custom dimension 01 before the design event is
                // sent.
                GameAnalyticsSDK.GameAnalytics.SetCustomDimension01(GetInputType(_data[ParameterNames.Gameplay_Controls].ToString()));
                _workingStringBuilder.Length = 0;
                _workingStringBuilder.Append("Route ").Append(_data[ParameterNames.Gameplay_Route]);
                _workingStringBuilder.Append(":").Append(_data[ParameterNames.Gameplay_Section]);
                _workingStringBuilder.Append(":").Append(eventName.ToEventKey());
                _workingStringBuilder.Append(":").Append(_data[ParameterNames.Gameplay_CrashReason]);
                DispatchEventToService(_workingStringBuilder.ToString());
                break;
            case EventNames.Gameplay_FinishSection:
                GameAnalyticsSDK.GameAnalytics.SetCustomDimension01(GetInputType(_data[ParameterNames.Gameplay_Controls].ToString()));
                // The design event of the finish itself goes before the per-value events.
                _workingStringBuilder.Append("Route ").Append(_data[ParameterNames.Gameplay_Route]);
                _workingStringBuilder.Append(":").Append(_data[ParameterNames.Gameplay_Section]);
                _workingStringBuilder.Append(":").Append(eventName.ToEventKey());
                DispatchEventToService(_workingStringBuilder.ToString());
                float numericValue = 0f;
                // Each staged value that is not a string gets its own design event named from
                // route, section, event key and parameter key, with the number attached; string
                // values are skipped. A null value makes GetType throw, which TrackEvent catches.
                foreach (KeyValuePair<ParameterNames, object> kvp in _data)
                {
                    if (kvp.Value.GetType() != typeof(string))
                    {
                        _workingStringBuilder.Length = 0;
                        _workingStringBuilder.Append("Route ").Append(_data[ParameterNames.Gameplay_Route]);
                        _workingStringBuilder.Append(":").Append(_data[ParameterNames.Gameplay_Section]);
                        _workingStringBuilder.Append(":").Append(eventName.ToEventKey());
                        // A value staged under ParameterNames.None is sent as a plain design event
                        // without a number.
                        if (kvp.Key != ParameterNames.None)
                        {
                            System.Type t = kvp.Value.GetType();
                            // float, int, long and double become the float value, a bool 1 or 0;
                            // any other type is warned about but still sent with the previous value
                            // of numericValue, or 0 the first time.
                            if (t == typeof(float))
                                numericValue = (float)kvp.Value;
                            else if (t == typeof(int))
                                numericValue = (int)kvp.Value;
                            else if (t == typeof(long))
                                numericValue = (long)kvp.Value;
                            else if (t == typeof(double))
                                numericValue = (float)(double)kvp.Value;
                            else if (t == typeof(bool))
                                numericValue = (bool)kvp.Value ? 1f : 0f;
                            else
                                GameLog.LogWarning("Unsupported type for GameAnalytics tracking: {0}", t.Name);
                            // For Gameplay_Route 3 and Gameplay_Section 2, the name reads "Route
                            // 3:2:", then the event key, a colon and this parameter key.
                            _workingStringBuilder.Append(":").Append(kvp.Key.ToParameterKey());
                            DispatchEventToService(_workingStringBuilder.ToString(), kvp.Key, numericValue);
                        }
                        else
                        {
                            DispatchEventToService(_workingStringBuilder.ToString());
                        }
                    }
                }
                break;
            case EventNames.Social_CreateNewUser:
            case EventNames.Social_RecreateUser:
            case EventNames.Social_LoginFail:
            case EventNames.Social_LoginSuccess:
                // Social events need no parameters: the name is the enum's own category and key
                // joined by a colon.
                _workingStringBuilder.Append(eventName.ToEventCategory()).Append(":").Append(eventName.ToEventKey());
                DispatchEventToService(_workingStringBuilder.ToString());
                break;
            default:
                // no action
                break;
        }
    }

    /// <summary>
    /// Send Game Analytics progression event specific to the game.
    /// </summary>
    /// <param name="eventName"></param>
    private void SendProgressEvent(EventNames eventName, AnalyticsEventData eventData)
    {
        // Only these six events produce a progression event; any other event returns after its
        // basic design event.
        if (eventName != EventNames.UserFlow_EnterGameplay && eventName != EventNames.UserFlow_ExitGameplay && eventName != EventNames.Gameplay_FinishSection && eventName != EventNames.Gameplay_FinishRoute && eventName != EventNames.Gameplay_RebootGame && eventName != EventNames.Gameplay_Crash)
        {
            return;
        }

        _workingStringBuilder.Length = 0;
        // All six need Gameplay_Route staged; the first progression level is "Route " plus its
        // value.
        _workingStringBuilder.Append("Route ").Append(_data[ParameterNames.Gameplay_Route]);
        string eventPrefix = _workingStringBuilder.ToString();

        _workingStringBuilder.Length = 0;
        bool success = true;

        switch (eventName)
        {
            // Entering gameplay starts the route's progression, and exiting records it as a fail.
            case EventNames.UserFlow_EnterGameplay:
                GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, eventPrefix);
                break;
            case EventNames.UserFlow_ExitGameplay:
                GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Fail, eventPrefix);
                break;
            case EventNames.Gameplay_FinishSection:
                // Completes the section as a second progression level, with a score of PlayTime
                // times ten rounded to the nearest int: 12.34 gives 123.
                GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete, eventPrefix, _data[ParameterNames.Gameplay_Section].ToString(), Mathf.RoundToInt(GameTimeController.PlayTime * 10f));
                break;
            case EventNames.Gameplay_FinishRoute:
                GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete, eventPrefix);
                break;
            // Reboot and crash record the section as the second level, with statuses Undefined and
            // Fail respectively.
            case EventNames.Gameplay_RebootGame:
                GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Undefined, eventPrefix, _data[ParameterNames.Gameplay_Section].ToString());
                break;
            case EventNames.Gameplay_Crash:
                GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Fail, eventPrefix, _data[ParameterNames.Gameplay_Section].ToString());
                break;
            default:
                success = false;
                break;
        }

        if (success)
        {
            // Logged only when one of the progression cases ran.
            GameLog.Log(LogCategory.Analytics, "Send GameAnalytics progress event: {0}", eventName.ToEventKey());
        }
    }


    /// <summary>
    /// The position and level arguments are ignored; the event goes through TrackEvent like any
    /// other, and a notice is logged on each call.
    /// </summary>
    public void TrackSpatialEvent(EventNames eventName, Vector3 eventPosition, float levelSize, float camLenzRot, AnalyticsEventData eventData)
    {
        TrackEvent(eventName, eventData);
        GameLog.Log(LogCategory.Analytics, "SpacialEvents not supported for GameAnalytics!");
    }

    /// <summary>
    /// Same as the overload above; both positions are ignored.
    /// </summary>
    public void TrackSpatialEvent(EventNames eventName, Vector3 eventPosition1, Vector3 eventPosition2, float levelSize, AnalyticsEventData eventData)
    {
        TrackEvent(eventName, eventData);
        GameLog.Log(LogCategory.Analytics, "SpacialEvents not supported for GameAnalytics!");
    }

    /// <summary>
    /// Same again; the Transform is not read.
    /// </summary>
    public void TrackSpatialEvent(EventNames eventName, Transform eventPosition, float levelSize, AnalyticsEventData eventData)
    {
        TrackEvent(eventName, eventData);
        GameLog.Log(LogCategory.Analytics, "SpacialEvents not supported for GameAnalytics!");
    }

    /// <summary>
    /// Set the user information that is used in the analysis
    /// </summary>
    /// <param name="gender">The gender of the user</param>
    public void SetUserInfo(string name, int year, Gender gender)
    {
        // Any Gender other than Male or Female is mapped to Undefined by ConvertGender.
        GameAnalyticsSDK.Events.GA_Setup.SetGender(ConvertGender(gender));
        GameAnalyticsSDK.Events.GA_Setup.SetBirthYear(year);
    }

    #endregion Public Members


    #region Private Members

    /// <summary>
    /// Maps a controller-setting text to the short label stored as custom dimension 01. Any text
    /// not listed maps to "obsolete", while "unkown" passes through unchanged.
    /// </summary>
    private string GetInputType(string controller)
    {
        switch (controller)
        {
            case "Gamepad Relative":
                return "GP LR";
            case "Gamepad RelativeInverted":
                return "GP LR INV";
            case "Gamepad Absolute":
                return "GP ABS";
            case "Keyboard Default":
                return "KB NRM";
            case "Keyboard Inverted":
                return "KB INV";
            case "Mouse DistanceBased":
                return "MS DST";
            case "Mouse ButtonBased":
                return "MS BTN";
            case "MouseAndKeyboard WithKeyboard MouseSteering": 
                return "KB AND MS";
            case "unkown":
                return "unkown";
            default:
                return "obsolete";
        }
    }

    private GameAnalyticsSDK.GAGender ConvertGender(Gender gender)
	{
		switch (gender)
		{
			case Gender.Male:
				return GameAnalyticsSDK.GAGender.male;
			case Gender.Female:
				return GameAnalyticsSDK.GAGender.female;
			default:
				return GameAnalyticsSDK.GAGender.Undefined;
		}
	}

    /// <summary>
    /// Sends a design event with no value; ParameterNames.None marks that case, so the log shows 0
    /// for it.
    /// </summary>
    private void DispatchEventToService(string eventName)
    {
        DispatchEventToService(eventName, ParameterNames.None, 0f);
    }

    private void DispatchEventToService(string eventName, AnalyticsCollection.ParameterNames key, float value)
    {
        GameLog.Log(LogCategory.Analytics, "Sending GameAnalytics event: {0} ({1})", eventName, value);
        // Only None selects the SDK call without a value; every real parameter key sends its
        // value, even when that value is 0.
        switch (key)
        {
            case ParameterNames.None:
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent(eventName);
                break;
            default:
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent(eventName, value);
                break;
        }
    }

    #endregion Private Members
}
