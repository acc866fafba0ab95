using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Scripting;
using System.Collections.Generic;

/// <summary>
/// Component that crossfades between two looping sources on each Play.
/// </summary>
public class CrossfadeAudioSource : MonoBehaviour
{
	#region Attributes
	// Global Options:
	[SerializeField]
	private AudioMixerGroup m_mixerGroup;
	[SerializeField]
	private bool m_is3DSound;
	[SerializeField]
	private bool m_autoPlay;

	AudioSource m_first;
	AudioSource m_second;

	[SerializeField]
	private float m_volume = 1f;

	[SerializeField]
	private float m_crossfadeTime = 1f;

	// Set for inspector at start, but may not be changed after Start is invoked!
	[SerializeField]
	float m_range = 500f;

	public bool IsPlaying { get; private set; }

	#endregion

	#region MonoBehaviour methods
	private void OnEnable()
	{
		// The child sources are created on the first enable and kept when enabled again.
		if ( m_first == null )
		{
			m_first = CreateAudioSource();
			m_second = CreateAudioSource();
		}

		IsPlaying = false;
	}

	private void OnDisable()
	{

	}

	private void OnDrawGizmosSelected()
	{
		Gizmos.color = new Color( 0f, 0.6f, 0f, 0.8f );
		Gizmos.DrawWireSphere( transform.position, m_range );
	}

	#endregion

	#region Public interface
	public void SetVolume( float volume )
	{
		m_volume = volume;
	}

	public void SetPitch( float pitch0, float pitch1 )
	{
		m_first.pitch = pitch0;
		m_second.pitch = pitch1;
	}
	#endregion

	#region Internal Methods
	public void Play( AudioClip ac )
	{
		PlayCrossfade( ac, m_volume, m_crossfadeTime );
	}

	public void Stop()
	{
		m_first.Stop();
		m_second.Stop();
		IsPlaying = false;
	}
	#endregion

	#region Utility methods
	AudioSource CreateAudioSource()
	{
		GameObject go = new GameObject( gameObject.name + "_" + GetType().Name + "_audioSource" );
		go.transform.parent = transform;
		go.transform.localPosition = Vector3Presets.Zero;
		go.transform.localScale = Vector3Presets.One;

		AudioSource source = go.AddComponent<AudioSource>();
		// Rolloff begins at 1 percent of the range. Example: range 500 gives a minimum distance of
		// 5.
		source.minDistance = m_range * 0.01f;
		source.maxDistance = m_range;
		source.loop = true;
		source.outputAudioMixerGroup = m_mixerGroup;
		source.spatialBlend = m_is3DSound ? 1f : 0f;

		return source;
	}

	protected void PlayCrossfade( AudioClip ac, float volume, float crossfadeTime )
	{
		if ( m_first.isPlaying )
		{
			// Swap audio sources
			AudioSource t = m_second;
			m_second = m_first;
			m_first = t;
		}

		m_first.clip = ac;
		m_first.Play();
		// The new source starts silent and the coroutine ramps it up. A fade started earlier is
		// stopped, so only one fade writes these volumes.
		m_first.volume = 0;
		StopCoroutine( "CrossFade" );
		StartCoroutine( "CrossFade", crossfadeTime );
		IsPlaying = true;
	}

	System.Collections.IEnumerator CrossFade( float crossfadeTime )
	{
		GameLog.Log( LogCategory.Audio, "Will play loop: {0}", m_first.clip.name );

		// crossfadeTime must be positive; zero gives an infinite step, so the fade ends on the
		// first frame.
		float fadeSpeed = 1f / crossfadeTime;
		float fadeAlpha = 0f;
		while ( fadeAlpha < 1f )
		{
			// Yields first, so volumes change from the next frame on.
			yield return null;
			fadeAlpha += GameTimeController.DeltaTime * fadeSpeed;
			m_second.volume = (1f - fadeAlpha) * m_volume;
			m_first.volume = fadeAlpha * m_volume;
		}

		// Snaps to the exact target, since the last step can overshoot alpha 1.
		m_first.volume = m_volume;
		m_second.Stop();
	}
	#endregion
}
