// Stand-in for the Unity engine's Resources and JsonUtility. A resource is a JSON file under
// Resources/ beside the program; a component resource loads as a new object holding that
// component with the file's field values, kept inactive as an asset is. JsonUtility reads and writes fields with System.Text.Json.
using System;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			if (!File.Exists(file)) return null;
			if (!typeof(Component).IsAssignableFrom(typeof(T))) return (T)JsonUtility.FromJson(File.ReadAllText(file), typeof(T));
			GameObject go = new GameObject(Path.GetFileName(path)) { m_activeSelf = false, m_asset = true };
			Component component = go.AddComponent(typeof(T));
			JsonUtility.FromJsonOverwrite(File.ReadAllText(file), component);
			return (T)(object)component;
		}
	}

	public static class JsonUtility
	{
		static readonly JsonSerializerOptions s_options = new JsonSerializerOptions { IncludeFields = true };
		public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
		public static object FromJson(string json, Type type) => JsonSerializer.Deserialize(json, type, s_options);
		public static void FromJsonOverwrite(string json, object target)
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
			{
				foreach (JsonProperty p in doc.RootElement.EnumerateObject())
				{
					var field = target.GetType().GetField(p.Name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
					if (field != null) field.SetValue(target, p.Value.Deserialize(field.FieldType, s_options));
				}
			}
		}
	}
}
