using UnityEngine;
using UnityEngine.Audio;
using Pelnevia.Framework.Audio;

/// <summary>
/// Plays the two clips that bracket the current intensity on two looping sources and blends their
/// volumes.
/// </summary>
public class AudioSource2DGroup
{
	#region Attributes
	AudioSource m_first;
	AudioSource m_second;
	private AudioClipGroup m_currentClipGroup;

	float m_currentIntensity;

	public bool IsPlaying { get; private set; }

	AudioClip firstAudioClip;
	AudioClip secondAudioClip;

	float firstIntensity;
	float secondIntensity;

	float firstClipVolume;
	float secondClipVolume;

	float firstVolume;
	float secondVolume;

	int firstIndex;
	int secondIndex;

	int nextFirstIndex;
	int nextSecondIndex;

	float m_baseVolume = 1f;
	float m_volume = 1f;
	#endregion

	#region Constructors
	/// <summary>
	/// Initializes a new instance of the <see cref="AudioSource2DGroup"/> class.
	/// </summary>
	public AudioSource2DGroup( Transform transform )
	{
		m_first = CreateAudioSource( transform );
		m_second = CreateAudioSource( transform );
		IsPlaying = false;
	}
	#endregion

	#region Public interface
	/// <summary>
	/// Sets the audio intensity.
	/// </summary>
	/// <param name="intensity">Intensity.</param>
	public void SetTargetIntensity( float intensity )
	{
		// Takes effect only on the next RefreshPlayback.
		m_currentIntensity = intensity;
	}

	/// <summary>
	/// Sets the volume. Scales the output volume by this value
	/// </summary>
	/// <param name="volume">Volume.</param>
	public void SetVolume( float volume )
	{
		m_volume = volume;
	}

	/// <summary>
	/// Sets the pitch of the first and the second source.
	/// </summary>
	public void SetPitch( float pitch0, float pitch1 )
	{
		m_first.pitch = pitch0;
		m_second.pitch = pitch1;
	}

	/// <summary>
	/// Plays the specified audioClipGroup.
	/// </summary>
	/// <param name="audioClipGroup">Audio clip group.</param>
	public void SetClipGroup( AudioClipGroup audioClipGroup )
	{
		if ( audioClipGroup == null )
			return;

		// Initialize.
		m_currentClipGroup = audioClipGroup;
		// Both sources share the group's routing and spatial setting, since either one may hold
		// either clip after a swap.
		m_first.outputAudioMixerGroup = m_currentClipGroup.MixerGroup;
		m_first.spatialBlend = m_currentClipGroup.Is3DSound ? 1f : 0f;
		m_second.outputAudioMixerGroup = m_currentClipGroup.MixerGroup;
		m_second.spatialBlend = m_currentClipGroup.Is3DSound ? 1f : 0f;
		IsPlaying = true;

		firstAudioClip = null;
		secondAudioClip = null;
		firstIndex = 0;
		secondIndex = 0;
		nextFirstIndex = 0;
		nextSecondIndex = 0;
		// Clip indices are reset to 0, meaning no clip, so the first refresh assigns and starts
		// both sources.
		m_first.volume = 1f;
		m_second.volume = 1f;

		RefreshPlayback();
	}

	/// <summary>
	/// Stop this instance.
	/// </summary>
	public void Stop()
	{
		IsPlaying = false;
		m_first.Stop();
		m_second.Stop();
	}
	#endregion

	#region Utility methods
	AudioSource CreateAudioSource( Transform transform )
	{
		// Child object at the owner's origin, so a 3D group plays from the owner's position.
		GameObject go = new GameObject( transform.name + "_" + GetType().Name + "_audioSource" );
		go.transform.parent = transform;
		go.transform.localPosition = Vector3Presets.Zero;
		go.transform.localScale = Vector3Presets.One;

		AudioSource source = go.AddComponent<AudioSource>();
		source.minDistance = 1f;
		source.maxDistance = 50f;
		source.rolloffMode = AudioRolloffMode.Custom;
		source.SetCustomCurve( AudioSourceCurveType.CustomRolloff, AudioHelper.SoftRolloff );
		source.loop = true;

		return source;
	}

	public void RefreshPlayback()
	{
		if ( !IsPlaying )
			return;

		// Must run after SetClipGroup, since m_currentClipGroup is used unguarded here.
		m_currentClipGroup.SelectClipPair( m_currentIntensity, out firstAudioClip, out secondAudioClip, out firstIntensity, out secondIntensity, out firstClipVolume, out secondClipVolume );

		nextFirstIndex = TryGetID( firstAudioClip );
		nextSecondIndex = TryGetID( secondAudioClip );

		// If a clip now needed in the other slot is already playing, the sources are swapped so it
		// keeps playing without a restart.
		if ( ( nextFirstIndex == secondIndex && nextFirstIndex != 0 ) ||
			 ( nextSecondIndex == firstIndex && nextSecondIndex != 0 ) )
		{
			// We swap them, so that first audio source always is the source that has the lowest intensity
			int swap1 = firstIndex;
			float swap3 = firstVolume;
			AudioSource swap5 = m_first;

			firstIndex = secondIndex;
			firstVolume = secondVolume;
			m_first = m_second;

			secondIndex = swap1;
			secondVolume = swap3;
			m_second = swap5;
		}

		// Instance IDs identify clips, with 0 meaning none; a source restarts only when its clip
		// actually changes.
		if ( nextFirstIndex != firstIndex )
		{
			if ( nextFirstIndex != 0 )
			{
				m_first.clip = firstAudioClip;
				firstIndex = nextFirstIndex;
				firstVolume = firstClipVolume;
				m_first.Play();
			}
			else
			{
				m_first.Stop();
				firstIndex = 0;
			}
		}

		if ( nextSecondIndex != secondIndex )
		{
			if ( nextSecondIndex != 0 )
			{
				m_second.clip = secondAudioClip;
				secondIndex = nextSecondIndex;
				secondVolume = secondClipVolume;
				m_second.Play();
			}
			else
			{
				m_second.Stop();
				secondIndex = 0;
			}
		}

		if ( firstIndex == 0 )
		{
			m_first.volume = 0f;
			m_second.volume = m_volume * m_baseVolume * secondVolume;
		}
		else if ( secondIndex == 0 )
		{
			m_first.volume = m_volume * m_baseVolume * firstVolume;
			m_second.volume = 0f;
		}
		else
		{
			float volume = m_volume * m_baseVolume;
			// 0 at the lower clip's intensity and 1 at the upper. Example: clips at 1 and 3,
			// intensity 2 gives 0.5.
			float interpolation = ( m_currentIntensity - firstIntensity ) / ( secondIntensity - firstIntensity );
			m_second.volume = volume * SoftTransition( interpolation );
			// Each side uses 2f - f²; at 0.5 both get 0.75, so the midpoint keeps loudness up
			// rather than dipping.
			m_first.volume = volume * SoftTransition( 1f - interpolation );

			m_first.volume *= firstVolume;
			m_second.volume *= secondVolume;
		}
	}

	int TryGetID( AudioClip ac )
	{
		if ( ac != null )
			return ac.GetInstanceID();

		return 0;
	}

	float SoftTransition( float f )
	{
		return ( 2f * f ) - ( f * f );
	}
	#endregion
}
