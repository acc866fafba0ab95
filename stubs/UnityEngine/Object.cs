// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform,
// RectTransform, Behaviour, MonoBehaviour and ScriptableObject. The host loop that drives them is
// UnityEngine.StandIn.Player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.StandIn;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

	public enum Space { World, Self }

	public class Object
	{
		static int s_nextId;
		readonly int m_id = ++s_nextId;
		internal bool m_destroyed;
		string m_name = "";

		public virtual string name { get => m_name; set => m_name = value; }
		public HideFlags hideFlags { get; set; }
		public int GetInstanceID() => m_id;

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_destroyed;
		public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
		public override int GetHashCode() => m_id;
		public override string ToString() => name + " (" + GetType().FullName + ")";

		/// <summary>Acts at the end of the frame.</summary>
		public static void Destroy(Object obj) { if (!IsNull(obj)) Player.QueueDestroy(obj); }
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) obj.DestroyNow(); }
		internal virtual void DestroyNow() { m_destroyed = true; }

		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);

		static Object Clone(Object original, Transform parent)
		{
			if (original is Component c)
			{
				GameObject go = CloneObject(c.gameObject, parent);
				return go.m_components[c.gameObject.m_components.IndexOf(c)];
			}
			if (original is GameObject g) { return CloneObject(g, parent); }
			// For an object that is neither a GameObject nor a Component, the copy is a shallow
			// member copy that keeps its name unchanged, whereas Unity appends "(Clone)" to the
			// name of every instantiated object.
			Object o = (Object)original.MemberwiseClone();
			typeof(Object).GetField("m_id", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, ++s_nextId);
			return o;
		}

		static GameObject CloneObject(GameObject original, Transform parent)
		{
			var map = new Dictionary<object, object>();
			GameObject copy = CopyHierarchy(original, map);
			foreach (var pair in map)
			{
				if (pair.Key is Component src && !(src is Transform)) { CopyFields(src, (Component)pair.Value, map); }
			}
			copy.name = original.name + "(Clone)";
			copy.transform.SetParent(parent, false);
			copy.ActivateTree(true);
			return copy;
		}

		static GameObject CopyHierarchy(GameObject original, Dictionary<object, object> map)
		{
			var copy = new GameObject(original.name, false) { layer = original.layer, tag = original.tag, m_activeSelf = original.m_activeSelf || original.m_asset };
			map[original] = copy;
			Transform t = original.transform;
			copy.AddComponentInternal(t.GetType(), false);
			copy.transform.localPosition = t.localPosition; copy.transform.localRotation = t.localRotation; copy.transform.localScale = t.localScale;
			map[t] = copy.transform;
			foreach (Component c in original.m_components)
			{
				if (c is Transform) continue;
				map[c] = copy.AddComponentInternal(c.GetType(), false);
			}
			foreach (Transform child in t.m_children)
			{
				GameObject childCopy = CopyHierarchy(child.gameObject, map);
				childCopy.transform.SetParent(copy.transform, false);
			}
			return copy;
		}

		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			for (Type type = src.GetType(); type != null && type != typeof(Component); type = type.BaseType)
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Every instance field of a user class is copied, public or private,
					// serializable or not; of this assembly's fields, only those declared on
					// Behaviour are copied. Unity copies only serialized fields and leaves the
					// others at their initial values.
					if (f.DeclaringType.Assembly == typeof(Object).Assembly && f.DeclaringType != typeof(Behaviour)) continue;
					object value = f.GetValue(src);
					if (value != null && map.TryGetValue(value, out object mapped)) value = mapped;
					f.SetValue(dst, value);
				}
			}
		}

		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		public static Object[] FindObjectsOfType(Type type)
		{
			return Player.s_objects.Where(o => !o.m_destroyed && type.IsInstanceOfType(o) &&
				(o is GameObject g ? g.activeInHierarchy : o is Component c ? c.gameObject.activeInHierarchy : true)).ToArray();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		/// <summary>A loaded resource: kept inactive, and its copies start active.</summary>
		internal bool m_asset;

		public GameObject(string name) : this(name, true) { AddComponentInternal(typeof(Transform), false); }
		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components) { AddComponent(t); }
		}
		internal GameObject(string name, bool register) { this.name = name; Player.Register(this); }

		public Transform transform => (Transform)m_components[0];
		public GameObject gameObject => this;
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted here, unlike Unity, which throws when the tag is not defined in
		/// the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool CompareTag(string t) => tag == t;
		public bool activeSelf => m_activeSelf;
		public bool activeInHierarchy => m_activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			bool was = activeInHierarchy;
			m_activeSelf = value;
			if (was != activeInHierarchy) ActivateTree(value);
		}

		internal void ActivateTree(bool active)
		{
			if (active && !activeInHierarchy) return;
			foreach (Component c in m_components.ToArray())
			{
				if (c is MonoBehaviour mb)
				{
					if (active) { mb.Activate(); }
					else { mb.StopAllCoroutines(); if (mb.enabled) Player.Send(mb, "OnDisable"); }
				}
			}
			foreach (Transform child in transform.m_children.ToArray())
			{
				if (child.gameObject.m_activeSelf) child.gameObject.ActivateTree(active);
			}
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type) => AddComponentInternal(type, true);

		internal Component AddComponentInternal(Type type, bool wake)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			if (c is Transform && m_components.Count > 0 && m_components[0] is Transform old)
			{
				c.m_gameObject = this;
				((Transform)c).CopyFrom(old);
				m_components[0] = c;
				return c;
			}
			c.m_gameObject = this;
			c.name = name;
			m_components.Add(c);
			Player.Register(c);
			if (wake && c is MonoBehaviour mb && activeInHierarchy) mb.Activate();
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type) => m_components.FirstOrDefault(c => !c.m_destroyed && type.IsInstanceOfType(c));
		public T[] GetComponents<T>() => m_components.Where(c => !c.m_destroyed && c is T).Cast<T>().ToArray();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>()
		{
			var result = new List<T>();
			Collect(this, result);
			return result.ToArray();
		}
		static void Collect<T>(GameObject go, List<T> result)
		{
			if (!go.activeInHierarchy) return;
			result.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform.m_children) Collect(child.gameObject, result);
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				if (!t.gameObject.activeInHierarchy) continue;
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		/// <summary>
		/// Only an exact name is matched, unlike Unity, which also accepts a path with slashes.
		/// </summary>
		public static GameObject Find(string name) => Player.s_objects.OfType<GameObject>().FirstOrDefault(g => !g.m_destroyed && g.activeInHierarchy && g.name == name);

		/// <summary>
		/// Destroying sends OnDisable to enabled behaviours but never OnDestroy, unlike Unity,
		/// which also sends OnDestroy.
		/// </summary>
		internal override void DestroyNow()
		{
			if (m_destroyed) return;
			foreach (Transform child in transform.m_children.ToArray()) child.gameObject.DestroyNow();
			if (activeInHierarchy) ActivateTree(false);
			foreach (Component c in m_components) c.m_destroyed = true;
			transform.parent?.m_children.Remove(transform);
			base.DestroyNow();
		}
	}


	public class Component : Object
	{
		internal GameObject m_gameObject;
		public GameObject gameObject => m_gameObject;
		public Transform transform => m_gameObject.transform;
		public string tag { get => m_gameObject.tag; set => m_gameObject.tag = value; }
		public override string name { get => m_gameObject != null ? m_gameObject.name : base.name; set { if (m_gameObject != null) m_gameObject.name = value; else base.name = value; } }
		public bool CompareTag(string t) => m_gameObject.CompareTag(t);
		public T GetComponent<T>() => m_gameObject.GetComponent<T>();
		public Component GetComponent(Type type) => m_gameObject.GetComponent(type);
		public T GetComponentInChildren<T>() => m_gameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => m_gameObject.GetComponentsInChildren<T>();
		public T GetComponentInParent<T>() => m_gameObject.GetComponentInParent<T>();

		internal override void DestroyNow()
		{
			if (m_destroyed) return;
			if (this is Behaviour b && b.enabled && m_gameObject.activeInHierarchy && b is MonoBehaviour mb) { mb.StopAllCoroutines(); Player.Send(mb, "OnDisable"); }
			m_gameObject.m_components.Remove(this);
			base.DestroyNow();
		}
	}

	public class Transform : Component
	{
		Vector3 m_localPosition;
		Quaternion m_localRotation = Quaternion.identity;
		Vector3 m_localScale = Vector3.one;
		Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();

		internal void CopyFrom(Transform t)
		{
			m_localPosition = t.m_localPosition; m_localRotation = t.m_localRotation; m_localScale = t.m_localScale; m_parent = t.m_parent;
			m_children.AddRange(t.m_children);
			if (m_parent != null) m_parent.m_children[m_parent.m_children.IndexOf(t)] = this;
			foreach (Transform c in m_children) c.m_parent = this;
		}

		public Transform parent { get => m_parent; set => SetParent(value, true); }
		public int childCount => m_children.Count;
		public Transform GetChild(int index) => m_children[index];
		/// <summary>
		/// Only direct children with exactly this name are searched, unlike Unity, which also
		/// follows a path with slashes.
		/// </summary>
		public Transform Find(string n) => m_children.FirstOrDefault(c => c.name == n);

		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
			bool wasActive = gameObject.activeInHierarchy;
			m_parent?.m_children.Remove(this);
			m_parent = p;
			p?.m_children.Add(this);
			if (worldPositionStays)
			{
				position = pos; rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				m_localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
			}
			if (wasActive != gameObject.activeInHierarchy) gameObject.ActivateTree(!wasActive);
		}

		public Vector3 localPosition { get => m_localPosition; set => m_localPosition = value; }
		public Quaternion localRotation { get => m_localRotation; set => m_localRotation = Quaternion.Normalize(value); }
		public Vector3 localScale { get => m_localScale; set => m_localScale = value; }

		public Matrix4x4 localToWorldMatrix => m_parent == null ? Matrix4x4.TRS(m_localPosition, m_localRotation, m_localScale) : m_parent.localToWorldMatrix * Matrix4x4.TRS(m_localPosition, m_localRotation, m_localScale);
		public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;

		public Vector3 position
		{
			get => m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition);
			set => m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation;
			set => localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale);

		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
		public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
		public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }

		public Vector3 TransformPoint(Vector3 p) => localToWorldMatrix.MultiplyPoint3x4(p);
		public Vector3 InverseTransformPoint(Vector3 p) => worldToLocalMatrix.MultiplyPoint3x4(p);
		public Vector3 TransformDirection(Vector3 d) => rotation * d;
		public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;

	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition { get; set; }
		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
		/// <summary>
		/// The rect comes from sizeDelta and pivot alone; Unity also takes the anchors into
		/// account, so the two agree only when the anchors meet at one point.
		/// </summary>
		public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;
		public bool enabled
		{
			get => m_enabled;
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (this is MonoBehaviour mb && gameObject.activeInHierarchy)
				{
					if (value) { mb.Activate(); } else { Player.Send(mb, "OnDisable"); }
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken, m_started;
		internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();

		internal void Activate()
		{
			if (!m_awoken) { m_awoken = true; Player.Send(this, "Awake"); }
			if (enabled && !m_destroyed) Player.Send(this, "OnEnable");
		}


		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			var co = new Coroutine(this, routine, null);
			m_coroutines.Add(co);
			co.Resume();
			return co;
		}
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			// When no method has this name, m is null and the call below throws
			// NullReferenceException, whereas Unity logs an error and starts nothing.
			MethodInfo m = Player.FindMethod(GetType(), methodName);
			object result = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			var co = new Coroutine(this, (IEnumerator)result, methodName);
			m_coroutines.Add(co);
			co.Resume();
			return co;
		}
		public void StopCoroutine(string methodName) { foreach (Coroutine c in m_coroutines.Where(c => c.m_method == methodName).ToList()) c.Stop(); }
		public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in m_coroutines.Where(c => c.m_root == routine).ToList()) c.Stop(); }
		public void StopAllCoroutines() { foreach (Coroutine c in m_coroutines.ToList()) c.Stop(); }


	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			Player.Register(so);
			Player.Send(so, "Awake");
			Player.Send(so, "OnEnable");
			return so;
		}
	}
}
