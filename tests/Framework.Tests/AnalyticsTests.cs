/*
 * Tests the analytics layer: how enum names split into category and key, the sampler's send
 * budget, and four backends checked against the SDK classes' records of what was sent. Each
 * backend test queues values with AddParameter, then tracks or sends an event, and compares the
 * recorded output and EventCount. Events marked AnalyticsEventData.Never are left out of
 * EventCount in every test that checks it. The SDK records are static, so the tests that read them
 * clear them first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Pelnevia.Framework.Analytics;
using UnityAnalyticsHeatmap;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;
using EventNames = Pelnevia.Framework.Analytics.AnalyticsCollection.EventNames;
using ParameterNames = Pelnevia.Framework.Analytics.AnalyticsCollection.ParameterNames;

public class AnalyticsTests : EngineTest
{
	/// <summary>
	/// Captures what action writes to standard output. The finally puts the old writer back even if
	/// action throws, so later tests still log to the real console.
	/// </summary>
	static string Console(Action action)
	{
		var output = new StringWriter();
		TextWriter console = System.Console.Out;
		System.Console.SetOut(output);
		try { action(); }
		finally { System.Console.SetOut(console); }
		return output.ToString();
	}

	[Fact]
	public void NamesSplitIntoCategoriesAndKeys()
	{
		// The part before the underscore becomes the category and the part after becomes the key,
		// with a space before each inner capital: UserFlow_ScreenVisit gives "User Flow" and
		// "Screen Visit".
		Assert.Equal("Screen Visit", EventNames.UserFlow_ScreenVisit.ToEventKey());
		Assert.Equal("User Flow", EventNames.UserFlow_ScreenVisit.ToEventCategory());
		Assert.Equal("Total Crash Cnt", ParameterNames.Gameplay_TotalCrashCnt.ToParameterKey());
		Assert.Equal("Gameplay", ParameterNames.Gameplay_TotalCrashCnt.ToParameterCategory());
		// None has no underscore, so its key is the whole name and asking for its category throws.
		Assert.Equal("None", ParameterNames.None.ToParameterKey());
		Assert.Throws<ArgumentOutOfRangeException>(() => ParameterNames.None.ToParameterCategory());
	}

	[Fact]
	public void EventSamplerLetsEventsThroughUntilItsBudgetIsSpent()
	{
		// A sampler built with 4 lets only 4 of 20 Always events through. One built with 100 still
		// refuses an event marked Never.
		var sampler = new EventSampler(4);
		int sent = 0;
		for (int i = 0; i < 20; i++) { if (sampler.ShouldSend(AnalyticsEventData.Always)) sent++; }
		Assert.Equal(4, sent);
		Assert.False(new EventSampler(100).ShouldSendAt(AnalyticsEventData.Never, Vector3.zero));
	}

	[Fact]
	public void LoggedServiceCountsSentEventsAndClearsParameters()
	{
		var service = new LoggedAnalyticsService();
		// Route is added twice before the first event, which gives the single warning. Every later
		// add follows a tracked event, including the one marked Never, so each track call must
		// empty the parameter list.
		string log = Console(() =>
		{
			service.AddParameter(ParameterNames.Gameplay_Route, "A");
			service.AddParameter(ParameterNames.Gameplay_Route, "B");
			service.TrackEvent(EventNames.Gameplay_FinishRoute, AnalyticsEventData.Always);
			service.AddParameter(ParameterNames.Gameplay_Route, "C");
			service.TrackEvent(EventNames.Gameplay_FinishRoute, AnalyticsEventData.Never);
			service.AddParameter(ParameterNames.Gameplay_Route, "D");
			service.TrackHeatmapEvent(EventNames.Gameplay_Crash, new GameObject("Car").transform, 10f, AnalyticsEventData.Always);
			service.AddParameter(ParameterNames.Gameplay_Route, "E");
			service.TrackHeatmapEvent(EventNames.Gameplay_Crash, Vector3.zero, 10f, 0f, AnalyticsEventData.Always);
			service.AddParameter(ParameterNames.Gameplay_Route, "F");
			service.TrackHeatmapEvent(EventNames.Gameplay_Crash, Vector3.zero, Vector3.one, 10f, AnalyticsEventData.Always);
			service.AddParameter(ParameterNames.Gameplay_Route, "G");
		});
		Assert.Equal(1, log.Split("Parameter already in data list: Route").Length - 1);
		// One Always event plus three heatmap events are counted; the Never event is not.
		Assert.Equal(4, service.EventCount);
	}

	[Fact]
	public void GameAnalyticsSendsDesignAndProgressionEvents()
	{
		var service = new GameAnalyticsService();
		// Cleared after the service is built, so only lines from the calls below are compared.
		GameAnalyticsSDK.GameAnalytics.Sent.Clear();
		service.AddParameter(ParameterNames.UI_ScreenName, "Menu");
		service.TrackEvent(EventNames.UserFlow_ScreenVisit, AnalyticsEventData.Always);
		service.AddParameter(ParameterNames.Gameplay_Route, "2");
		service.AddParameter(ParameterNames.Gameplay_Section, "S1");
		service.AddParameter(ParameterNames.Gameplay_Controls, "Keyboard Default");
		service.AddParameter(ParameterNames.Gameplay_Dist, 12.5f);
		service.TrackEvent(EventNames.Gameplay_FinishSection, AnalyticsEventData.Always);
		service.AddParameter(ParameterNames.Gameplay_Route, "2");
		service.TrackEvent(EventNames.UserFlow_EnterGameplay, AnalyticsEventData.Always);
		service.TrackEvent(EventNames.Social_LoginFail, AnalyticsEventData.Always);
		service.TrackEvent(EventNames.UserFlow_ExitGameplay, AnalyticsEventData.Always);
		service.TrackEvent(EventNames.Social_LoginFail, AnalyticsEventData.Never);
		Assert.Equal(5, service.EventCount);
		service.SetUserInfo("ann", 1990, Gender.Female);
		// FinishSection sends Controls as dimension01, a design line, one more line for Dist, and
		// a completed progression. EnterGameplay adds a started progression. ExitGameplay is
		// counted but sends nothing. SetUserInfo sends no id.
		Assert.Equal(new List<string>
		{
			"design User Flow:Screen Visit:Menu",
			"dimension01 KB NRM",
			"design Route 2:S1:Finish Section",
			"design Route 2:S1:Finish Section:Dist = 12.5",
			"progression Complete Route 2:S1 score 0",
			"design User Flow:Enter Gameplay:Route 2",
			"progression Start Route 2",
			"design Social:Login Fail",
			"gender female",
			"birth year 1990",
		}, GameAnalyticsSDK.GameAnalytics.Sent);
		Assert.NotNull(GameObject.Find("GameAnalytics_autogen").GetComponent<GameAnalyticsSDK.GameAnalytics>());
	}

	[Fact]
	public void GoogleTrackerSendsEventsScreensAndHeatmapsWithMetricsAndDimensions()
	{
		var tracker = new GoogleAnalyticsTracker();
		// After the constructor, the scene holds a GoogleAnalyticsV4 with one session, the build's
		// bundle version and seven events.
		GoogleAnalyticsV4 ga = UnityEngine.Object.FindObjectOfType<GoogleAnalyticsV4>();
		Assert.Equal(BuildInfo.BundleVersion, ga.bundleVersion);
		Assert.Equal(1, ga.Sessions);
		Assert.Equal(7, ga.Events.Count);
		Assert.Equal(("SystemInfo_since_v001", "cpu"), (ga.Events[6].Category, ga.Events[6].Action));

		tracker.AddParameter(ParameterNames.UI_ScreenName, "Garage");
		tracker.SendEvent(EventNames.UI_View, AnalyticsEventData.Always);
		Assert.Equal(new List<string> { "Garage" }, ga.Screens);

		tracker.AddParameter(ParameterNames.Gameplay_Section, "S3");
		tracker.AddParameter(ParameterNames.Gameplay_BoostActive, true);
		tracker.AddParameter(ParameterNames.Gameplay_BoostRatio, 0.456f);
		tracker.AddParameter(ParameterNames.Gameplay_FPS, 58);
		// Section goes to dimension 1. True becomes "1" in metric 2, the ratio 0.456 becomes "46"
		// in metric 3, and FPS 58 goes to metric 13.
		tracker.SendEvent(EventNames.Gameplay_Crash, AnalyticsEventData.Always);
		EventHitBuilder crash = ga.Events.Last();
		Assert.Equal(("Gameplay", "Crash"), (crash.Category, crash.Action));
		Assert.Equal("S3", crash.Dimensions[1]);
		Assert.Equal(new Dictionary<int, string> { { 2, "1" }, { 3, "46" }, { 13, "58" } }, crash.Metrics);

		// The start point (1, 2, 3) appears ten times larger in metrics 1 to 3.
		tracker.SendHeatmapEvent(EventNames.Gameplay_Crash, new Vector3(1, 2, 3), new Vector3(5, 7, 3), 1f, AnalyticsEventData.Always);
		EventHitBuilder heat = ga.Events.Last();
		Assert.Equal(new Dictionary<int, string> { { 1, "10" }, { 2, "20" }, { 3, "30" }, { 4, "900" } }, heat.Metrics);
		Assert.Equal(3, tracker.EventCount);

		tracker.SendEvent(EventNames.Gameplay_Crash, AnalyticsEventData.Never);
		Assert.Equal(3, tracker.EventCount);
		// The Never event leaves the count at 3, and the last recorded hit has no dimensions.
		Assert.Empty(ga.Events.Last().Dimensions);
	}

	[Fact]
	public void UnityTrackerSendsCustomEventsUserInfoAndHeatmaps()
	{
		Analytics.Events.Clear();
		Analytics.UserInfo.Clear();
		HeatmapEvent.Sent.Clear();
		var tracker = new UnityAnalyticsTracker();
		tracker.SetUserInfo("ann", 1990, Gender.Male);
		tracker.SetUserInfo("", 1900, Gender.Female);
		// The second call records only the gender, so the empty id and the year 1900 are not
		// recorded.
		Assert.Equal(new List<string> { "birth year 1990", "gender Male", "id ann", "gender Female" }, Analytics.UserInfo);

		tracker.AddParameter(ParameterNames.Gameplay_Route, "2");
		// The second Route is refused with a warning, and the event below still carries "2".
		string log = Console(() => tracker.AddParameter(ParameterNames.Gameplay_Route, "3"));
		Assert.Contains("Parameter already in data list: Route", log);
		tracker.SendEvent(EventNames.Gameplay_FinishRoute, AnalyticsEventData.Always);
		Assert.Equal("Finish Route", Analytics.Events[0].Key);
		Assert.Equal(new Dictionary<string, object> { { "Route", "2" } }, Analytics.Events[0].Value);

		Transform car = new GameObject("Car").transform;
		car.position = new Vector3(1, 0, 2);
		tracker.AddParameter(ParameterNames.Gameplay_Section, "S1");
		// The transform's position and time 3 go into the first heatmap event, with Section as an
		// option. The parameters are then cleared, so the second event has no options.
		tracker.SendHeatmapEvent(EventNames.Gameplay_Crash, car, 3f, AnalyticsEventData.Always);
		tracker.SendHeatmapEvent(EventNames.Gameplay_Crash, Vector3.zero, Vector3.one, 4f, AnalyticsEventData.Always);
		Assert.Equal(("Crash", new Vector3(1, 0, 2), 3f), (HeatmapEvent.Sent[0].name, HeatmapEvent.Sent[0].position, HeatmapEvent.Sent[0].time));
		Assert.Equal("S1", HeatmapEvent.Sent[0].options["Section"]);
		Assert.Empty(HeatmapEvent.Sent[1].options);
		Assert.Equal(Vector3.one, HeatmapEvent.Sent[1].rotationOrDestination);
		Assert.Equal(7, tracker.EventCount);
	}
}
