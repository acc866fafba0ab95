/*
 * Runs calls to a social backend as Unity coroutines on a hidden singleton MonoBehaviour, covering
 * user ids, authentication, leaderboards and user profiles. Each public static method starts an
 * instance coroutine. That coroutine fills a WWWForm with an action name and its parameters, waits
 * on SendRequest with a PendingRequest, then calls TryReadResponse. TryReadResponse parses the
 * JSON reply and checks that it is valid and answers the same action before the result is turned
 * into a callback value. Game id and build id are static state set by SetGameId and sent only with
 * the new-user-id and authenticate requests. Some paths never invoke their callback, so callers
 * must not wait on one unconditionally.
 */
using Pelnevia.Framework.Social;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;


public partial class SocialApiClient : MonoBehaviour
{
	#region JSON_DATA

	/// <summary>
	/// Shape of every server reply as parsed by ParseJson; request carries the validity flag and
	/// response echoes the action name, which TryReadResponse compares against the action that was
	/// sent.
	/// </summary>
	[System.Serializable]
	private struct JSON_DATA
	{
		/// <summary>
		/// Expected to equal the REQUEST_VALUE_* action of the request; any other value makes
		/// TryReadResponse log a FormatException and fail.
		/// </summary>
		public string response;
		/// <summary>
		/// Scalar result as text, such as a new user id, "true" for authentication, a count, a rank
		/// or "0" for a stored score; callers parse it themselves.
		/// </summary>
		public string data;
		public JSON_SCORE[] scoreData;
		public JSON_USERPROFILE[] userProfiles;
		/// <summary>
		/// Not read by any method here.
		/// </summary>
		public string debugInfo;
		/// <summary>
		/// Compared with RESPONSE_VALID; any other value is logged together with the action name
		/// and the reply is rejected.
		/// </summary>
		public string request;
	}
	/// <summary>
	/// One leaderboard row; all fields arrive as strings and _Instance_GetLeaderBoard parses rank,
	/// value, date and vehicleID into numbers and a DateTime.
	/// </summary>
	[System.Serializable]
	private struct JSON_SCORE
	{
		public string rank;
		public string value;
		/// <summary>
		/// Read as six numeric parts in year, month, day, hour, minute, second order after
		/// splitting on space, '-' and ':'.
		/// </summary>
		public string date;
		public string userID;
		public string vehicleID;
	}

	/// <summary>
	/// One profile row; state and lbicon are numeric strings cast to AvatarKind and
	/// UserLeaderboardIcon, and meta holds key=value pairs separated by ';'.
	/// </summary>
	[System.Serializable]
	private struct JSON_USERPROFILE
	{
		public string id;
		public string name;
		public string state;
		public string imageURI;
		/// <summary>
		/// Same ';' and '=' layout that _Instance_UpdateUserProfile writes when saving custom data.
		/// </summary>
		public string meta;
		public string lbicon;
	}

	#endregion

	#region static Variables
	/// <summary>
	/// Form field names sent with each request; the server reads parameters by these names.
	/// </summary>
	private const string REQUEST_KEY_ACTION = "action";
	private const string REQUEST_KEY_ID = "id";
	private const string REQUEST_KEY_AUTHENTICATE = "key";
	private const string REQUEST_KEY_LEADERBOARD_ID = "lb_id";
	private const string REQUEST_KEY_LEADERBOARD_NAME = "lb_name";
	private const string REQUEST_KEY_FILTER = "filter";
	private const string REQUEST_KEY_SORTING = "sorting";
	private const string REQUEST_KEY_RANGE_START = "rangeStart";
	private const string REQUEST_KEY_RANGE_COUNT = "rangeCount";
	private const string REQUEST_KEY_LEADERBOARDSCORE = "score";
	private const string REQUEST_KEY_VEHICLEID = "vehicle";
	private const string REQUEST_KEY_USER_IDS = "userIDs";
	private const string REQUEST_KEY_USER_NAME = "userName";
	private const string REQUEST_KEY_USER_STATUS = "userStatus";
	private const string REQUEST_KEY_USER_META = "userMeta";
	private const string REQUEST_KEY_DB_KEY = "dbKey";
	private const string REQUEST_KEY_EDITOR_DB_KEY = "editorKey";
	private const string REQUEST_KEY_GAME_ID = "gameID";
	private const string REQUEST_KEY_BUILD = "build";


