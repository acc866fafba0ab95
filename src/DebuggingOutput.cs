using System.Collections.Generic;
using System.Text;

using UnityEngine;
using UnityEngine.UI;

// ===========DEBUGGING OUTPUT=========
/// <summary>
/// 
/// =====DEBUGGING OUTPUT HOW TO USE===========
/// 
/// DebuggingOutput.AddOutput and DebuggingOutput.RemoveOutput only do something
/// once a DebuggingOutput has been awakened in the scene. To add
/// additional debugging messages you use the AddOutput and supply a key and value.
/// 
/// Key is used by the DebuggingOutput.RemoveOutput to identify a value and must
/// therefore hold the same value for the messages that are going to be seperated
/// with a unique sight of them. A good practice is to set up a list of constant
/// string values and name them good.
/// 
/// E.g:
/// 
/// class DebuggingKeys
/// {
///     public const string LAP = "lap";
///     public const string RESOLUTION = "res";
///     public const string WATER = "water";
///     public const string TIME = "time";
/// }
/// 
/// Value is the information that is going to get displayed on screen.
/// 
/// E.g: if you want to set give the ability to see which resolution the game
/// is currently running at on the screen you'd do something like this:
/// 
/// DebuggingOutput.AddOutput(DebuggingKeys.RESOLUTION, Screen.width + "x" + Screen.height);
/// 
/// And to remove it you'd do
/// 
/// DebuggingOutput.RemoveOutput(DebuggingKeys.RESOLUTION);
/// 
/// Add output will add a new key with required information unless the key already
/// exists, then it will simply update the value.
/// 
/// F1 toggles the display on and off.
/// 
/// ===========================
/// 
/// </summary>
/// 
public class DebuggingOutput : MonoBehaviour
{
	CanvasGroup m_group;
	Text m_label;

	StringBuilder m_stringBuilder;

	[SerializeField]
	private bool m_hideAtStartup = true;

	private Dictionary<string, string> m_outputMessages;

	bool m_dirty = true;
	static bool s_isAvailable = false;

	static DebuggingOutput Instance { get; set; }

	/// <summary>
	/// This reads Instance directly, so it needs an awoken instance, unlike AddOutput and
	/// RemoveOutput.
	/// </summary>
	public static bool IsActive { get { return Instance.m_label.enabled; } }

	public static void AddOutput(string key, string value)
	{
		if (s_isAvailable)
		{
			Instance.Add(key, value);
		}
	}

	public static void RemoveOutput(string key)
	{
		if (s_isAvailable)
		{
			Instance.Remove(key);
		}
	}

	void Add(string key, string value)
	{
		if (m_outputMessages.ContainsKey(key))
		{
			m_outputMessages[key] = value;
		}
		else m_outputMessages.Add(key, value);
		// Marking dirty makes Update rebuild the text the next time it runs while the label is
		// visible.
		m_dirty = true;
	}

	public void Remove(string key)
	{
		try
		{
			m_outputMessages.Remove(key);
		}
		catch
		{
		}
		// The dirty flag is set even when the key was not present.
		m_dirty = true;
	}

	void Awake()
	{
		m_outputMessages = new Dictionary<string, string>();
		// The most recently woken instance becomes the target of every static call.
		Instance = this;
		// Until some DebuggingOutput has woken, AddOutput and RemoveOutput do nothing.
		s_isAvailable = true;
		m_label = GetComponentInChildren<Text>();
		m_group = GetComponent<CanvasGroup>();
		m_stringBuilder = new StringBuilder(512);
	}

	void Start()
	{
		if (m_hideAtStartup)
		{
			m_label.enabled = false;
			m_group.alpha = 0f;
		}
		else
		{
			m_label.enabled = true;
			m_group.alpha = 1f;
		}
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.F1))
		{
			ToggleOutputDisplay();
		}

		// Text is rebuilt only when it is both visible and changed. Changes made while hidden wait
		// until the display is shown.
		if (m_label.enabled && m_dirty)
		{
			m_stringBuilder.Length = 0;
			m_stringBuilder.Append("Debug Info:\n\n");

			var enumerator = m_outputMessages.GetEnumerator();
			while (enumerator.MoveNext())
			{
				// Only values are printed; keys just identify entries. Lines follow the
				// dictionary's enumeration order.
				m_stringBuilder.Append(enumerator.Current.Value).Append("\n");
			}

			m_label.text = m_stringBuilder.ToString();
			m_dirty = false;
		}
	}

	/// <summary>
	/// Shifts the output display on and off
	/// </summary>
	public void ToggleOutputDisplay()
	{
		m_label.enabled = !m_label.enabled;
		m_group.alpha = m_label.enabled ? 1f : 0f;
	}

}
