/*
 * An asset that holds the master, music, interface and sfx mixers, plus On and Off snapshots for
 * the last three. Each snapshot getter goes through Snapshot, which fills an unassigned field by
 * looking up a snapshot named On or Off in the matching mixer. The result is kept, so the lookup
 * repeats only while it finds nothing.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace Pelnevia.Framework.Audio
{
	[CreateAssetMenu(fileName = "AudioMixerGroups", menuName = "Pelnevia Industries/AudioMixerGroups", order = 260)]
	public partial class MixerGroups : ScriptableObject
	{
		[SerializeField]
		private  AudioMixer m_master;
		[SerializeField]
		private AudioMixer m_music;
		[SerializeField]
		private AudioMixer m_interface;
		[SerializeField]
		private AudioMixer m_sfx;

		[SerializeField]
		private AudioMixerSnapshot m_sfxOn;
		[SerializeField]
		private AudioMixerSnapshot m_sfxOff;

		[SerializeField]
		private AudioMixerSnapshot m_musicOn;
		[SerializeField]
		private AudioMixerSnapshot m_musicOff;

		[SerializeField]
		private AudioMixerSnapshot m_interfaceOn;
		[SerializeField]
		private AudioMixerSnapshot m_interfaceOff;


		public AudioMixer Master { get { return m_master; } }
		public AudioMixer Music { get { return m_music; } }
		public AudioMixer Interface { get { return m_interface; } }
		public AudioMixer SFX { get { return m_sfx; } }

		public AudioMixerSnapshot SFX_On { get { return Snapshot( ref m_sfxOn, m_sfx, "On" ); } }
		public AudioMixerSnapshot SFX_Off { get { return Snapshot( ref m_sfxOff, m_sfx, "Off" ); } }

		public AudioMixerSnapshot Music_On { get { return Snapshot( ref m_musicOn, m_music, "On" ); } }
		public AudioMixerSnapshot Music_Off { get { return Snapshot( ref m_musicOff, m_music, "Off" ); } }

		public AudioMixerSnapshot Interface_On { get { return Snapshot( ref m_interfaceOn, m_interface, "On" ); } }
		public AudioMixerSnapshot Interface_Off { get { return Snapshot( ref m_interfaceOff, m_interface, "Off" ); } }

		/// <summary>
		/// Fills a missing snapshot from the mixer by name and keeps it in the field.
		/// </summary>
		AudioMixerSnapshot Snapshot( ref AudioMixerSnapshot snapshot, AudioMixer mixer, string name )
		{
			// snapshot is passed by ref so that a found snapshot is written back into the
			// serialized field. A snapshot assigned in the inspector is returned with no lookup,
			// even if its name differs.
			if ( snapshot == null )
				snapshot = mixer.FindSnapshot( name );

			// This is null when neither the field nor the mixer supplies a snapshot of that name.
			return snapshot;
		}
	}
}
