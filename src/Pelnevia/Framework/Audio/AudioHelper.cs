/*
 * Builds one shared rolloff curve on first use, falling from 1 at distance 0 to 0 at distance 1
 * with a starting slope of -2.
 */
using UnityEngine;

namespace Pelnevia.Framework.Audio
{
	public class AudioHelper : ScriptableObject
	{
		static AnimationCurve s_softRolloff = null;

		public static AnimationCurve SoftRolloff
		{
			get
			{
				if ( s_softRolloff == null )
				{
					s_softRolloff = new AnimationCurve( new Keyframe( 0f, 1f, 0f, -2f ), new Keyframe( 1f, 0f, 0f, 0f ) );
				}

				return s_softRolloff;
			}
		}
	}
}
