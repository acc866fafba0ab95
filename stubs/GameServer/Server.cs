// Stand-in for the game's two web services, kept in memory and answering from what they were sent:
// POST /feedback is the feedback service that ServerConnector talks to, POST /social the
// leaderboard and profile API that SocialApiClient talks to.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace GameServer
{
	public class Server
	{
		/// <summary>A feedback report as it arrived: its fields and the size of its screenshot, if any.</summary>
		public class Report
		{
			public Dictionary<string, string> Fields;
			public int ScreenshotBytes;
		}

		class Profile
		{
			public string Key, Name = "", State = "0", ImageUri = "", Meta = "", LbIcon = "0";
		}

		class Score
		{
			public string UserId;
			public long Value;
			public string Vehicle;
			public DateTime Date;
		}

		readonly object m_lock = new object();
		readonly Dictionary<string, string> m_feedbackUsers = new Dictionary<string, string>();
		readonly Dictionary<string, Profile> m_profiles = new Dictionary<string, Profile>();
		readonly Dictionary<string, string> m_sessions = new Dictionary<string, string>();
		readonly Dictionary<string, Dictionary<string, Score>> m_boards = new Dictionary<string, Dictionary<string, Score>>();
		WebApplication m_app;
		int m_nextId;

		public List<Report> Reports { get; } = new List<Report>();
		/// <summary>The social API actions in the order they arrived.</summary>
		public List<string> Actions { get; } = new List<string>();
		public string Url { get; private set; }

		public static async Task<Server> StartAsync(string url)
		{
			var server = new Server();
			WebApplicationBuilder builder = WebApplication.CreateBuilder();
			builder.Logging.ClearProviders();
			server.m_app = builder.Build();
			server.m_app.Urls.Add(url);
			server.m_app.MapPost("/feedback", async context => await server.Feedback(context, await Form(context)).ExecuteAsync(context));
			server.m_app.MapPost("/social", async context => await server.Social(context, await Form(context)).ExecuteAsync(context));
			await server.m_app.StartAsync();
			server.Url = server.m_app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
			return server;
		}

		public Task StopAsync() => m_app.StopAsync();

		public static async Task Main(string[] args)
		{
			Server server = await StartAsync(args.Length > 0 ? args[0] : "http://127.0.0.1:5080");
			Console.WriteLine("Feedback service: {0}/feedback", server.Url);
			Console.WriteLine("Leaderboard API:  {0}/social", server.Url);
			await server.m_app.WaitForShutdownAsync();
		}

		string NewId() => (++m_nextId).ToString();
		static string NewKey() => Guid.NewGuid().ToString("N");

		string StartSession(HttpContext context, string userId)
		{
			string session = NewKey();
			m_sessions[session] = userId;
			context.Response.Headers.Append("Set-Cookie", "session=" + session + "; Path=/");
			return session;
		}

		string SessionUser(HttpContext context)
		{
			string session = context.Request.Cookies["session"];
			return session != null && m_sessions.TryGetValue(session, out string user) ? user : null;
		}

		static async Task<IFormCollection> Form(HttpContext context)
			=> context.Request.HasFormContentType ? await context.Request.ReadFormAsync() : FormCollection.Empty;

		IResult Feedback(HttpContext context, IFormCollection form)
		{
			lock (m_lock)
			{
				string request = form["request"];
				if (string.IsNullOrEmpty(request)) return Answer("serviceAvailable", "");
				if (request == "auth")
				{
					string id = form["userID"];
					if (string.IsNullOrEmpty(id))
					{
						id = NewId();
						m_feedbackUsers[id] = NewKey();
						StartSession(context, id);
						return Answer("newUser", id + "&" + m_feedbackUsers[id]);
					}
					bool known = m_feedbackUsers.TryGetValue(id, out string key) && key == form["key"];
					if (known) StartSession(context, id);
					return Answer(known ? "success" : "failed", "");
				}
				if (request == "report")
				{
					string user = SessionUser(context);
					if (user == null || user != form["userID"]) return Answer("failed", "", 1);
					IFormFile file = form.Files["upfile"];
					Reports.Add(new Report { Fields = form.ToDictionary(f => f.Key, f => f.Value.ToString()), ScreenshotBytes = file == null ? 0 : (int)file.Length });
					return Answer("success", "");
				}
				return Answer("failed", "", 1);
			}
		}

		static IResult Answer(string response, string data, int error = 0) => Results.Json(new { response, data, error });

		IResult Social(HttpContext context, IFormCollection form)
		{
			lock (m_lock)
			{
				string action = form["action"];
				Actions.Add(action);
				string id = form["id"];
				switch (action)
				{
					case "requestNewID":
					{
						string newId = NewId();
						m_profiles[newId] = new Profile { Key = NewKey() };
						StartSession(context, newId);
						return Valid(action, newId + "&" + m_profiles[newId].Key);
					}
					case "authenticate":
					{
						bool ok = id != null && m_profiles.TryGetValue(id, out Profile p) && p.Key == form["key"];
						if (ok) StartSession(context, id);
						return Valid(action, ok ? "true" : "false");
					}
					case "getLeaderboard":
					{
						List<(long rank, Score score)> rows = Filtered(form["lb_id"], int.Parse(form["filter"]), SessionUser(context));
						var page = rows.Skip(int.Parse(form["rangeStart"])).Take(int.Parse(form["rangeCount"]));
						return Valid(action, "", page.Select(r => new { rank = r.rank.ToString(), value = r.score.Value.ToString(), date = r.score.Date.ToString("yyyy-MM-dd HH:mm:ss"), userID = r.score.UserId, vehicleID = r.score.Vehicle }).ToArray());
					}
					case "getLeaderboardCount":
						return Valid(action, Filtered(form["lb_id"], int.Parse(form["filter"]), SessionUser(context)).Count.ToString());
					case "getLeaderboardRank":
					{
						Dictionary<string, Score> board = Board(form["lb_id"]);
						string user = SessionUser(context);
						long? value = form.ContainsKey("score") ? long.Parse(form["score"]) : user != null && board.TryGetValue(user, out Score own) ? own.Value : (long?)null;
						return Valid(action, value.HasValue ? (1 + board.Values.Count(s => s.Value > value.Value)).ToString() : "0");
					}
					case "setLeaderboard":
					{
						Dictionary<string, Score> board = Board(form["lb_id"]);
						long value = long.Parse(form["score"]);
						if (!board.TryGetValue(id, out Score old) || old.Value < value)
						{
							board[id] = new Score { UserId = id, Value = value, Vehicle = form["vehicle"], Date = DateTime.Now };
						}
						return Valid(action, "0");
					}
					case "getUserProfile":
					{
						var profiles = form["userIDs"].ToString().Split(',').Where(m_profiles.ContainsKey)
							.Select(u => { Profile p = m_profiles[u]; return new { id = u, name = p.Name, state = p.State, imageURI = p.ImageUri, meta = p.Meta, lbicon = p.LbIcon }; });
						return Valid(action, "", null, profiles.ToArray());
					}
					case "updateProfile":
						if (id == null || !m_profiles.ContainsKey(id)) break;
						m_profiles[id].Name = form["userName"];
						m_profiles[id].Meta = form["userMeta"];
						return Valid(action, "");
					case "updateState":
						if (id == null || !m_profiles.ContainsKey(id)) break;
						m_profiles[id].State = form["userStatus"];
						return Valid(action, "");
				}
				return Results.Json(new { request = "invalid", response = action });
			}
		}

		static IResult Valid(string action, string data, object scoreData = null, object userProfiles = null)
			=> Results.Json(new { request = "valid", response = action, data, scoreData, userProfiles });

		Dictionary<string, Score> Board(string name)
		{
			if (!m_boards.TryGetValue(name, out Dictionary<string, Score> board)) m_boards[name] = board = new Dictionary<string, Score>();
			return board;
		}

		/// <summary>
		/// The board's scores, best first and ranked among all of them, that match the filter's user
		/// bits (1 self, 2 friends, 4 others) and time bits (8 today, 16 this week, 32 this month).
		/// </summary>
		List<(long rank, Score score)> Filtered(string name, int filter, string user)
		{
			DateTime today = DateTime.Now.Date;
			return Board(name).Values.OrderByDescending(s => s.Value).Select((s, i) => ((long)i + 1, s))
				.Where(r => (r.Item2.UserId == user ? (filter & 1) != 0 : (filter & 4) != 0)
					&& ((filter & 8) != 0 && r.Item2.Date.Date == today || (filter & 16) != 0 && (today - r.Item2.Date).TotalDays < 7 || (filter & 32) != 0 && r.Item2.Date.Month == today.Month && r.Item2.Date.Year == today.Year))
				.ToList();
		}
	}
}
