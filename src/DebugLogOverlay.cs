/*
 * Keeps the last twenty log messages that pass a verbosity filter and shows them, one per line, in
 * a child Text label that F1 shows or hides. The static Log reaches the most recently awakened
 * instance through s_instance, and drops messages until one exists. The label is rebuilt only
 * while visible, so turning it on calls Refresh to catch up.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;

using Pelnevia.Framework.WorldManagement;

using UnityEngine.UI;

public class DebugLogOverlay : MonoBehaviour
{
	static DebugLogOverlay s_instance;

	[SerializeField] LogLevel m_minimumVerbosity;

	CanvasGroup m_group;

	Text m_label;

	List<string> m_messages;
	StringBuilder m_stringBuilder;

	///===================================================================
	/// Static Method to Output debug Messages
	///===================================================================
	public static void Log(string message, LogLevel level)
	{
		// Strict comparison: a message at exactly the minimum level is dropped, and only higher
		// levels are kept.
		if (s_instance != null && s_instance.m_minimumVerbosity < level)
		{
			s_instance.AddMessage(message);
		}
	}

	public bool IsVisible { get { return m_label.enabled; } }

	private void AddMessage(string message)
	{
		m_messages.Add(message);
		if (m_messages.Count > 20)
		{
			m_messages.RemoveAt(0);
		}
		Refresh();
	}

	void Awake()
	{
		m_messages = new List<string>();

		s_instance = this;
		m_label = GetComponentInChildren<Text>();
		m_group = GetComponentInParent<CanvasGroup>();
		m_stringBuilder = new StringBuilder(512);
	}

	void Start()
	{
		m_label.enabled = false;
		m_group.alpha = 0f;
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.F1))
		{
			m_label.enabled = !m_label.enabled;
			m_group.alpha = m_label.enabled ? 1f : 0f;

			if (m_label.enabled)
			{
				Refresh();
			}
		}
	}

	void Refresh()
	{
		if (m_label.enabled)
		{
			m_stringBuilder.Length = 0;
			for (int i = 0; i < m_messages.Count; i++)
			{
				m_stringBuilder.Append(m_messages[i]).Append("\n");
			}

			m_label.text = m_stringBuilder.ToString();
		}
	}
}
