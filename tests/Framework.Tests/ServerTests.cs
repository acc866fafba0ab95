/*
 * Exercises the social login, profile and leaderboard client, the batching profile fetcher and the
 * feedback sender against a local HTTP game server that a class fixture starts once. Before each
 * test the constructor points the social URL setting at the server's /social path. Answers arrive
 * only while frames run, so RunUntil steps the player with short sleeps until a condition holds
 * and Settle lets outstanding requests land. The Await helpers turn callback APIs into return
 * values. Request counts come from the server's shared Actions and Reports lists, so tests compare
 * against counts taken beforehand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Pelnevia.Framework.Feedback;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>The stand-in game server on a free loopback port, shared by the tests of a class.</summary>
public class GameServerFixture : IDisposable
{
	/// <summary>
	/// Port 0 lets the operating system pick a free port, and .Result blocks until the server is
	/// listening; the chosen address is read back through Url.
	/// </summary>
	public readonly GameServer.Server Server = GameServer.Server.StartAsync("http://127.0.0.1:0").Result;
	public void Dispose() { Server.StopAsync().Wait(); }
}

/// <summary>
/// IClassFixture hands every test in this class the same server instance, so its Actions and
/// Reports accumulate across tests.
/// </summary>
public class ServerTests : EngineTest, IClassFixture<GameServerFixture>
{
	/// <summary>The setting that the hidden leaderboard URL literal of SocialApiClient is read from.</summary>
	const string SocialUrlSetting = "LITERAL_D33AEA412D8388C4";
	readonly GameServer.Server server;

	public ServerTests(GameServerFixture fixture)
	{
		server = fixture.Server;
		// Set for every test because one test below points this setting at other addresses.
		Environment.SetEnvironmentVariable(SocialUrlSetting, server.Url + "/social");
		EventBus.ClearAll();
	}

	/// <summary>
	/// Frames of 0.02 s with 2 ms sleeps give network replies time to land, and the loop stops as
	/// soon as done holds; after 1000 frames the assertion fails with "timed out".
	/// </summary>
	static void RunUntil(Func<bool> done, int frames = 1000)
	{
		for (int i = 0; i < frames && !done(); i++)
		{
			Player.Step(0.02f);
			Thread.Sleep(2);
		}
		Assert.True(done(), "timed out");
	}

	/// <summary>Lets requests that are under way arrive.</summary>
	static void Settle()
	{
		// 50 frames with 4 ms sleeps, used where a test must show that something did not happen.
		for (int i = 0; i < 50; i++) { Player.Step(0.02f); Thread.Sleep(4); }
	}

	/// <summary>
	/// Completion is detected by the result turning non-null, so T must be a reference type and a
	/// call that answers null never counts as finished.
	/// </summary>
	static T Await<T>(Action<Action<T>> call) where T : class
	{
		T result = null;
		call(r => result = r);
		RunUntil(() => result != null);
		return result;
	}

	/// <summary>
	/// bool and long are boxed to object so the reference-type Await can wait on them; a boxed
	/// false is still non-null, so false answers finish too.
	/// </summary>
	static bool Await(Action<Action<bool>> call) => Await<object>(cb => call(r => cb(r))).Equals(true);
	static long Await(Action<Action<long>> call) => (long)Await<object>(cb => call(r => cb(r)));

	[Fact]
	public void SocialServiceLogsInKeepsItsProfileAndUsesLeaderboards()
	{
		var events = new List<string>();
		EventBus.AddListener(EventType_Analytics.PelneviaSocial_CreateNewUser, () => events.Add("new"));
		EventBus.AddListener(EventType_Analytics.PelneviaSocial_LoginSuccess, () => events.Add("login"));
		var keys = new PlayerPrefsUserStore("game");
		var social = new SocialService("game", keys);
		Assert.True(Await(social.Login));
		Assert.True(social.IsAuthenticated);
		// After login the store's UserId matches the profile and a key has been saved.
		Assert.Equal(keys.UserId, social.CurrentProfile.UserId);
		Assert.False(string.IsNullOrEmpty(keys.UserKey));

		Assert.True(Await(cb => social.UpdateProfile("Ann", cb)));
		social.SetProfileField("car", "red", ok => { });
		// UpdateProfile and SetProfileField each send one updateProfile action, counted over the
		// whole shared server.
		RunUntil(() => server.Actions.Count(a => a == "updateProfile") == 2);

		var again = new SocialService("game", keys);
		Assert.True(Await(again.Login));
		// Across both logins with the same keys, one new-user event and one login-success event
		// are raised, in that order.
		Assert.Equal(new List<string> { "new", "login" }, events);
		Assert.Equal("Ann", again.CurrentProfile.UserName);
		FetchedProfile loaded = Await<FetchedProfile>(cb => again.LoadProfile(keys.UserId, cb));
		Assert.True(((PlayerProfileBase)loaded).TryGetCustomData("car", out string car) && car == "red");

		ILeaderboard board = again.GetLeaderboard("laps", CacheStorage.Descending);
		// A second request for the same name returns the same leaderboard object even with a
		// different CacheStorage.
		Assert.Same(board, again.GetLeaderboard("laps", CacheStorage.Ascending));
		Assert.True(Await(cb => board.UploadScore(500, 3, false, cb)));
		LeaderboardScope scope = LeaderboardScope.Self | LeaderboardScope.Others | LeaderboardScope.Today;
		List<LeaderboardEntry> entries = Await<List<LeaderboardEntry>>(cb => board.GetEntries(new ScoreRange(0, 10), scope, cb));
		// The player's own entry is found by a DisplayName equal to the user id, carrying the
		// uploaded score 500 and tier 3.
		LeaderboardEntry mine = entries.Single(e => e.DisplayName == keys.UserId);
		Assert.Equal((500L, 3), (mine.Score, mine.Tier));
		Assert.Equal(entries.Count, Await(cb => board.GetCount(scope, cb)));
		Assert.Equal(mine.Rank, Await(cb => board.FetchScore(scope, cb)));
		// Posting 1,000,000 comes back as rank 1, while FetchScore and GetEntries with
		// LeaderboardScope.All answer −1 and null.
		Assert.Equal(1L, Await(cb => board.PostScore(1000000, scope, cb)));
		Assert.Equal(-1L, Await(cb => board.FetchScore(LeaderboardScope.All, cb)));
		bool refused = false;
		board.GetEntries(new ScoreRange(0, 10), LeaderboardScope.All, e => refused = e == null);
		RunUntil(() => refused);

		int requests = server.Actions.Count;
		// Repeating a range already fetched is served without a new server action; after
		// ClearCaches the same call costs exactly one request.
		Assert.Equal(entries, Await<List<LeaderboardEntry>>(cb => board.GetEntries(new ScoreRange(0, entries.Count), scope, cb)));
		Assert.Equal(requests, server.Actions.Count);
		board.ClearCaches();
		Await<List<LeaderboardEntry>>(cb => board.GetEntries(new ScoreRange(0, entries.Count), scope, cb));
		Assert.Equal(requests + 1, server.Actions.Count);
	}

	[Fact]
	public void ABadgeChangeSendsOneStateUpdate()
	{
		var social = new SocialService("game", new PlayerPrefsUserStore("badge"));
		Assert.True(Await(social.Login));
		int before = server.Actions.Count(a => a == "updateState");
		social.UpdateProfile((AvatarKind)1, ok => { });
		// The test waits for the first updateState, then settles, so a second one would be caught;
		// a single badge change must send exactly one.
		RunUntil(() => server.Actions.Count(a => a == "updateState") > before);
		Settle();
		Assert.Equal(before + 1, server.Actions.Count(a => a == "updateState"));
		social = new SocialService("game", new PlayerPrefsUserStore("badge"));
		Assert.True(Await(social.Login));
		// A fresh login reads the badge back from the server.
		Assert.Equal((AvatarKind)1, social.CurrentProfile.Badge);
	}

	[Fact]
	public void ProfileFetcherLoadsProfilesInOneBatch()
	{
		var first = new SocialService("game", new PlayerPrefsUserStore("one"));
		Assert.True(Await(first.Login));
		var second = new SocialService("game", new PlayerPrefsUserStore("two"));
		Assert.True(Await(second.Login));
		var third = new SocialService("game", new PlayerPrefsUserStore("three"));
		Assert.True(Await(third.Login));
		var fetcher = new ProfileFetcher(second);
		int before = server.Actions.Count(a => a == "getUserProfile");
		FetchedProfile a = null, b = null, c = null;
		// Three fetches, two in the same frame and one two frames later, reach the server as just
		// two getUserProfile actions.
		fetcher.FetchUser(first.CurrentProfile.UserId, p => a = p);
		fetcher.FetchUser(second.CurrentProfile.UserId, p => b = p);
		Player.Run(2);
		fetcher.FetchUser(third.CurrentProfile.UserId, p => c = p);
		RunUntil(() => a != null && b != null && c != null);
		Assert.Equal(first.CurrentProfile.UserId, a.UserId);
		Assert.Equal(third.CurrentProfile.UserId, c.UserId);
		Assert.Equal(before + 2, server.Actions.Count(x => x == "getUserProfile"));
		Assert.Equal(second.CurrentProfile.UserId, Await<ILocalUser>(cb => fetcher.GetUser(second.CurrentProfile.UserId, cb)).UserId);
	}

	[Fact]
	public void SocialServiceAnswersNeutrallyWhileNotAuthenticated()
	{
		var social = new SocialService("game", new PlayerPrefsUserStore("offline"));
		ILeaderboard board = social.GetLeaderboard("laps", CacheStorage.Descending);
		long count = 7;
		// Without a login every call answers at once, before any frame runs: count 0, an empty
		// list, false for writes and a profile with an empty UserId.
		board.GetCount(LeaderboardScope.All, c => count = c);
		Assert.Equal(0, count);
		List<LeaderboardEntry> entries = null;
		board.GetEntries(new ScoreRange(0, 3), LeaderboardScope.All, e => entries = e);
		Assert.Empty(entries);
		bool? uploaded = null;
		board.UploadScore(10, 0, false, ok => uploaded = ok);
		Assert.False(uploaded);
		FetchedProfile profile = null;
		social.LoadProfile("1", p => profile = p);
		Assert.Equal("", profile.UserId);
		social.UpdateProfile("Bob", ok => uploaded = ok);
		Assert.False(uploaded);
	}

	[Fact]
	public void LoginWithKeysTheServerRefusesClearsThemAndRegistersAgain()
	{
		var events = new List<string>();
		EventBus.AddListener(EventType_Analytics.PelneviaSocial_LoginFailed, () => events.Add("failed"));
		EventBus.AddListener(EventType_Analytics.PelneviaSocial_RecreateUser, () => events.Add("recreate"));
		// Keys the server does not know make login fail, after which the service recreates the
		// user and the store receives a new id.
		var keys = new PlayerPrefsUserStore("refused") { UserId = "999", UserKey = "wrong" };
		var social = new SocialService("game", keys);
		Assert.True(Await(social.Login));
		Assert.Equal(new List<string> { "failed", "recreate" }, events);
		Assert.NotEqual("999", keys.UserId);
	}

	[Fact]
	public void ASocialServerThatIsDownOrOutOfFormatLeavesThePlayerLoggedOut()
	{
		// The first address has no server from this fixture; the second is the feedback path,
		// whose replies are not in the social format.
		foreach (string url in new[] { "http://127.0.0.1:9/social", server.Url + "/feedback" })
		{
			Player.Reset();
			Environment.SetEnvironmentVariable(SocialUrlSetting, url);
			var keys = new PlayerPrefsUserStore("down");
			var social = new SocialService("game", keys);
			bool called = false;
			social.Login(ok => called = true);
			Settle();
			// Login gives up without calling back, leaves the service unauthenticated and stores
			// no user id.
			Assert.False(called);
			Assert.False(social.IsAuthenticated);
			Assert.Null(keys.UserId);
		}
	}

	static FeedbackSender2 Sender(string url)
	{
		// The component is added to an active object, so it is awake before Initialize receives
		// the URL.
		FeedbackSender2 sender = new GameObject("Feedback").AddComponent<FeedbackSender2>();
		sender.Initialize(url);
		return sender;
	}

	[Fact]
	public void FeedbackSenderRegistersSignsInAndReportsWithAndWithoutAScreenshot()
	{
		// With stored credentials cleared, the first submit below leaves a non-empty UserId in the
		// store.
		new FeedbackIdentityStore().ClearCredentials();
		var events = new List<string>();
		EventBus.AddListener(FeedbackStatus.AvailabilityChanged, () => events.Add("available"));
		Camera camera = new GameObject("Main Camera", typeof(Camera)).GetComponent<Camera>();
		camera.tag = "MainCamera";
		FeedbackSender2 sender = Sender(server.Url + "/feedback");
		RunUntil(() => sender.IsServiceAvailable);
		// The availability event fires once when the service becomes reachable.
		Assert.Equal(new List<string> { "available" }, events);

		int reports = server.Reports.Count;
		Assert.True(Await(cb => sender.Submit(FeedbackCategory.Feedback, "ann@example.com", "Crash", "It crashed", "Drive", "No crash", (Texture2D)null, cb)));
		string id = new FeedbackIdentityStore().UserId;
		Assert.False(string.IsNullOrEmpty(id));
		GameServer.Server.Report report = server.Reports[reports];
		// Category Feedback is sent as "1", and a null texture means the report carries no
		// screenshot bytes.
		Assert.Equal((id, "1", 0), (report.Fields["userID"], report.Fields["category"], report.ScreenshotBytes));
		Assert.Equal((Application.platform.ToString(), BuildInfo.Version, "It crashed"), (report.Fields["platform"], report.Fields["version"], report.Fields["description"]));

		// Passing true captures a screenshot through the tagged main camera, so this report
		// carries bytes, and the stored id is reused.
		Assert.True(Await(cb => sender.Submit(FeedbackCategory.Bug, "", "Glitch", "", "", "", true, cb)));
		Assert.Equal(id, new FeedbackIdentityStore().UserId);
		Assert.True(server.Reports[reports + 1].ScreenshotBytes > 0);
		Assert.False(sender.IsBusy);
	}

	[Fact]
	public void ABusyFeedbackServiceDropsASecondCall()
	{
		FeedbackSender2 sender = Sender(server.Url + "/feedback");
		// The connector is found by type name, and its CheckServiceAvailable is called through
		// reflection.
		MonoBehaviour connector = sender.gameObject.GetComponents<MonoBehaviour>().Single(c => c.GetType().Name == "ServerConnector");
		MethodInfo check = connector.GetType().GetMethod("CheckServiceAvailable");
		var answers = new List<bool>();
		check.Invoke(connector, new object[] { (Action<bool>)(changed => answers.Add(changed)) });
		Assert.True(sender.IsBusy);
		RunUntil(() => !sender.IsBusy);
		check.Invoke(connector, new object[] { (Action<bool>)(changed => answers.Add(changed)) });
		check.Invoke(connector, new object[] { (Action<bool>)(changed => answers.Add(true)) });
		RunUntil(() => !sender.IsBusy);
		Settle();
		// Only one callback runs, answering false; the third, which would add true, is dropped
		// because it is invoked while the second check is still in flight.
		Assert.Equal(new List<bool> { false }, answers);
	}

	[Fact]
	public void PageDownloaderAndFeedbackSenderAnswerEachCallOnItsOwn()
	{
		// Both types are looked up by name in the assembly that holds GameLog, and their static
		// methods are invoked through reflection.
		Assembly scripts = typeof(GameLog).Assembly;
		MethodInfo fetch = scripts.GetType("PageDownloader").GetMethod("FetchPage");
		MethodInfo send = scripts.GetType("FeedbackSender").GetMethod("SendFeedback");
		var answers = new List<string>();
		var fields = new System.Collections.Specialized.NameValueCollection { { "request", "auth" } };
		for (int i = 0; i < 2; i++)
		{
			send.Invoke(null, new object[] { server.Url + "/feedback", new List<byte[]>(), fields, (Action<string>)answers.Add });
			fetch.Invoke(null, new object[] { server.Url + "/feedback", (Action<string>)answers.Add });
		}
		// answers is read right after the loop with no frames stepped, so each call has answered
		// before returning. Posting request=auth gets a newUser reply, while a plain fetch of the
		// same URL reports a failed connection.
		Assert.All(new[] { answers[0], answers[2] }, a => Assert.Contains("\"newUser\"", a));
		Assert.All(new[] { answers[1], answers[3] }, a => Assert.StartsWith("Connecting to server failed.", a));
	}

	[Fact]
	public void AFeedbackServerThatIsDownKeepsTheReportQueued()
	{
		// No server from this fixture listens at this address.
		FeedbackSender2 sender = Sender("http://127.0.0.1:9/feedback");
		bool called = false;
		sender.Submit(FeedbackCategory.Bug, "", "t", "", "", "", (Texture2D)null, ok => called = true);
		Settle();
		Settle();
		// After 100 frames the service is still unavailable and the submit callback has not run.
		Assert.False(sender.IsServiceAvailable);
		Assert.False(called);
	}
}