	/// <summary>
	/// Action values sent under REQUEST_KEY_ACTION; each one is also passed to TryReadResponse as
	/// the response type the reply must echo.
	/// </summary>
	private const string REQUEST_VALUE_REQUEST_USERID = "requestNewID";
	private const string REQUEST_VALUE_AUTHENTICATE = "authenticate";
	private const string REQUEST_VALUE_GET_LEADERBOARD = "getLeaderboard";
	private const string REQUEST_VALUE_GET_LEADERBOARDCOUNT = "getLeaderboardCount";
	private const string REQUEST_VALUE_GET_LEADERBOARDRANK = "getLeaderboardRank";
	private const string REQUEST_VALUE_SET_LEADERBOARD = "setLeaderboard";
	private const string REQUEST_VALUE_CREATE_LEADERBOARD = "createLeaderboard";
	private const string REQUEST_VALUE_GET_USERPROFILE = "getUserProfile";
	private const string REQUEST_VALUE_UPDATE_PROFILE = "updateProfile";
	private const string REQUEST_VALUE_UPDATE_STATE = "updateState";


	private const string LEADER_BOARD_PRIV_KEY = "LEADERBOARD_PRIVATE_KEY_PLACEHOLDER";

	/// <summary>
	/// Only RESPONSE_VALID is compared against in this code; a reply counts only when its request
	/// field matches it exactly.
	/// </summary>
	private const string RESPONSE_VALID = "valid";
	private const string RESPONSE_INVALID = "invalid";
	private const string RESPONSE_EMPTY = "empty";


	#endregion

	#region Static Variables
	/// <summary>
	/// Stays 0 until SetGameId runs; it is sent only by the new-user-id and authenticate requests.
	/// </summary>
	static int buildID = 0;
	/// <summary>
	/// Backing field for Instance; created on first access and reused for every later call.
	/// </summary>
	private static SocialApiClient _instance;
	/// <summary>
	/// Decrypted from a byte literal when the component instance is created, so the decryption runs
	/// once per created Instance.
	/// </summary>
	private string leaderBoardURL = Encryption.Decrypt.DecryptLiteral(new byte[] { 41, 100, 117, 149, 12, 236, 207, 77, 124, 154, 116, 46, 85, 36, 108, 55, 142, 63, 162, 57, 136, 216, 116, 2, 129, 217, 11, 73, 6, 117, 136, 228, 189, 127, 101, 67, 236, 17, 50, 145, 48, 6, 133, 83, 213, 194, 130, 19, 150, 44, 134, 188, 207, 163, 233, 205, 118, 232, 150, 70, 235, 209, 83, 53, 65, 190, 52, 240, 46, 94, 167, 144, 41, 195, 179, 105, 118, 243, 42, 9, 31, 114, 233, 25, 50, 152, 118, 250, 14, 122, 153, 110, 27, 245, 93, 41, 164, 98, 118, 223, 27, 213, 39, 55, 150, 11, 72, 51, 190, 114, 166, 135, 212, 129, 175, 151, 188, 226, 255, 95, 160, 89, 215, 205, 133, 153, 239, 212 }, true);
	/// <summary>
	/// Holds only the name=value part of the last Set-Cookie header seen by OnRequestCompleted;
	/// empty until a response sets one, and a later response without the header keeps the previous
	/// value.
	/// </summary>
	private string cookie = string.Empty;
    #endregion
    #region Static Methods
    /// <summary>
    /// Sets the game id that is sent when requesting user ids and authenticating.
    /// </summary>
    /// <param name="gameID">The id of the game.</param>
    public static void SetGameId(string gameID)
    {
        // Overwrites the default game id held in gameIDStatic; only requests started after this
        // call send the new value.
        gameIDStatic = gameID;
        // Build id comes from a BuildInfo constant rather than from a parameter, so every
        // SetGameId call sets the same value.
        buildID = BuildInfo.v_3_0_1;
    }

    /// <summary>
    /// Requests a new userID from the Backend. The callback only fires when a valid id was received.
    /// </summary>
    /// <param name="Callback">Receives the new userID.</param>
    public static void RequestNewUserId(Action<string> Callback)
    {
        // Returns at once; Callback runs only after the request finishes and TryReadResponse
        // accepts the reply, and on any failure it is never called.
        Instance.StartCoroutine(Instance._Instance_RequestUserID(Callback));
    }
    /// <summary>
    /// Authenticates the provided user with the given key.
    /// </summary>
    /// <param name="userId">The ID that uniquely identifies the user.</param>
    /// <param name="key">The key sent for authentication.</param>
    /// <param name="Callback">Returns bool depending on the success of the operation.</param>
    public static void Authenticate(string userId, string key, Action<bool> Callback)
    {
        // Unlike RequestNewUserId, Callback always fires exactly once, with false on network,
        // format or data failure.
        Instance.StartCoroutine(Instance._Instance_AuthenticateUser(userId, key, Callback));
    }
    /// <summary>
    /// Gets the range of scores for the given filter from the server.
    /// </summary>
    /// <param name="leaderBoardId">The id of the leaderboard</param>
    /// <param name="rangePair">The range of scores to be returned.</param>
    /// <param name="Filter">The filter for the query.</param>
    /// <param name="Callback">Returns list of scores or null on unsuccessful operation.</param>
    public static void GetLeaderboard(string leaderBoardId, ScoreRange rangePair, LeaderboardScope Filter, Action<List<LeaderboardEntry>> Callback)
    {
        // An unsupported filter makes the coroutine call Callback(null) before any request is
        // sent, inside this StartCoroutine call.
        Instance.StartCoroutine(Instance._Instance_GetLeaderBoard(leaderBoardId, rangePair, Filter, Callback));
    }

