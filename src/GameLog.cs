/*
 * Funnels every logging overload into one Write path, which lazily initializes the level
 * threshold, drops messages above it and sends the rest to the Unity console at the matching
 * severity. The same message is then rebuilt as a rich-text line, colored by category and marked
 * by level, in one shared StringBuilder and passed to DebugLogOverlay.Log. Exceptions enter this
 * path with only their Message text. Overloads without a category use LogCategory.General and no
 * context object.
 */
using System.Collections.Generic;
using UnityEngine;

public static class GameLog
{
	#region Consts

	private const bool DefaultEnabled = true;
	private const string VerbosityPrefKey = "ed_console_verb_lvl";

	#endregion

	#region Readonlys

	/// <summary>
	/// Threshold read by Write: a message passes only when its level is not ordered after this
	/// value in LogLevel.
	/// </summary>
	public static LogLevel MinLevel
	{
		get
		{
			return minLevel;
		}
	}

	#endregion

	#region Vars

	private static bool initialized = false;

	/// <summary>
	/// Set to LogLevel.Warning by Initialize and not changed anywhere else here.
	/// </summary>
	private static LogLevel minLevel;
	/// <summary>
	/// Reused for every overlay line, so BuildOverlayText clears it first and Write reads it right
	/// after; its text is only valid until the next log call.
	/// </summary>
	private static System.Text.StringBuilder builder = new System.Text.StringBuilder();

	private static System.Reflection.MethodBase logPlayerBuildError;
	private static int projectPathLength = -1;

	#endregion

	/// <summary>
	/// Runs once, from the first Write, because initialized is checked there before any filtering.
	/// </summary>
	private static void Initialize()
	{
		minLevel = LogLevel.Warning;
		logPlayerBuildError = typeof(Debug).GetMethod("LogPlayerBuildError", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);

		initialized = true;
	}


	/// <summary>
	/// message must not be null, since ToString is called on it before Write sees it.
	/// </summary>
	public static void Log(object message, params object[] args)
	{
		Write(message.ToString(), LogLevel.Info, LogCategory.General, null, args);
	}

	public static void LogVerbose(object message, params object[] args)
	{
		Write(message.ToString(), LogLevel.Verbose, LogCategory.General, null, args);
	}

	public static void LogWarning(object message, params object[] args)
	{
		Write(message.ToString(), LogLevel.Warning, LogCategory.General, null, args);
	}

	public static void LogError(object message, params object[] args)
	{
		Write(message.ToString(), LogLevel.Error, LogCategory.General, null, args);
	}

	/// <summary>
	/// Only exception.Message reaches the console and the overlay; the stack trace is not written.
	/// </summary>
	public static void LogException(System.Exception exception, params object[] args)
	{
		Write(exception, LogLevel.Exception, LogCategory.General, null, args);
	}

	public static void Log(LogCategory category, object message, params object[] args)
	{
		Write(message.ToString(), LogLevel.Info, category, null, args);
	}

	public static void LogVerbose(LogCategory category, object message, params object[] args)
	{
		Write(message.ToString(), LogLevel.Verbose, category, null, args);
	}

	public static void LogWarning(LogCategory category, object message, params object[] args)
	{
		Write(message.ToString(), LogLevel.Warning, category, null, args);
	}

	public static void LogError(LogCategory category, object message, params object[] args)
	{
		Write(message.ToString(), LogLevel.Error, category, null, args);
	}

	public static void LogException(LogCategory category, System.Exception exception, params object[] args)
	{
		Write(exception, LogLevel.Exception, category, null, args);
	}

	public static void Log(Object context, LogCategory category, object message, params object[] args)
	{
		Write(message.ToString(), LogLevel.Info, category, context, args);
	}

	public static void LogVerbose(Object context, LogCategory category, object message, params object[] args)
	{
		Write(message.ToString(), LogLevel.Verbose, category, context, args);
	}

	public static void LogWarning(Object context, LogCategory category, object message, params object[] args)
	{
		Write(message.ToString(), LogLevel.Warning, category, context, args);
	}

	public static void LogError(Object context, LogCategory category, object message, params object[] args)
	{
		Write(message.ToString(), LogLevel.Error, category, context, args);
	}

	public static void LogException(Object context, LogCategory category, System.Exception exception, params object[] args)
	{
		Write(exception, LogLevel.Exception, category, context, args);
	}

