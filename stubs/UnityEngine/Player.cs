// The host's part of the engine stand-in: the frame loop that a player would run. SceneHost and
// the tests build objects, set input, and call Step to run frames in the engine's order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.StandIn
{
	public static class Player
	{
		internal static readonly List<Object> s_objects = new List<Object>();
		static readonly List<Object> s_destroyQueue = new List<Object>();
		internal static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();
		static readonly List<Event> s_guiEvents = new List<Event>();
		static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
		static float s_fixedTime;

		public static Vector3 MousePosition { get; set; }

		internal static void Register(Object o) => s_objects.Add(o);
		internal static void QueueDestroy(Object o) { if (!s_destroyQueue.Contains(o)) s_destroyQueue.Add(o); }

		/// <summary>Holds a key or mouse button (Mouse0..) down from the next frame on.</summary>
		public static void Press(KeyCode key) { if (s_keys.Add(key)) { s_keysDown.Add(key); } }
		public static void Release(KeyCode key) => s_keys.Remove(key);
		public static void SetScreenSize(int width, int height) { Screen.width = width; Screen.height = height; }
		/// <summary>Queues an IMGUI event for the next frame's OnGUI pass.</summary>
		public static void QueueGuiEvent(Event e) => s_guiEvents.Add(e);

		static IEnumerable<MonoBehaviour> Live() => s_objects.OfType<MonoBehaviour>()
			.Where(b => !b.m_destroyed && b.enabled && b.gameObject.activeInHierarchy).ToList();

		/// <summary>Runs one frame: Start, FixedUpdate, Update, coroutines, LateUpdate, rendering, OnGUI, end of frame, destroys.</summary>
		public static void Step(float deltaTime)
		{
			Time.frameCount++;
			Time.time += deltaTime;
			foreach (MonoBehaviour b in Live()) StartIfNew(b);
			for (s_fixedTime += deltaTime; s_fixedTime >= Time.fixedDeltaTime - 1E-6f; s_fixedTime -= Time.fixedDeltaTime)
			{
				Time.deltaTime = Time.fixedDeltaTime;
				Rigidbody.ClearForces();
				Broadcast("FixedUpdate");
			}
			Time.deltaTime = deltaTime;
			Broadcast("Update");
			ResumeCoroutines(c => c.Ready);
			Broadcast("LateUpdate");
			RenderCameras();
			List<Event> events = s_guiEvents.Count > 0 ? s_guiEvents.ToList() : new List<Event> { new Event { type = EventType.Repaint, mousePosition = MousePosition } };
			s_guiEvents.Clear();
			foreach (Event e in events)
			{
				Event.current = e;
				Broadcast("OnGUI");
			}
			Event.current = null;
			ResumeCoroutines(c => c.WaitsForEndOfFrame);
			foreach (Object o in s_destroyQueue.ToList()) o.DestroyNow();
			s_destroyQueue.Clear();
			s_objects.RemoveAll(o => o.m_destroyed);
			s_keysDown.Clear();
		}

		/// <summary>Steps the given number of frames of equal length.</summary>
		public static void Run(int frames, float deltaTime = 0.02f) { for (int i = 0; i < frames; i++) Step(deltaTime); }

		/// <summary>Per enabled camera: OnWillRenderObject on objects with an enabled renderer, then OnPreRender and OnPostRender on the camera's object.</summary>
		static void RenderCameras()
		{
			foreach (Camera camera in Object.FindObjectsOfType<Camera>().Where(c => c.enabled).OrderBy(c => c.depth))
			{
				Camera.current = camera;
				foreach (Renderer renderer in Object.FindObjectsOfType<Renderer>().Where(r => r.enabled))
				{
					foreach (MonoBehaviour b in renderer.gameObject.GetComponents<MonoBehaviour>()) if (b.enabled) Send(b, "OnWillRenderObject");
				}
				foreach (MonoBehaviour b in camera.gameObject.GetComponents<MonoBehaviour>()) if (b.enabled) Send(b, "OnPreRender");
				foreach (MonoBehaviour b in camera.gameObject.GetComponents<MonoBehaviour>()) if (b.enabled) Send(b, "OnPostRender");
				Camera.current = null;
			}
		}

		static void StartIfNew(MonoBehaviour b)
		{
			if (b.m_started) return;
			b.m_started = true;
			MethodInfo m = FindMethod(b.GetType(), "Start");
			if (m == null) return;
			object result = Invoke(b, m, null);
			if (result is IEnumerator routine) b.StartCoroutine(routine);
		}

		public static void Broadcast(string message)
		{
			foreach (MonoBehaviour b in Live())
			{
				if (b.m_destroyed || !b.enabled || !b.gameObject.activeInHierarchy) continue;
				StartIfNew(b);
				Send(b, message);
			}
		}

		static void ResumeCoroutines(Func<Coroutine, bool> ready)
		{
			foreach (MonoBehaviour b in s_objects.OfType<MonoBehaviour>().ToList())
			{
				foreach (Coroutine c in b.m_coroutines.ToList())
				{
					if (ready(c)) c.Resume();
				}
			}
		}

		/// <summary>Sends a message by name, at any access level, when the object's class has it.</summary>
		public static object Send(object target, string message, object arg = null)
		{
			MethodInfo m = FindMethod(target.GetType(), message);
			if (m == null) return null;
			object result = Invoke(target, m, m.GetParameters().Length == 0 ? null : new[] { arg });
			if (result is IEnumerator routine && target is MonoBehaviour mb) return mb.StartCoroutine(routine);
			return result;
		}

		static object Invoke(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (s_methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
			{
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			}
			return s_methods[(type, name)] = m;
		}

		/// <summary>Sends OnApplicationQuit to every live behaviour.</summary>
		public static void Quit() => Broadcast("OnApplicationQuit");

		/// <summary>Destroys everything and restarts time and input, so runs stay apart. Frame numbers go on counting.</summary>
		public static void Reset()
		{
			foreach (Object o in s_objects.ToList()) { if (o is GameObject g && g.transform.parent == null) g.DestroyNow(); else if (!(o is Component)) o.m_destroyed = true; }
			s_objects.Clear();
			s_destroyQueue.Clear();
			s_keys.Clear(); s_keysDown.Clear(); s_guiEvents.Clear();
			Time.time = 0f; Time.deltaTime = 0f; s_fixedTime = 0f;
			MousePosition = Vector3.zero;
			PlayerPrefs.DeleteAll();
		}
	}
}