    /// <summary>
    /// Instance method to get the leaderboard count based on filter.
    /// </summary>
    /// <param name="leaderBoardId">The Id of the Leaderboard</param>
    /// <param name="Filter">Filter for the query.</param>
    /// <param name="Callback">Returns the count, -1 for an unsupported filter or 0 for failure</param>
    public static void GetLeaderboardCount(string leaderBoardId, LeaderboardScope Filter, Action<long> Callback)
    {
        // Callback receives -1 for a rejected filter and 0 for a failed reply, and also 0 when the
        // server data is not a number.
        Instance.StartCoroutine(Instance._Instance_GetLeaderBoardCount(leaderBoardId, Filter, Callback));
    }
    /// <summary>
    /// Get the rank of the players current score or if a score is specified for that score.
    /// </summary>
	/// <param name="leaderBoardId">The Id of the Leaderboard</param>
	/// <param name="Filter">Filter for the query.</param>
    /// <param name="Callback">The Callback fires when the rank is obtained from the server. Returns -1 on error.</param>
    /// <param name="Score">The score to query the rank of.</param>
    public static void GetLeaderboardRank(string leaderBoardId, LeaderboardScope Filter, Action<long> Callback, long? Score = null)
    {
        // A rejected filter and a failed reply both yield -1, while a valid reply with non-numeric
        // data yields 0.
        Instance.StartCoroutine(Instance._Instance_GetLeaderBoardRank(leaderBoardId, Filter, Callback, Score));
    }

    /// <summary>
    /// Reports the score of a user on the target leaderboard.
    /// </summary>
    /// <param name="score">The score to be set on the leaderboard</param>
    /// <param name="leaderBoardId">The leaderboard to be changed</param>
    /// <param name="settings">The storage passed on when preparing the leaderboard.</param>
    /// <param name="userID">The users id</param>
    /// <param name="VehicleId">The vehicle id sent with the score</param>
    /// <param name="Callback">Returns true if the server answered with "0".</param>
    public static void ReportScore(long score, string leaderBoardId, CacheStorage settings, string userID, int VehicleId, Action<bool> Callback)
    {
        // The coroutine first waits for PrepareLeaderboard on the same leaderboard id before it
        // posts the score.
        Instance.StartCoroutine(Instance._Instance_SetLeaderBoardScore(score, leaderBoardId, settings, userID, VehicleId, Callback));
    }

    /// <summary>
    /// Prepares a new leaderboard.
    /// <remarks>No request is sent and the callback is not invoked.</remarks>
    /// </summary>
    /// <param name="leaderBoardId">The id of the leaderboard.</param>
    /// <param name="leaderBoardName">The name the new leaderBoard should have.</param>
    /// <param name="settings">The storage passed on when preparing the leaderboard.</param>
    /// <param name="Callback">Not invoked.</param>
    public static void CreateLeaderboard(string leaderBoardId, string leaderBoardName, CacheStorage settings, Action<bool> Callback)
    {
        // Runs PrepareLeaderboard with the name and settings; Callback is passed along but the
        // coroutine never calls it.
        Instance.StartCoroutine(Instance._Instance_CreateLeaderBoard(leaderBoardId, leaderBoardName, settings, Callback));
    }

    /// <summary>
    /// Returns a list of all registered user profiles for the requested IDs.
    /// </summary>
    /// <param name="userID">The id of the requesting user.</param>
    /// <param name="requestedUserIDs">An array of all user ids to be returned as profiles.</param>
    /// <param name="Callback">The array of UserProfiles requested or null on failure.</param>
    public static void GetUserProfiles(string userID, string[] requestedUserIDs, Action<UserProfile[]> Callback)
    {
        // An empty requestedUserIDs array returns an empty profile array without contacting the
        // server.
        Instance.StartCoroutine(Instance._Instance_GetUserProfiles(userID, requestedUserIDs, Callback));
    }

    /// <summary>
    /// Saves the UserProfile on the backend.
    /// </summary>
    /// <param name="userProfile">The profile to be saved.</param>
    /// <param name="Callback">If the operation was successfull or not.</param>
    public static void UpdateProfile(FetchedProfile userProfile, Action<bool> Callback)
    {
        // Success needs only a valid reply that echoes the action; no data field is required.
        Instance.StartCoroutine(Instance._Instance_UpdateUserProfile(userProfile, Callback));
    }

