/*
 * Shows frames per second in a TextMeshPro label, averaged over a ring buffer of the last
 * m_sampleCount real-time frame durations. Visibility is stored in PlayerPrefs, hidden by default,
 * and flipped by the DEBUG_FPS_COUNTER event on EventBus, which also reports the state to
 * DebuggingOutput. While hidden, Update does no timing.
 */
using UnityEngine;
using Pelnevia.Framework;
using TMPro;
using System.Text;


public class ShowFPS : MonoBehaviour
{
	[SerializeField]
	private int m_sampleCount = 10;

	[SerializeField]
	private bool m_customInt2String = true;
	private char m_appendNumber = '0';

	float[] m_frameTimes;
	int m_arrayIndex;
	float m_sum;
	float m_lastRealTime;
	TextMeshProUGUI m_text;
	private bool m_enabled = true;

	private void OnEnable()
	{
		EventBus.AddListener(NavigationTarget.DEBUG_FPS_COUNTER, OnToggle);
	}

	private void OnDisable()
	{
		EventBus.RemoveListener(NavigationTarget.DEBUG_FPS_COUNTER, OnToggle);
	}

	private void OnToggle()
	{
		m_enabled = !m_enabled;
		// The time hidden is no frame time, so the counter starts timing again from now.
		m_lastRealTime = Time.realtimeSinceStartup;
		PlayerPrefs.SetInt("showFPS_visible", m_enabled ? 1 : 0);
		LogState();
		UpdateVisibility();
	}

	private void UpdateVisibility()
	{
		m_text.enabled = m_enabled;
	}

	private void LogState()
	{
		DebuggingOutput.AddOutput("ui_fps", "UI [Z]: FPS " + (m_enabled ? "enabled" : "disabled"));
	}

	void Start()
	{
		m_frameTimes = new float[m_sampleCount];
		m_lastRealTime = Time.realtimeSinceStartup;

		m_text = GetComponent<TextMeshProUGUI>();

		m_enabled = PlayerPrefs.GetInt("showFPS_visible", 0) == 1;
		UpdateVisibility();

		LogState();
	}

	void Update()
	{
		if (!m_enabled) { return; }

		// Time.realtimeSinceStartup only
		float newFrameTime = Time.realtimeSinceStartup - m_lastRealTime;
		m_lastRealTime = Time.realtimeSinceStartup;

		// Keeps m_sum equal to the buffer's total: subtract the slot being overwritten, then add
		// its new value.
		m_sum -= m_frameTimes[m_arrayIndex];
		m_frameTimes[m_arrayIndex] = newFrameTime;
		m_sum += m_frameTimes[m_arrayIndex];

		m_arrayIndex++;
		if (m_arrayIndex >= m_sampleCount)
		{
			m_arrayIndex = 0;
		}
		if (m_text != null)
		{
			// Sample count over summed seconds gives the average; for example, ten frames
			// totalling 0.2 s give 50. Unfilled slots count as zero-length frames, so early
			// readings come out higher.
			int averageFPS = Mathf.RoundToInt(m_sampleCount / m_sum);

			StringBuilder builder = StringBuilderPool.Acquire();
			builder.Append("FPS: ");
			builder.Append(DigitFormatter.Format(averageFPS, 2, 3));

			m_text.text = StringBuilderPool.Release();
		}
	}

}
