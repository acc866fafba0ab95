// Stand-in for the Unity engine's audio: AudioSource plays no sound but keeps its settings and
// reports isPlaying until its clip's length has passed (unless it loops); AudioClip, the mixer
// assets, AnimationCurve and Keyframe. Gizmos draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }
	public enum AudioSourceCurveType { CustomRolloff, SpatialBlend, ReverbZoneMix, Spread }

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
			=> new AudioClip { name = name, length = (float)lengthSamples / frequency };
	}

	public class AudioSource : Behaviour
	{
		float m_endTime = -1f;
		readonly Dictionary<AudioSourceCurveType, AnimationCurve> m_curves = new Dictionary<AudioSourceCurveType, AnimationCurve>();

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public float spatialBlend { get; set; }
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public AudioRolloffMode rolloffMode { get; set; }
		public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
		/// <summary>The clip and volume of the last one-shot, so a run can read back what played.</summary>
		public AudioClip lastOneShot { get; private set; }
		public float lastOneShotVolume { get; private set; }

		public bool isPlaying => m_endTime >= 0f && (m_endTime == float.MaxValue || Time.time < m_endTime);

		public void Play() { m_endTime = clip == null ? -1f : loop ? float.MaxValue : Time.time + clip.length / Mathf.Abs(pitch); }
		public void Stop() { m_endTime = -1f; }
		public void PlayOneShot(AudioClip oneShot, float volumeScale)
		{
			lastOneShot = oneShot;
			lastOneShotVolume = volumeScale;
			if (oneShot != null) m_endTime = Mathf.Max(isPlaying ? m_endTime : 0f, Time.time + oneShot.length / Mathf.Abs(pitch));
		}
		public void SetCustomCurve(AudioSourceCurveType type, AnimationCurve curve) => m_curves[type] = curve;
	}

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	public class AnimationCurve
	{
		public Keyframe[] keys { get; set; }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		/// <summary>Cubic Hermite between the keys around time, clamped at both ends.</summary>
		public float Evaluate(float time)
		{
			if (keys.Length == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 0; i < keys.Length - 1; i++)
			{
				Keyframe a = keys[i], b = keys[i + 1];
				if (time > b.time) continue;
				float dt = b.time - a.time, t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
				return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * dt * a.outTangent + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * dt * b.inTangent;
			}
			return keys[keys.Length - 1].value;
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object { }

	public class AudioMixerSnapshot : Object { }

	/// <summary>A mixer asset with its snapshots, named as the asset names them.</summary>
	public class AudioMixer : Object
	{
		readonly List<AudioMixerSnapshot> m_snapshots = new List<AudioMixerSnapshot>();
		public AudioMixer(string name, params string[] snapshotNames)
		{
			this.name = name;
			foreach (string s in snapshotNames) m_snapshots.Add(new AudioMixerSnapshot { name = s });
		}
		public AudioMixerSnapshot FindSnapshot(string name) => m_snapshots.Find(s => s.name == name);
	}
}