    /// <summary>
    /// Updates the user state on the backend from the badge of the profile.
    /// </summary>
    /// <param name="userProfile">The profile whose state is sent.</param>
    /// <param name="Callback">If the operation was successfull or not.</param>
    public static void UpdateState(FetchedProfile userProfile, Action<bool> Callback)
    {
        // UserId and Badge are read from the profile now, at call time, so later changes to the
        // profile do not affect this request.
        Instance.StartCoroutine(Instance._Instance_UpdateUserState(userProfile.UserId, userProfile.Badge, Callback));
    }
	#endregion
	
	#region Instance Methods
    /// <summary>
    /// Lazily creates the singleton on first use; every coroutine in this class runs on this
    /// component, so it must exist before any request starts.
    /// </summary>
    private static SocialApiClient Instance
    {
        get
        {
			// We need to instantiate our PeldeNor instance!
            if (_instance == null)
            {
                // A dedicated GameObject carries the component, giving coroutines a host that does
                // not depend on any scene object.
                GameObject rootGameObject = new GameObject("PeldeNorAPI_Instance");
                _instance = rootGameObject.AddComponent<SocialApiClient>();
                // HideAndDontSave keeps the object out of the hierarchy and out of saved scenes.
                rootGameObject.hideFlags = HideFlags.HideAndDontSave;
            }
            return _instance;
        }
    }

	/// <summary>
	/// Accepts a reply only when the request is done, the JSON request field equals RESPONSE_VALID,
	/// response equals type, and some data is present or isdataRequired is false. Data counts as
	/// present when data is non-empty, scoreData is non-null, or userProfiles has at least one
	/// entry, whichever action was sent. For example,
	/// {"request":"valid","response":"getLeaderboardCount","data":"42"} passes for type
	/// getLeaderboardCount. On any failure JsonResult is reset to a default struct and false is
	/// returned.
	/// </summary>
	private bool TryReadResponse(PendingRequest request, string type, bool isdataRequired, out JSON_DATA JsonResult)
	{
		// A request not marked Done is treated as a failure without parsing or logging.
		if (request.Done)
		{
			JsonResult = this.ParseJson<JSON_DATA>(request.ResponseText);
			if (JsonResult.request == RESPONSE_VALID)
			{
				if (JsonResult.response == type)
				{
					// A valid, matching reply with no data when isdataRequired is true falls
					// through to a false return without logging anything.
					if (!string.IsNullOrEmpty(JsonResult.data) || JsonResult.scoreData != null || (JsonResult.userProfiles != null && JsonResult.userProfiles.Length > 0) || !isdataRequired)
					{
						return true;
					}
				}
				else
				{
					GameLog.LogException(LogCategory.Social, new FormatException("Response is not in expected format while doing: " + type));
				}
			}
			else
			{
				GameLog.LogException(LogCategory.Social, new FormatException("Request " + JsonResult.request + " while doing: " + type));
			}
		}
		// Clears whatever ParseJson produced so callers never read a rejected reply's fields.
		JsonResult = new JSON_DATA();
		return false;
	}

    /// <summary>
    /// Callback is only reached on success, so a failed request leaves the caller without any
    /// answer.
    /// </summary>
    private IEnumerator _Instance_RequestUserID(Action<string> Callback)
    {
        WWWForm Form = new WWWForm();
        Form.AddField(REQUEST_KEY_ACTION, REQUEST_VALUE_REQUEST_USERID);
        Form.AddField(REQUEST_KEY_GAME_ID, SocialApiClient.gameIDStatic);
        Form.AddField(REQUEST_KEY_BUILD, SocialApiClient.buildID);

        // DB key field is derived by passing a decrypted literal through IdentityHelper.Identity;
        // the authenticate request sends the same value.
        Form.AddField(REQUEST_KEY_DB_KEY, IdentityHelper.Identity(Encryption.Decrypt.DecryptLiteral(new byte[] { 41, 152, 107, 209, 118, 137, 87, 171, 143, 88, 123, 86, 174, 217, 181, 158, 52, 26, 167, 142, 187, 132, 52, 227, 60, 118, 181, 25, 233, 235, 134, 196, 64, 36, 115, 183, 80, 159, 121, 229, 216, 53, 251, 96, 181, 65, 145, 255, 103, 43, 3, 64, 101, 44, 10, 234, 128, 103, 155, 18, 191, 226, 55, 63, 183, 52, 151, 202, 163, 151, 98, 72, 49, 112, 243, 24, 238, 208, 167, 249, 36, 214, 67, 78, 61, 174, 210, 184, 212, 213, 196, 164, 161, 47, 163, 64, 62, 235, 84, 153, 110, 217, 219, 12, 75, 213, 127, 6, 209, 67, 108, 237, 141, 197, 252, 134, 138, 108, 87, 167, 214, 241, 101, 11, 7, 4, 100, 223 }, true)));

        PendingRequest Pending = new PendingRequest(Form);
        // Passes true as the last SendRequest argument, as the authenticate request does; all
        // other requests pass false.
        yield return StartCoroutine(SendRequest(Form, Pending, true));
        JSON_DATA Response;
        if (TryReadResponse(Pending, REQUEST_VALUE_REQUEST_USERID, true, out Response))
        {
            GameLog.Log(LogCategory.Social, "New userID received: {0}", Response.data);
            Callback(Response.data);
        }
    }

