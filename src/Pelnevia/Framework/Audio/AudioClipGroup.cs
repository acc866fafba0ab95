/*
 * Holds an edited list of clips, each with a pick probability, an intensity and a volume, and
 * answers two kinds of query on it. SelectClipPair and SelectClip find the clips around a given
 * intensity, for blending or for a single choice. PickRandomClip draws a clip by weight and can
 * lower the weight of clips used often. Both paths first run Initialize, which builds an
 * intensity-sorted index and normalized probabilities. OnEnable clears the flag so these are
 * rebuilt after the asset loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Serialization;

namespace Pelnevia.Framework.Audio
{
	[CreateAssetMenu(fileName = "newAudioClipGroup", menuName = "Pelnevia Industries/AudioClipGroup", order = 101)]
	public class AudioClipGroup : ScriptableObject
	{
		#region Attributes
		[SerializeField]
		private AudioMixerGroup m_mixerGroup;
		[SerializeField]
		private bool m_is3DSound = false;

		// Loop balance
		[SerializeField]
		[Header("Randomize Options")]
		private bool m_useAdvancedRandomizationBalance = false;
		[SerializeField]
		[Range(0.1f, 0.9f)]
		private float m_usageBalance = 0.5f;
		/// <summary>
		/// This is not serialized, because Initialize sets it to 1 minus m_usageBalance, so the two
		/// weights in PickRandomClip add to 1.
		/// </summary>
		private float m_probabilityBalance = 0.5f;

		/// <summary>
		/// These arrays run parallel to m_audioClips and are sized by Initialize, so later edits to
		/// the clip list are seen only after the next Initialize.
		/// </summary>
		private float[] m_audioClipRandomRange;
		private float[] m_audioClipNormalizedProbablity;
		private int[] m_audioClipUsage;
		/// <summary>
		/// Indices into m_audioClips in ascending intensity order.
		/// </summary>
		private int[] m_intensityOrder;


		// List of audio clips in the group
		[SerializeField]
		protected List<AudioClipInfo> m_audioClips = new List<AudioClipInfo>();
		private bool m_initialized = false;
		private int m_usages = 0;

		public AudioMixerGroup MixerGroup { get { return m_mixerGroup; } }
		public bool Is3DSound { get { return m_is3DSound; } }
		#endregion

		#region MonoBehaviour methods
		private void OnEnable()
		{
			m_initialized = false;
		}
		#endregion

		#region Clip amplitude methods
		public AudioClip SelectClip( float intensity, out float volume )
		{
			AudioClip first, second;
			float i0, i1, v0, v1;

			SelectClipPair( intensity, out first, out second, out i0, out i1, out v0, out v1 );

			// Picks the nearer of the two clips, and when the target lies exactly halfway the
			// upper clip wins.
			if ( second == null || i1 - intensity > intensity - i0 )
			{
				volume = v0;
				return first;
			}

			volume = v1;
			return second;
		}

		/// <summary>
		/// Get the two clips that should be played together when assuming the group is configured for 2D sound
		/// You can use this info to interpolate between the two clips to give the impression of a smooth intensity transition
		/// </summary>
		/// <param name="intensity"></param>
		/// <param name="a"></param>
		/// <param name="b"></param>
		public void SelectClipPair( float intensity, out AudioClip a, out AudioClip b, out float i0, out float i1,out float v0, out float v1 )
		{
			if ( !m_initialized )
				Initialize();

			// upper stops at the first sorted clip whose intensity is at least the target, or at
			// Length if there is none. With intensities 1, 3 and 5 and a target of 4, upper is 2,
			// so a is the clip at 3 and b the clip at 5. A target of 0.5 gives no a and b at 1, a
			// target of 6 gives a at 5 and no b, and an empty list gives two nulls.
			int upper = 0;
			for ( upper = 0; upper < m_intensityOrder.Length; upper++ )
			{
				if ( m_audioClips[m_intensityOrder[upper]].intensity >= intensity )
					break;
			}

			int lower = upper;
			if ( upper == m_intensityOrder.Length )
				lower--;

			// A side with no clip reports intensity 0 and volume 0.
			if ( upper == 0 )
			{
				a = null;
				i0 = 0f;
				v0 = 0f;
			}
			else
			{
				a = m_audioClips[ m_intensityOrder[upper - 1] ].audioClip;
				i0 = m_audioClips[ m_intensityOrder[upper - 1] ].intensity;
				v0 = m_audioClips[ m_intensityOrder[upper - 1] ].volume;
			}
			if ( upper == m_intensityOrder.Length )
			{
				b = null;
				i1 = 0f;
				v1 = 0f;
			}
			else
			{
				b = m_audioClips[ m_intensityOrder[lower] ].audioClip; 
				i1 = m_audioClips[ m_intensityOrder[lower] ].intensity;
				v1 = m_audioClips[ m_intensityOrder[lower] ].volume;
			}
		}
		#endregion

		#region Clip randomization methods
		public AudioClip PickRandomClip( out float amplitude )
		{
			if ( !m_initialized )
				Initialize();

			// Get clip with some randomization
			if ( m_useAdvancedRandomizationBalance )
			{
				// Each weight becomes p minus m_usageBalance times the clip's share of recent
				// picks. For example, two clips at p 0.5 used 3 and 1 times with a balance of 0.5
				// get weights 0.125 and 0.375, which normalize to 0.25 and 0.75. With no recorded
				// picks, all counts are 0 and the weights equal the probabilities.
				float invUsageSum = 1f;
				if ( m_usages > 0 )
					invUsageSum /= m_usages;

				// Randomize weighting based on usage
				for ( int i = 0; i < m_audioClips.Count; i++ )
					m_audioClipRandomRange[i] = ( m_audioClipNormalizedProbablity[i] - m_audioClipUsage[i] * invUsageSum ) * m_usageBalance + m_audioClipNormalizedProbablity[i] * ( m_probabilityBalance );

				float sum = 0f;

				// Ensure all numbers are positive and add up randomization values
				for ( int i = 0; i < m_audioClips.Count; i++ )
				{
					// Clamping at 0 gives an overused clip no chance until its share drops.
					m_audioClipRandomRange[i] = Mathf.Max( 0f, m_audioClipRandomRange[i] );
					sum += m_audioClipRandomRange[i];
				}

				// Normilize the randomization
				float rSum = 1f / sum;
				for ( int i = 0; i < m_audioClips.Count; i++ )
					m_audioClipRandomRange[i] *= rSum;
			}


			// Walks the cumulative weights, reducing rand by each one until it goes negative, so
			// clip i is chosen with a chance equal to its weight.
			float rand = UnityEngine.Random.Range( 0f, 0.999999f );

			// Pick a clip
			for ( int i = 0; i < m_audioClips.Count; i++ )
			{
				rand -= m_audioClipRandomRange[i];
				if ( rand < 0f )
				{
					if ( m_useAdvancedRandomizationBalance )
					{
						m_audioClipUsage[i]++;
						m_usages++;

						// Normalize usage against repitation.
						if ( m_usages > 30 )
						{
							// Once more than 30 picks are counted, every count is scaled by 0.45
							// and rounded and the total is rebuilt, so older picks weigh less. For
							// example, counts of 20 and 11 become 9 and 5, for a total of 14.
							m_usages = 0;

							for ( int j = 0; j < m_audioClipUsage.Length; j++ )
							{
								m_audioClipUsage[j] = Mathf.RoundToInt( m_audioClipUsage[j] * 0.45f );
								m_usages += m_audioClipUsage[j];
							}
						}
					}

					amplitude = m_audioClips[i].volume;
					return m_audioClips[i].audioClip;
				}
			}

			// Reached when the weights add up to no more than rand, for example when the list is
			// empty.
			GameLog.LogError( LogCategory.Audio, "Error in randomization algorithm..." );
			amplitude = 0f;
			return null;
		}
		#endregion

		#region Initialization methods
		private void Initialize()
		{
			m_probabilityBalance = 1f - m_usageBalance;
			m_usages = 0;

			// Initialize.
			m_audioClipNormalizedProbablity = new float[m_audioClips.Count];
			m_audioClipRandomRange = new float[m_audioClips.Count];
			m_audioClipUsage = new int[m_audioClips.Count];
			m_intensityOrder = new int[m_audioClips.Count];
			for ( int i = 0; i < m_audioClips.Count; i++ )
				m_intensityOrder[i] = i;

			// Bubble sort on the index array, where the strict comparison keeps clips of equal
			// intensity in list order.
			if ( m_audioClips.Count > 1 )
			{
				// Sort the clip order by intensity.
				bool swapped = true;
				while ( swapped )
				{
					swapped = false;

					int swap;
					for ( int i = 0; i < m_audioClips.Count - 1; i++ )
					{
						if ( m_audioClips[m_intensityOrder[i]].intensity > m_audioClips[m_intensityOrder[i + 1]].intensity )
						{
							// Swap
							swap = m_intensityOrder[i + 1];
							m_intensityOrder[i + 1] = m_intensityOrder[i];
							m_intensityOrder[i] = swap;
							swapped = true;
						}
					}
				}
			}

			// Normalize probabilities
			float sum = 0.000001f;
			for ( int i = 0; i < m_audioClips.Count; i++ )
				sum += m_audioClips[i].probability;
			// The tiny starting value of sum avoids division by zero for an empty list or all-zero
			// probabilities, so the normalized values sum to just under 1.
			sum = 1f / sum;

			for ( int i = 0; i < m_audioClips.Count; i++ )
			{
				m_audioClipUsage[i] = 0;
				m_audioClipNormalizedProbablity[i] = m_audioClips[i].probability * sum;
				// Without advanced balancing, picks use these normalized probabilities directly as
				// weights.
				m_audioClipRandomRange[i] = m_audioClipNormalizedProbablity[i];
			}

			m_initialized = true;
		}
		#endregion
	}

	/// <summary>
	/// Simple class used to create a list of audio clips that describes an amplitude
	/// </summary>
	[Serializable]
	public class AudioClipInfo
	{
		public AudioClip audioClip;
		public float probability = 1f;
		public float intensity = 2f;
		[Range( 0f, 1f )]
		public float volume = 1f;

		/// <summary>
		/// Initializes a new instance of the <see cref="AudioClipInfo"/> class.
		/// </summary>
		public AudioClipInfo()
		{
			this.audioClip = null;
			this.probability = 1f;
			// The constructor runs after the field initializers, so an instance created through it
			// starts at intensity 1, not 2.
			this.intensity = 1f;
			this.volume = 1f;
		}
	}
}
