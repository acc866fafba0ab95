/*
 * Plays two looping AudioSources that blend between the pair of clips an AudioClipGroup returns
 * around a target intensity. SetClipGroup applies the group's mixer and 2D/3D setting, clears the
 * remembered clips and calls RefreshPlayback. RefreshPlayback must then be called again to follow
 * later intensity and volume changes, as AudioSourceGroup does on its own refresh. Each refresh
 * restarts only the sources whose clip changed and then sets both volumes from where the intensity
 * lies between the pair.
 */
using UnityEngine;
using UnityEngine.Audio;
using Pelnevia.Framework.Audio;

public class AudioSource2DGroup
{
	#region Attributes
	/// <summary>
	/// These two trade places in RefreshPlayback, so m_first is whichever source holds the
	/// lower-intensity clip at the moment, not a fixed child object.
	/// </summary>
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

	/// <summary>
	/// Per-clip volume of the clip each source is actually playing. It is set only when that clip
	/// starts and moves with the source on a swap, unlike firstClipVolume, which is refreshed on
	/// every call.
	/// </summary>
	float firstVolume;
	float secondVolume;

	/// <summary>
	/// Instance IDs of the clips each source is playing, where 0 means the slot holds no clip.
	/// </summary>
	int firstClipId;
	int secondClipId;

	int nextFirstClipId;
	int nextSecondClipId;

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
		// Stored as given with no smoothing, so it only changes the sound at the next
		// RefreshPlayback.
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
		m_first.outputAudioMixerGroup = m_currentClipGroup.MixerGroup;
		m_first.spatialBlend = m_currentClipGroup.Is3DSound ? 1f : 0f;
		m_second.outputAudioMixerGroup = m_currentClipGroup.MixerGroup;
		m_second.spatialBlend = m_currentClipGroup.Is3DSound ? 1f : 0f;
		// This must be set before RefreshPlayback is called, because RefreshPlayback returns at
		// once while IsPlaying is false.
		IsPlaying = true;

		firstAudioClip = null;
		secondAudioClip = null;
		firstClipId = 0;
		secondClipId = 0;
		nextFirstClipId = 0;
		nextSecondClipId = 0;
		// Clip ids are reset to 0, meaning no clip, so the first refresh assigns and starts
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
	/// <summary>
	/// Each source is a looping child at the parent's origin and fades between 1 and 50 units along
	/// AudioHelper.SoftRolloff. That falloff is heard only once SetClipGroup makes the sound 3D.
	/// </summary>
	AudioSource CreateAudioSource( Transform transform )
	{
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

		m_currentClipGroup.SelectClipPair( m_currentIntensity, out firstAudioClip, out secondAudioClip, out firstIntensity, out secondIntensity, out firstClipVolume, out secondClipVolume );

		nextFirstClipId = TryGetID( firstAudioClip );
		nextSecondClipId = TryGetID( secondAudioClip );

		// When a clip moves from one slot to the other, as when rising intensity turns the old
		// upper clip into the new lower one, the sources, IDs and stored volumes are traded. That
		// clip then keeps playing from where it is instead of restarting.
		if ( ( nextFirstClipId == secondClipId && nextFirstClipId != 0 ) ||
			 ( nextSecondClipId == firstClipId && nextSecondClipId != 0 ) )
		{
			// We swap them, so that first audio source always is the source that has the lowest intensity
			int swapClipId = firstClipId;
			float swapVolume = firstVolume;
			AudioSource swapSource = m_first;

			firstClipId = secondClipId;
			firstVolume = secondVolume;
			m_first = m_second;

			secondClipId = swapClipId;
			secondVolume = swapVolume;
			m_second = swapSource;
		}

		// Play restarts the clip from its beginning, so a slot whose ID did not change is left
		// alone and its loop continues.
		if ( nextFirstClipId != firstClipId )
		{
			if ( nextFirstClipId != 0 )
			{
				m_first.clip = firstAudioClip;
				firstClipId = nextFirstClipId;
				firstVolume = firstClipVolume;
				m_first.Play();
			}
			else
			{
				m_first.Stop();
				firstClipId = 0;
			}
		}

		if ( nextSecondClipId != secondClipId )
		{
			if ( nextSecondClipId != 0 )
			{
				m_second.clip = secondAudioClip;
				secondClipId = nextSecondClipId;
				secondVolume = secondClipVolume;
				m_second.Play();
			}
			else
			{
				m_second.Stop();
				secondClipId = 0;
			}
		}

		// With only one clip present, the empty source is muted and the other plays at its full
		// scaled volume.
		if ( firstClipId == 0 )
		{
			m_first.volume = 0f;
			m_second.volume = m_volume * m_baseVolume * secondVolume;
		}
		else if ( secondClipId == 0 )
		{
			m_first.volume = m_volume * m_baseVolume * firstVolume;
			m_second.volume = 0f;
		}
		else
		{
			float volume = m_volume * m_baseVolume;
			// For example, with firstIntensity 1, secondIntensity 3 and a target of 2, the result
			// is 0.5, and SoftTransition(0.5) is 0.75 for both sources before clip volumes apply.
			// The divisor is positive because the group returns a lower clip only when its
			// intensity is strictly below the target.
			float interpolation = ( m_currentIntensity - firstIntensity ) / ( secondIntensity - firstIntensity );
			m_second.volume = volume * SoftTransition( interpolation );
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

	/// <summary>
	/// Eases 0..1 onto 0..1 with a steep start and a flat end, so 0.25 gives 0.4375 and 0.5 gives
	/// 0.75. Both faded sources stay above linear, so the blend does not dip in the middle.
	/// </summary>
	float SoftTransition( float f )
	{
		return ( 2f * f ) - ( f * f );
	}
	#endregion
}