    /// <summary>
    /// Every path ends in exactly one Callback call: true via the early yield break, false
    /// otherwise.
    /// </summary>
    private IEnumerator _Instance_AuthenticateUser(string UserId, string Key, Action<bool> Callback)
    {
        WWWForm Form = new WWWForm();
        Form.AddField(REQUEST_KEY_ACTION, REQUEST_VALUE_AUTHENTICATE);
        Form.AddField(REQUEST_KEY_ID, UserId);
        Form.AddField(REQUEST_KEY_AUTHENTICATE, Key);
        Form.AddField(REQUEST_KEY_GAME_ID, SocialApiClient.gameIDStatic);
        Form.AddField(REQUEST_KEY_BUILD, SocialApiClient.buildID);

        Form.AddField(REQUEST_KEY_DB_KEY, IdentityHelper.Identity(Encryption.Decrypt.DecryptLiteral(new byte[] { 41, 152, 107, 209, 118, 137, 87, 171, 143, 88, 123, 86, 174, 217, 181, 158, 52, 26, 167, 142, 187, 132, 52, 227, 60, 118, 181, 25, 233, 235, 134, 196, 64, 36, 115, 183, 80, 159, 121, 229, 216, 53, 251, 96, 181, 65, 145, 255, 103, 43, 3, 64, 101, 44, 10, 234, 128, 103, 155, 18, 191, 226, 55, 63, 183, 52, 151, 202, 163, 151, 98, 72, 49, 112, 243, 24, 238, 208, 167, 249, 36, 214, 67, 78, 61, 174, 210, 184, 212, 213, 196, 164, 161, 47, 163, 64, 62, 235, 84, 153, 110, 217, 219, 12, 75, 213, 127, 6, 209, 67, 108, 237, 141, 197, 252, 134, 138, 108, 87, 167, 214, 241, 101, 11, 7, 4, 100, 223 }, true)));

        PendingRequest Pending = new PendingRequest(Form);
        yield return StartCoroutine(SendRequest(Form, Pending, true));
        JSON_DATA Response;
        if (TryReadResponse(Pending, REQUEST_VALUE_AUTHENTICATE, true, out Response))
        {
            GameLog.Log(LogCategory.Social, "Authentication: {0}", Response.data);
            // Comparison ignores case, so "True" or "TRUE" authenticate, while any other text,
            // such as "false" or "1", falls through to Callback(false).
            if (Response.data.ToLower() == "true")
            {
                Callback(true);
                yield break;
            }
        }
        Callback(false);
    }

