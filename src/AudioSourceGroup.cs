using System;
using UnityEngine;
using UnityEngine.Audio;
using Pelnevia.Framework.Audio;

/// <summary>
/// Two blended groups, so a new clip group can fade in while the old one fades out.
/// </summary>
public class AudioSourceGroup
{

	#region Attributes
	public AudioMixerGroup mixerGroup;
	public bool IsLooping;
	public bool IsPaused;

	AudioSource2DGroup m_first;
	AudioSource2DGroup m_second;

	bool m_transition = false;
	float m_transitionAlpha = 0f;

	public bool IsPlaying { get; private set; }

	public float Volume = 1f;

	public float CrossfadeTime = 1f;

	public float Range = 500f;

	float m_crossfadeDuration = 0.4f;

	public float CrossfadeDuration
	{
		get { return m_crossfadeDuration; }
		set { m_crossfadeDuration = value; }
	}

	#endregion

	#region Constructors
	/// <summary>
	/// Initializes a new instance of the <see cref="AudioSourceGroup"/> class.
	/// </summary>
	public AudioSourceGroup( Transform transform )
	{
		m_first = new AudioSource2DGroup( transform );
		m_second = new AudioSource2DGroup( transform );
		IsPlaying = false;
	}
	#endregion

	#region Public interface
	/// <summary>
	/// Sets the volume. Scales the output volume by this value
	/// </summary>
	/// <param name="volume">Volume.</param>
	public void SetVolume( float volume )
	{
		Volume = volume;
	}

	/// <summary>
	/// Sets the intensity used to pick and blend the clips.
	/// </summary>
	/// <param name="intensity">Intensity.</param>
	public void SetTargetIntensity( float intensity )
	{
		m_first.SetTargetIntensity( intensity );
		m_second.SetTargetIntensity( intensity );
	}

	/// <summary>
	/// Sets the pitch. Scales the output pitch by this value.
	/// </summary>
	/// <param name="pitch0">Pitch0.</param>
	/// <param name="pitch1">Pitch1.</param>
	public void SetPitch( float pitch0, float pitch1 )
	{
		m_first.SetPitch( pitch0, pitch1 );
		m_second.SetPitch( pitch0, pitch1 );
	}

	/// <summary>
	/// Plays the specified audioClipGroup.
	/// </summary>
	/// <param name="audioClipGroup">Audio clip group.</param>
	public void SetClipGroup( AudioClipGroup audioClipGroup )
	{
		if ( audioClipGroup == null )
			return;

		PlayLoop( audioClipGroup, CrossfadeTime );
	}

	/// <summary>
	/// Stop this instance.
	/// </summary>
	public void Stop()
	{
		m_first.Stop();
		m_second.Stop();
		m_transition = false;
		IsPlaying = false;
	}
	#endregion

	#region Utility methods
	protected void PlayLoop( AudioClipGroup audioClipGroup, float fadeTime )
	{
		// The idle group is moved into the first slot so the new clip group never cuts off the one
		// still sounding.
		if ( m_first.IsPlaying )
		{
			// Swap audio source groups
			AudioSource2DGroup t = m_second;
			m_second = m_first;
			m_first = t;
		}

		m_first.SetClipGroup( audioClipGroup );

		if ( m_second.IsPlaying )
		{
			// Starts silent while the old group is still audible; RefreshPlayback then ramps the
			// volumes over fadeTime.
			m_first.SetVolume( 0f );
			m_transition = true;
			m_transitionAlpha = 0f;
			m_crossfadeDuration = fadeTime;
		}

		IsPlaying = true;

		GameLog.Log( LogCategory.Audio, "Will play loop: {0}", audioClipGroup.name );
	}

	public void RefreshPlayback()
	{
		if ( !IsPlaying )
			return;

		if ( m_transition )
		{
			// Must be called every frame; the fade advances only here. A zero duration makes alpha
			// infinite, so the fade ends in one step.
			m_transitionAlpha += GameTimeController.DeltaTime / m_crossfadeDuration;
			if ( m_transitionAlpha >= 1f )
			{
				m_transition = false;
				m_first.SetVolume( Volume );
				m_second.Stop();
			}
			else
			{
				m_second.SetVolume( SoftTransition( 1f - m_transitionAlpha ) * Volume );
				m_first.SetVolume( SoftTransition( m_transitionAlpha ) * Volume );
			}

			// The outgoing group keeps tracking intensity while it fades out.
			m_second.RefreshPlayback();
		}
		else
		{
			m_first.SetVolume( Volume );
		}

		m_first.RefreshPlayback();
	}

	float SoftTransition( float f )
	{
		return ( 2f * f ) - ( f * f );
	}
	#endregion
}