	private static void Write(System.Exception exception, LogLevel level, LogCategory category, Object context, params object[] args)
	{
		Write(exception.Message, level, category, context, args);
	}

	private static void Write(string message, LogLevel level, LogCategory category, Object context, params object[] args)
	{
		if (!initialized)
		{
			Initialize();
		}

		// With MinLevel at Warning, any level whose enum value exceeds Warning returns here,
		// before reaching the console or the overlay.
		if (level > MinLevel)
		{
			return;
		}

		// Without arguments the message is plain text, so its braces are doubled before formatting.
		if (args.Length == 0)
		{
			message = message.Replace("{", "{{").Replace("}", "}}");
		}

		// Verbose shares Info's plain log and Exception shares the error log, so only three
		// console severities are used.
		switch (level)
		{
			case LogLevel.Verbose:
			case LogLevel.Info:
				{
					// With arguments the message is a format string, so literal braces in it must be
					// doubled or formatting throws.
					Debug.LogFormat(context, message, args);
					break;
				}
			case LogLevel.Warning:
				{
					Debug.LogWarningFormat(context, message, args);
					break;
				}
			case LogLevel.Exception:
			case LogLevel.Error:
				{
					Debug.LogErrorFormat(context, message, args);
					break;
				}
		}

		// The overlay gets the already escaped message and formats it again with the same args, so
		// with no args a literal {x} still comes out as {x} in both outputs.
		BuildOverlayText(message, level, category, args);
		DebugLogOverlay.Log(builder.ToString(), level);
	}

	/// <summary>
	/// Example: a Network warning "Lost {0}" with arg 3 yields
	/// &lt;color=#3475e1&gt;[Network?]&lt;/color&gt;, then a newline, then Lost 3.
	/// </summary>
	private static void BuildOverlayText(string message, LogLevel level, LogCategory category, object[] args)
	{
		builder.Length = 0;

		// append color...
		switch (category)
		{
			// Categories without their own case get white; Save and Loading share one green.
			default:
				{
					builder.Append("<color=#fff>");
					break;
				}
			case LogCategory.Audio:
				{
					builder.Append("<color=#e69b4a>");
					break;
				}
			case LogCategory.Input:
				{
					builder.Append("<color=#e1cc55>");
					break;
				}
			case LogCategory.Network:
				{
					builder.Append("<color=#3475e1>");
					break;
				}
			case LogCategory.UI:
				{
					builder.Append("<color=#32bac6>");
					break;
				}
			case LogCategory.Physics:
				{
					builder.Append("<color=#56e160>");
					break;
				}
			case LogCategory.Gameplay:
				{
					builder.Append("<color=#c52e5f>");
					break;
				}
			case LogCategory.Analytics:
				{
					builder.Append("<color=#a965e3>");
					break;
				}
			case LogCategory.Save:
				{
					builder.Append("<color=#b1e155>");
					break;
				}
			case LogCategory.Loading:
				{
					builder.Append("<color=#b1e155>");
					break;
				}
			case LogCategory.Rendering:
				{
					builder.Append("<color=#1131FF>");
					break;
				}
			case LogCategory.General:
				{
					builder.Append("<color=#999>");
					break;
				}
		}

		// append type
		builder.Append("[").Append(category.ToString());

		// append log type
		switch (level)
		{
			// Errors and exceptions are flagged with !, warnings with ?, and other levels get no
			// marker.
			case LogLevel.Exception:
			case LogLevel.Error:
				{
					builder.Append("!");
					break;
				}
			case LogLevel.Warning:
				{
					builder.Append("?");
					break;
				}
		}

		builder.Append("]</color>\n");
		builder.Append(string.Format(message, args));
	}

	/// <summary>
	/// Strips the folder above Assets from an absolute path: a dataPath of /proj/Assets has length
	/// 12, and 12 minus 6 gives 6, so /proj/Assets/a.cs becomes Assets/a.cs.
	/// </summary>
	private static string ToProjectPath(string path)
	{
		if (projectPathLength < 0)
		{
			// Computed once and cached; -1 marks it as not yet known.
			projectPathLength = Application.dataPath.Length - "Assets".Length;
		}

		// Null paths, and paths no longer than the cut, return an empty string instead of
		// throwing.
		return path != null && path.Length > projectPathLength ? path.Remove(0, projectPathLength) : string.Empty;
	}
}