    /// <summary>
    /// Validates the filter first, then posts id, filter as an int, and range start and length, and
    /// converts each JSON_SCORE into a RankedScore.
    /// </summary>
    private IEnumerator _Instance_GetLeaderBoard(string LeaderboardId, ScoreRange Range, LeaderboardScope Filter, Action<List<LeaderboardEntry>> Callback)
    {
        if (!IsSupportedFilter(Filter))
        {
            Callback(null);
            yield break;
        }
        WWWForm Form = new WWWForm();
        Form.AddField(REQUEST_KEY_ACTION, REQUEST_VALUE_GET_LEADERBOARD);
        Form.AddField(REQUEST_KEY_LEADERBOARD_ID, LeaderboardId);
        Form.AddField(REQUEST_KEY_FILTER, (int)Filter);
        Form.AddField(REQUEST_KEY_RANGE_START, Range.Start);
        Form.AddField(REQUEST_KEY_RANGE_COUNT, Range.Length);

        PendingRequest Pending = new PendingRequest(Form);
        yield return StartCoroutine(SendRequest(Form, Pending, false));
        JSON_DATA Response;
        if (TryReadResponse(Pending, REQUEST_VALUE_GET_LEADERBOARD, true, out Response))
        {
            JSON_SCORE[] scoreData = Response.scoreData;
            // Result keeps server order and has exactly one entry per score row, including rows
            // whose fields failed to parse.
            List<LeaderboardEntry> scores = new List<LeaderboardEntry>(scoreData.Length);
            for (int i = 0; i < scoreData.Length; i++)
            {
                long score = 0;
                long rank = 0;
                DateTime date = new DateTime();
                // Date, rank and score share one try in that order, so a bad date leaves rank and
                // score at 0 even when they are well formed; a bad score keeps the already parsed
                // date and rank.
                try
                {
                    // The date must split into at least six numeric parts, or indexing or DateTime
                    // validation throws and the catch takes over with date left at its default.
                    string[] dateString = scoreData[i].date.Split(' ', '-', ':');
                    date = new DateTime(
                        int.Parse(dateString[0]),
                        int.Parse(dateString[1]),
                        int.Parse(dateString[2]),
                        int.Parse(dateString[3]),
                        int.Parse(dateString[4]),
                        int.Parse(dateString[5]));
                    rank = long.Parse(scoreData[i].rank);
                    score = long.Parse(scoreData[i].value);
                }
                catch
                {
                    GameLog.LogException(new ArgumentException(string.Format("Could not parse date ({0}), value ({1}) or rank ({2}) from Leaderboard Score.", scoreData[i].date, scoreData[i].value, scoreData[i].rank)));
                }
                int vehicleID = 0;
                // A missing or non-numeric vehicle id becomes 0 without logging, since TryParse
                // writes 0 on failure.
                int.TryParse(scoreData[i].vehicleID, out vehicleID);
                scores.Add(new RankedScore(rank, score, scoreData[i].userID, vehicleID, date));
            }
            Callback(scores);
        }
        else
        {
            Callback(null);
        }
    }

    /// <summary>
    /// Returns -1 for a rejected filter and 0 for a failed reply, so 0 cannot tell an empty
    /// leaderboard from an error.
    /// </summary>
    private IEnumerator _Instance_GetLeaderBoardCount(string LeaderboardId, LeaderboardScope Filter, Action<long> Callback)
    {
        if (!IsSupportedFilter(Filter))
        {
            Callback(-1);
            yield break;
        }
        WWWForm Form = new WWWForm();
        Form.AddField(REQUEST_KEY_ACTION, REQUEST_VALUE_GET_LEADERBOARDCOUNT);
        Form.AddField(REQUEST_KEY_LEADERBOARD_ID, LeaderboardId);
        Form.AddField(REQUEST_KEY_FILTER, (int)Filter);


        PendingRequest Pending = new PendingRequest(Form);
        yield return StartCoroutine(SendRequest(Form, Pending, false));
        JSON_DATA Response;
        if (TryReadResponse(Pending, REQUEST_VALUE_GET_LEADERBOARDCOUNT, true, out Response))
        {
            long count = 0;
            // Non-numeric data gives 0, the same value as a failed request.
            long.TryParse(Response.data, out count);
            Callback(count);
        }
        else
        {
            Callback(0);
        }
    }

    /// <summary>
    /// Rank queries send a score field only when one is given; without it the server decides whose
    /// rank to return.
    /// </summary>
    private IEnumerator _Instance_GetLeaderBoardRank(string LeaderboardId, LeaderboardScope Filter, Action<long> Callback, long? Score)
	{
        if (!IsSupportedFilter(Filter))
        {
            Callback(-1);
            yield break;
        }
        WWWForm Form = new WWWForm();
        Form.AddField(REQUEST_KEY_ACTION, REQUEST_VALUE_GET_LEADERBOARDRANK);
        Form.AddField(REQUEST_KEY_LEADERBOARD_ID, LeaderboardId);
        Form.AddField(REQUEST_KEY_FILTER, (int)Filter);
        if (Score.HasValue)
        {
            // ToString on the nullable gives the plain number, for example 1500 becomes "1500".
            Form.AddField(REQUEST_KEY_LEADERBOARDSCORE, Score.ToString());
        }

        PendingRequest Pending = new PendingRequest(Form);
        yield return StartCoroutine(SendRequest(Form, Pending, false));
        JSON_DATA Response;
        if (TryReadResponse(Pending, REQUEST_VALUE_GET_LEADERBOARDRANK, true, out Response))
        {
            long rank = 0;
            long.TryParse(Response.data, out rank);
            Callback(rank);
        }
        else
        {
            Callback(-1);
        }
    }

