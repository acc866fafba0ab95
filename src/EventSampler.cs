using UnityEngine;

// Do not send too many events, sampled bg sampling rate.
public class EventSampler {
	private const float SafeOffsetRatio = 1.25f;
	private const float InitialSampleRatio = 0.25f;
	private const float PercentToProbability = 0.01f;

	// Max number of samples per a period.
	public EventSampler(int maxSamples) {
		// The budget is raised by 25 percent. For example, 110 becomes 137.5.
		_safeMax = maxSamples * SafeOffsetRatio;
		_inverseSafeMax = 1f / _safeMax;
		// Starts the count at a quarter of maxSamples, so the first sends are already slightly
		// thinned.
		_sampleCount = Mathf.RoundToInt (maxSamples * InitialSampleRatio);
	}

	// Input sampling rate returns whether sample it or not
	public bool ShouldSendAt(AnalyticsEventData rate, Vector3 position) {
		// The rate enum value is read as a percent. For example, 50 gives a chance of 0.5.
		float value = (int)rate * PercentToProbability;
		float rand = CalcRound(Random.Range(0, 0.99999f));
		bool ret = value > rand;
		if (ret) {
			// Count valid sample only
			_sampleCount++;
		}

		return ret;
	}

	// Input sampling rate returns whether sample it or not
	public bool ShouldSend(AnalyticsEventData rate) {
		float value = (int)rate * PercentToProbability;
		float rand = CalcRound(Random.Range(0, 0.99999f));
		bool ret = value > rand;
		if (ret) {
			// Count valid sample only
			_sampleCount++;
		}

		return ret;
	}

	private float CalcRound(float eval) {
		// The random draw is raised to the power (safeMax minus count) divided by safeMax. As the
		// count rises, the power falls toward 0 and the result rises toward 1, so fewer events
		// pass. Once the count reaches safeMax, the result is 1 and no event passes again.
		float power = Mathf.Min (_safeMax, _safeMax - _sampleCount) * _inverseSafeMax;
		return Mathf.Pow (eval, power);
	}
	private float _safeMax = 1000f;
	private float _inverseSafeMax = 0.001f;
	private int _sampleCount;
}
