/*
 * Checks leaderboards served by a mock platform, score filtering by scope, a local profile service
 * that reads users from a CSV file, and the neutral board used offline. Callback-style calls are
 * turned into return values through Result. Private caches are inspected by reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class LeaderboardTests : EngineTest
{
	/// <summary>
	/// This works only when the callback runs before call returns; otherwise default(T) comes back.
	/// </summary>
	static T Result<T>(Action<Action<T>> call)
	{
		T result = default(T);
		call(r => result = r);
		return result;
	}

	/// <summary>Whether the board's cache for the scope can serve the range without a query.</summary>
	static bool Cached(ILeaderboard board, string cache, ScoreRange range, LeaderboardScope scope)
	{
		// The cache field is read by name from CachedScoreUploader, so board must be that type or
		// derive from it. HasFullPage is then invoked by reflection with the range, the scope and
		// the board's entry factory.
		object entryCache = typeof(CachedScoreUploader).GetField(cache, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(board);
		return (bool)entryCache.GetType().GetMethod("HasFullPage").Invoke(entryCache, new object[] { range, scope, board.EntryFactory });
	}

	[Fact]
	public void MockPlatformBoardPagesCountsRanksAndUploads()
	{
		var platform = new MockPlatform();
		ILeaderboard board = platform.GetLeaderboard("laps", CacheStorage.Global);
		// In the mock data rank 1 has the lowest score: ranks 1 to 3 score 5000, 8000 and 10000,
		// with display names "1", "0" and "2".
		List<LeaderboardEntry> page = Result<List<LeaderboardEntry>>(cb => board.GetEntries(new ScoreRange(0, 3), LeaderboardScope.Global, cb));
		Assert.Equal(new long[] { 1, 2, 3 }, page.Select(e => e.Rank));
		Assert.Equal(new long[] { 5000, 8000, 10000 }, page.Select(e => e.Score));
		Assert.Equal(new[] { "1", "0", "2" }, page.Select(e => e.DisplayName));
		// A three-entry query fills the cache for range 0 to 3 but not 0 to 7. Repeating the query
		// returns an equal list.
		Assert.True(Cached(board, "globalCache", new ScoreRange(0, 3), LeaderboardScope.Global));
		Assert.False(Cached(board, "globalCache", new ScoreRange(0, 7), LeaderboardScope.Global));
		Assert.Equal(page, Result<List<LeaderboardEntry>>(cb => board.GetEntries(new ScoreRange(0, 3), LeaderboardScope.Global, cb)));

		// The Self scope returns one entry, scored 8000.
		List<LeaderboardEntry> mine = Result<List<LeaderboardEntry>>(cb => board.GetEntries(new ScoreRange(0, 5), LeaderboardScope.Self, cb));
		Assert.Equal(8000, mine.Single().Score);
		Assert.Equal(6L, Result<long>(cb => board.GetCount(LeaderboardScope.All, cb)));
		Assert.Equal(0L, Result<long>(cb => board.GetCount(LeaderboardScope.Friends, cb)));
		// Posting 9000 ranks third, between 8000 and 10000. The fetch that follows returns 7.
		Assert.Equal(3L, Result<long>(cb => board.PostScore(9000, LeaderboardScope.All, cb)));
		Assert.Equal(7L, Result<long>(cb => board.FetchScore(LeaderboardScope.All, cb)));
		Assert.True(Result<bool>(cb => board.UploadScore(100, 2, false, cb)));

		board.ClearCaches();
		Assert.False(Cached(board, "globalCache", new ScoreRange(0, 3), LeaderboardScope.Global));
	}

	[Fact]
	public void AnUploadClearsTheCachesOnlyWhenItBeatsTheCachedScore()
	{
		var platform = new MockPlatform();
		ILeaderboard board = platform.GetLeaderboard("laps", CacheStorage.Global);
		var range = new ScoreRange(0, 6);
		// The first six entries are cached. The board's entryFactory is then swapped for a second
		// mock whose emptyScore is a LocalScore built by reflection.
		board.GetEntries(range, LeaderboardScope.Global, e => { });
		var worse = new MockPlatform();
		SetField(worse, "emptyScore", Activator.CreateInstance(typeof(MockPlatform).Assembly.GetType("LocalScore"), 0L, 7000L, "0", DateTime.Now));
		SetField(board, "entryFactory", worse);
		// Uploading 7000 against a 7000 LocalScore keeps the cache. Uploading 9000 against a 9000
		// LocalScore clears it.
		board.UploadScore(7000, 0, false, ok => { });
		Assert.True(Cached(board, "globalCache", range, LeaderboardScope.Global));
		SetField(worse, "emptyScore", Activator.CreateInstance(typeof(MockPlatform).Assembly.GetType("LocalScore"), 0L, 9000L, "0", DateTime.Now));
		board.UploadScore(9000, 0, false, ok => { });
		Assert.False(Cached(board, "globalCache", range, LeaderboardScope.Global));
	}

	[Fact]
	public void ScoreFiltersSelectByUserAndTime()
	{
		var platform = new MockPlatform();
		// The All scope returns six entries.
		List<LeaderboardEntry> all = Result<List<LeaderboardEntry>>(cb => platform.GetLeaderboard("laps", CacheStorage.Global).GetEntries(new ScoreRange(0, 6), LeaderboardScope.All, cb));
		Assert.Equal(6, all.Count);
		Func<LeaderboardScope, long[]> ranks = scope => ScoreFilters.FilterScores(all, scope, platform).Select(e => e.Rank).ToArray();
		// Self keeps only rank 2 and Others keeps the other five. Friends and a scope of 0 match
		// nothing.
		Assert.Equal(new long[] { 2 }, ranks(LeaderboardScope.Self));
		Assert.Equal(new long[] { 1, 3, 4, 5, 6 }, ranks(LeaderboardScope.Others));
		Assert.Empty(ranks(LeaderboardScope.Friends));
		Assert.Equal(new long[] { 1, 2 }, ranks(LeaderboardScope.Today).Take(2));
		Assert.DoesNotContain(3L, ranks(LeaderboardScope.Today));
		// Scopes combine as flags: Others together with ThisWeek starts with ranks 1 and 3.
		Assert.Equal(new long[] { 1, 3 }, ranks(LeaderboardScope.Others | LeaderboardScope.ThisWeek).Take(2));
		Assert.DoesNotContain(4L, ranks(LeaderboardScope.ThisWeek));
		Assert.DoesNotContain(6L, ranks(LeaderboardScope.ThisMonth));
		Assert.Empty(ranks(0));
		// GetFirstMatch takes an array or a list, and returns null when nothing matches.
		Assert.Equal(2L, ScoreFilters.GetFirstMatch(all.ToArray(), LeaderboardScope.Self, platform).Rank);
		Assert.Null(ScoreFilters.GetFirstMatch(all, LeaderboardScope.Friends, platform));
		// A null entry matches only when the last argument is true.
		Assert.True(ScoreFilters.Matches<LeaderboardEntry>(null, LeaderboardScope.All, platform, true));
		Assert.False(ScoreFilters.Matches<LeaderboardEntry>(null, LeaderboardScope.All, platform));
	}

	[Fact]
	public void PlayerProfileServiceCreatesLoadsAndFetchesLocalUsers()
	{
		string folder = Application.persistentDataPath + "/local_bestlist/";
		Directory.CreateDirectory(folder);
		// Only the first row has all three fields filled and a numeric id. Rows 2 to 4 each log a
		// parse failure.
		File.WriteAllLines(folder + "user.csv", new[] { "10,Alice,alice@example.com", "12,Player 12", "11,Player 11,", "x,Bad," });
		// With the stored player index deleted, the service built with true creates player 1.
		EncryptedPlayerPrefs.DeleteKey("localSocial_playerIndex");
		try
		{
			var created = new PlayerProfileService(true);
			string log = null;
			var output = new StringWriter();
			TextWriter console = Console.Out;
			Console.SetOut(output);
			try { Assert.True(Result<bool>(cb => created.Initialize(cb))); }
			finally { Console.SetOut(console); log = output.ToString(); }
			Assert.Contains("Failed to parse user name at line 2", log);
			Assert.Contains("Failed to parse user name at line 3", log);
			Assert.Contains("Failed to parse user name at line 4", log);
			Assert.Equal(("1", "Player 1"), (created.CurrentProfile.UserId, created.CurrentProfile.UserName));

			// A second service built with false loads that same player 1.
			var loaded = new PlayerProfileService(false);
			loaded.Initialize(ok => { });
			Assert.Equal(("1", "Player 1"), (loaded.CurrentProfile.UserId, loaded.CurrentProfile.UserName));
			Assert.Same(loaded.CurrentProfile, Result<ILocalUser>(cb => loaded.GetProfile(cb)));

			// Id 10 comes from the CSV, and its third field is exposed as custom data under
			// "Email".
			FetchedProfile alice = Result<FetchedProfile>(cb => loaded.GetProfile("10", cb));
			Assert.Equal("Alice", alice.UserName);
			Assert.True(((PlayerProfileBase)alice).TryGetCustomData("Email", out string email) && email == "alice@example.com");

			FetchedProfile stranger = null;
			// Ids not in the CSV are answered later, not synchronously. After three frames id 99
			// gets the name "Player 99".
			loaded.GetProfile("99", p => stranger = p);
			loaded.GetProfile("98", p => { });
			Assert.Null(stranger);
			Player.Run(3);
			Assert.Equal("Player 99", stranger.UserName);

			// Refresh moves to player 2. The local service is neither authenticated nor
			// friend-capable.
			loaded.Refresh(ok => { });
			Assert.Equal("2", loaded.CurrentProfile.UserId);
			Assert.False(loaded.IsAuthenticated || loaded.SupportsFriends);
		}
		finally { File.Delete(folder + "user.csv"); }
	}

	[Fact]
	public void OfflineBoardsAnswerNeutrally()
	{
		// Offline, the board is an UnsupportedLeaderboard. It answers with a count of 0, no
		// entries, a fetch of -1 and a failed upload. Score entries use the current user id as
		// display name.
		var service = new PlayerProfileService(true);
		service.Initialize(ok => { });
		ILeaderboard board = service.GetOrCreateOperation("laps", CacheStorage.Descending);
		Assert.IsType<UnsupportedLeaderboard>(board);
		Assert.Equal(0L, Result<long>(cb => board.GetCount(LeaderboardScope.All, cb)));
		Assert.Empty(Result<List<LeaderboardEntry>>(cb => board.GetEntries(new ScoreRange(0, 5), LeaderboardScope.All, cb)));
		Assert.Equal(-1L, Result<long>(cb => board.FetchScore(LeaderboardScope.All, cb)));
		Assert.False(Result<bool>(cb => board.UploadScore(10, 1, true, cb)));
		Assert.Equal(service.CurrentProfile.UserId, service.CreateScoreEntry(10, 1).DisplayName);
		Assert.Equal(10L, service.CreateScoreEntry(10, 1).Score);
	}
}