    private IEnumerator _Instance_SetLeaderBoardScore(long Score, string LeaderboardId, CacheStorage Settings, string UserId, int Vehicle, Action<bool> Callback)
    {
        // Waits for PrepareLeaderboard, which finishes at once, so the score request follows
        // without delay.
        yield return StartCoroutine(PrepareLeaderboard(LeaderboardId, null, Settings));

        WWWForm Form = new WWWForm();
		Form.AddField(REQUEST_KEY_ACTION, REQUEST_VALUE_SET_LEADERBOARD);
		Form.AddField(REQUEST_KEY_LEADERBOARD_ID, LeaderboardId);
		Form.AddField(REQUEST_KEY_LEADERBOARDSCORE, Score.ToString());
		Form.AddField(REQUEST_KEY_ID, UserId);
		Form.AddField(REQUEST_KEY_VEHICLEID, Vehicle.ToString());

		GameLog.Log("Report Score: {0} -> {1}", LeaderboardId, Score);

		PendingRequest Pending = new PendingRequest(Form);
		yield return StartCoroutine(SendRequest(Form, Pending, false));
		JSON_DATA Response;
		if (TryReadResponse(Pending, REQUEST_VALUE_SET_LEADERBOARD, true, out Response))
		{
			// Only data of exactly "0" counts as success; any other text, including another
			// number, reports false.
			Callback(Response.data.ToLower() == "0");
		}
		else
		{
			Callback(false);
		}
    }

    /// <summary>
    /// The callback parameter is never invoked, so callers of CreateLeaderboard receive no
    /// completion signal.
    /// </summary>
    private IEnumerator _Instance_CreateLeaderBoard(string LeaderboardId, string LeaderboardName, CacheStorage Settings, Action<bool> callback)
    {
        yield return StartCoroutine(PrepareLeaderboard(LeaderboardId, LeaderboardName, Settings));
    }

    /// <summary>
    /// Ends at its first step without sending a request or reading settings; both callers simply
    /// wait for it to finish.
    /// </summary>
    private IEnumerator PrepareLeaderboard(string leaderboardId, string leaderboardName, CacheStorage settings)
    {
        yield break;
    }

    private IEnumerator _Instance_GetUserProfiles(string UserId, string[] UserIds, Action<UserProfile[]> Callback)
	{
		// Returns an empty array synchronously and skips the request entirely.
		if (UserIds.Length == 0)
		{
			Callback(new UserProfile[0]);
			yield break;
		}

		// Joins ids with commas and no spaces, for example ["a","b","c"] becomes "a,b,c".
		StringBuilder UserIdsBuilder = new StringBuilder();
		for (int i = 0; i < UserIds.Length; i++)
		{
			if (i > 0)
			{
				UserIdsBuilder.Append(",");
			}
			UserIdsBuilder.Append(UserIds[i]);
		}

		WWWForm Form = new WWWForm();
		Form.AddField(REQUEST_KEY_ACTION, REQUEST_VALUE_GET_USERPROFILE);
		Form.AddField(REQUEST_KEY_ID, UserId);
		Form.AddField(REQUEST_KEY_USER_IDS, UserIdsBuilder.ToString());

		PendingRequest Pending = new PendingRequest(Form);
		yield return StartCoroutine(SendRequest(Form, Pending, false));
		JSON_DATA Response;
		if (TryReadResponse(Pending, REQUEST_VALUE_GET_USERPROFILE, true, out Response))
		{
			// One UserProfile per returned row; the result can hold fewer entries than were
			// requested, in the server's order.
			UserProfile[] profiles = new UserProfile[Response.userProfiles.Length];
			for (int i = 0; i < profiles.Length; i++)
			{
				JSON_USERPROFILE profileData = Response.userProfiles[i];

				// A missing or non-numeric state or lbicon reads as 0 (None).
				int.TryParse(profileData.state, out int state);
				int.TryParse(profileData.lbicon, out int lbicon);
				profiles[i] = new UserProfile(profileData.id, profileData.name, profileData.imageURI,
					(AvatarKind)state,
					(UserLeaderboardIcon)lbicon);

				if (!string.IsNullOrEmpty(profileData.meta))
				{
					// Meta text like "k1=v1;k2=v2" yields two pairs. A segment without exactly one
					// '=', such as "a=b=c" or an empty piece from a trailing ';', is skipped with
					// a warning.
					string[] metaDatas = profileData.meta.Split(';');
					foreach (string metaPair in metaDatas)
					{
						string[] onePair = metaPair.Split('=');
						if (onePair.Length == 2)
						{
							// Each accepted pair is passed to SetCustomData in the order it
							// appears in the meta text.
							profiles[i].SetCustomData(onePair[0], onePair[1]);
						}
						else
						{
							GameLog.LogWarning("Error reading meta data for user: " + profileData.meta);
						}
					}
				}
			}
			Callback(profiles);
		}
		else
		{
			Callback(null);
		}
	}

