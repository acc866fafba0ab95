// Stand-in for the Unity engine's services: Time, Input, Debug, PlayerPrefs, Application, Screen,
// SystemInfo. Time and Input read the host loop's state (UnityEngine.StandIn.Player).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; internal set; }
		/// <summary>
		/// Gives the loop's game time, unlike Unity, which gives real time since startup.
		/// </summary>
		public static float realtimeSinceStartup => time;
	}

	public static class Input
	{
		public static bool GetKey(KeyCode key) => Player.s_keys.Contains(key);
		public static bool GetKeyDown(KeyCode key) => Player.s_keysDown.Contains(key);
		public static bool GetMouseButtonDown(int button) => Player.s_keysDown.Contains(KeyCode.Mouse0 + button);
		public static Vector3 mousePosition => Player.MousePosition;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
		public static void LogFormat(Object context, string format, params object[] args) => Log(string.Format(format, args));
		public static void LogWarningFormat(Object context, string format, params object[] args) => Console.WriteLine("Warning: " + string.Format(format, args));
		public static void LogErrorFormat(Object context, string format, params object[] args) => LogError(string.Format(format, args));
		/// <summary>
		/// These draw nothing here, unlike Unity, which draws in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f) { }
	}

	/// <summary>Keeps values for the run.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();
		public static void SetInt(string key, int value) => s_values[key] = value;
		public static void SetString(string key, string value) => s_values[key] = value;
		public static int GetInt(string key, int defaultValue = 0) => s_values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static string GetString(string key, string defaultValue = "") => s_values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static bool HasKey(string key) => s_values.ContainsKey(key);
		public static void DeleteKey(string key) => s_values.Remove(key);
		public static void DeleteAll() => s_values.Clear();
		/// <summary>
		/// Writes nothing, so values last only for the run, unlike Unity, which stores them on
		/// disk.
		/// </summary>
		public static void Save() { }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }

	public static class Application
	{
		/// <summary>The folder in the setting UNITY_PERSISTENT_DATA_PATH, else a temp folder.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "standin-persistent");
				Directory.CreateDirectory(path);
				return path;
			}
		}
		public static string dataPath => Path.Combine(AppContext.BaseDirectory, "Assets");
		/// <summary>
		/// Always true here, while in Unity it is false in the editor outside Play mode.
		/// </summary>
		public static bool isPlaying => true;
		public static RuntimePlatform platform => OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
		public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
	}
}