	/// <summary>
	/// Sends name and all custom data in one request; the meta field is written in the same layout
	/// that _Instance_GetUserProfiles reads.
	/// </summary>
	private IEnumerator _Instance_UpdateUserProfile(FetchedProfile Profile, Action<bool> Callback)
	{
		WWWForm Form = new WWWForm();
		Form.AddField(REQUEST_KEY_ACTION, REQUEST_VALUE_UPDATE_PROFILE);
		Form.AddField(REQUEST_KEY_ID, Profile.UserId);
		Form.AddField(REQUEST_KEY_USER_NAME, Profile.UserName);

		Dictionary<string, string>.Enumerator MetaEnumerator = Profile.GetCustomEnumerator();
		StringBuilder MetaBuilder = new StringBuilder();
		// First suppresses the leading separator, so entries a=1 and b=2 produce "a=1;b=2", and an
		// empty dictionary sends an empty string.
		bool First = true;
		while (MetaEnumerator.MoveNext())
		{
			if (!First)
			{
				MetaBuilder.Append(';');
			}
			else
			{
				First = false;
			}
			// Keys or values containing ';' or '=' are written unchanged and will split
			// differently when read back.
			MetaBuilder.Append(MetaEnumerator.Current.Key).Append("=").Append(MetaEnumerator.Current.Value);
		}
		Form.AddField(REQUEST_KEY_USER_META, MetaBuilder.ToString());

		PendingRequest Pending = new PendingRequest(Form);
		yield return StartCoroutine(SendRequest(Form, Pending, false));
		JSON_DATA Response;
		// isdataRequired is false, so a valid reply echoing updateProfile succeeds even when it
		// carries no data.
		bool Success = TryReadResponse(Pending, REQUEST_VALUE_UPDATE_PROFILE, false, out Response);
		Callback(Success);
	}

	private IEnumerator _Instance_UpdateUserState(string UserId, AvatarKind Status, Action<bool> Callback)
	{
		WWWForm Form = new WWWForm();
		Form.AddField(REQUEST_KEY_ACTION, REQUEST_VALUE_UPDATE_STATE);
		Form.AddField(REQUEST_KEY_ID, UserId);
		// Status travels as its integer value, the same numeric form that state is read back from
		// in profile replies.
		Form.AddField(REQUEST_KEY_USER_STATUS, (int)Status);

		PendingRequest Pending = new PendingRequest(Form);
		yield return StartCoroutine(SendRequest(Form, Pending, false));
		JSON_DATA Response;
		// Success rests only on a valid, matching reply; no data is checked.
		bool Success = TryReadResponse(Pending, REQUEST_VALUE_UPDATE_STATE, false, out Response);
		Callback(Success);
	}

	/// <summary>
	/// Keeps only the part before the first ';' of Set-Cookie, so "sid=abc; Path=/" stores
	/// "sid=abc"; a header with no ';' is stored whole.
	/// </summary>
	private void OnRequestCompleted(UnityWebRequest webRequest)
    {
        string input = webRequest.GetResponseHeader("Set-Cookie");
        if (!string.IsNullOrEmpty(input))
        {
            int end = input.IndexOf(';');
            cookie = end >= 0 ? input.Substring(0, end) : input;
        }
    }

    /// <summary>
    /// A filter passes only if it has a ByTime bit and a ByUser bit set, and its ByUser part is not
    /// equal to Overall; otherwise an error is logged and callers answer without sending a request.
    /// </summary>
    private bool IsSupportedFilter(LeaderboardScope filter)
    {
        if ((filter & LeaderboardScope.ByTime) == 0 || 
			(filter & LeaderboardScope.ByUser) == 0 || 
			(filter & LeaderboardScope.ByUser) == LeaderboardScope.Overall)
        {
            GameLog.LogError(LogCategory.Social, "ScoreFilter {0} not supported in PeldeNor API.", filter);
            return false;
        }
        return true;
    }

	#endregion

	/// <summary>
	/// Default game id used by every request until SetGameId replaces it.
	/// </summary>
	private static string gameIDStatic = "lmd_alpha";

	#region Nested Types

	/// <summary>
	/// Carries a form through SendRequest. Done and ResponseText are read by TryReadResponse after
	/// the send coroutine has finished.
	/// </summary>
	private class PendingRequest
	{
		#region Instance Variables

		/// <summary>
		/// Form passed in at construction; the same form is also passed to SendRequest separately.
		/// </summary>
		public WWWForm Form;
		/// <summary>
		/// Defaults to false; while false, TryReadResponse rejects the request without reading
		/// ResponseText.
		/// </summary>
		public bool Done;
		/// <summary>
		/// Raw JSON text passed to ParseJson once Done is true.
		/// </summary>
		public string ResponseText;
		#endregion

		/// <summary>
		/// Only stores the form; Done and ResponseText keep their defaults until the send finishes.
		/// </summary>
		public PendingRequest(WWWForm form)
		{
			Form = form;
		}
	}

	#endregion
}
