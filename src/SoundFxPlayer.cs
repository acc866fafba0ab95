/*
 * Plays one-shot clips from a lazily created pool of 32 AudioSources. Each Play call takes the
 * first free slot and uses 2D or 3D blending depending on whether a transform is given; with a
 * transform, that slot's TransformFollower tracks it. A coroutine frees slots every 0.2 seconds
 * once their source has stopped, so a finished slot stays reserved until the next scan.
 */
using System.Collections;
using UnityEngine;

public class SoundFxPlayer : MonoBehaviour
{
	#region Consts

	private const int PoolSize = 32;

	#endregion

	#region Vars

	private static SoundFxPlayer instance;
	private AudioSource[] sources;
	private TransformFollower[] followers;
	private bool[] inUse;
	private bool initialized;

	#endregion

	private static SoundFxPlayer Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject playerObject = new GameObject("SoundFXPlayer");
				instance = playerObject.AddComponent<SoundFxPlayer>();

				// AddComponent enables the new component at once, and OnEnable starts ReleaseLoop,
				// which runs up to its first yield and already initializes the pool. This check
				// keeps the pool from being built twice.
				if (!instance.initialized)
				{
					instance.Initialize();
				}
			}

			return instance;
		}
	}


	public static void Play(Pelnevia.Framework.Audio.AudioClipGroup clipGroup, float volume)
	{
		Play(clipGroup, volume, null, null);
	}


	public static void Play(Pelnevia.Framework.Audio.AudioClipGroup clipGroup, float volume, Transform target)
	{
		Play(clipGroup, volume, target, null);
	}


	public static void Play(Pelnevia.Framework.Audio.AudioClipGroup clipGroup, float volume, float selection)
	{
		Play(clipGroup, volume, null, selection);
	}


	public static void Play(Pelnevia.Framework.Audio.AudioClipGroup clipGroup, float volume, Transform target, float? selection)
	{
		Instance.PlayInternal(clipGroup, volume, target, selection);
	}

	private void PlayInternal(Pelnevia.Framework.Audio.AudioClipGroup clipGroup, float volume, Transform target, float? selection)
	{
		AudioSource source = AcquireSource(target);

		if (source != null)
		{
			source.outputAudioMixerGroup = clipGroup.MixerGroup;
			// A value of 0 plays the sound without position; 1 makes it fully positional at the
			// followed transform.
			source.spatialBlend = target == null ? 0f : 1f;

			AudioClip clip;
			float clipVolume = 0.0f;

			if (!selection.HasValue)
			{
				clip = clipGroup.PickRandomClip(out clipVolume);
			}
			else
			{
				clip = clipGroup.SelectClip(selection.Value, out clipVolume);
			}

			// Final loudness is the product: volume 0.5 with a clip volume of 0.8 plays at 0.4.
			source.PlayOneShot(clip, volume * clipVolume);
		}
		else
		{
			// With every slot busy, the sound is dropped and only a warning is logged.
			GameLog.LogWarning("Out of AudioSources (#{0})... try increasing pool size!", sources.Length);
		}
	}

	private void Initialize()
	{
		CreatePool();

		initialized = true;
	}

	private void OnEnable()
	{
		StartCoroutine(ReleaseLoop());
	}

	private void OnDisable()
	{
		StopCoroutine(ReleaseLoop());
	}

	private void CreatePool()
	{
		sources = new AudioSource[PoolSize];
		followers = new TransformFollower[PoolSize];
		inUse = new bool[PoolSize];

		for (int i = 0; i < PoolSize; i++)
		{
			GameObject sourceObject = new GameObject("audioSource_" + i.ToString("000"));

			sources[i] = sourceObject.AddComponent<AudioSource>();
			sources[i].minDistance = 1f;
			sources[i].maxDistance = 50f;
			sources[i].rolloffMode = AudioRolloffMode.Custom;
			// Each source's loudness is shaped between 1 and 50 units by the shared SoftRolloff
			// curve.
			sources[i].SetCustomCurve(AudioSourceCurveType.CustomRolloff, Pelnevia.Framework.Audio.AudioHelper.SoftRolloff);

			followers[i] = sourceObject.AddComponent<TransformFollower>();
			followers[i].enabled = false;

			inUse[i] = false;
			sourceObject.transform.parent = transform;
		}
	}

	/// <summary>
	/// Linear scan for the first free slot. The follower is enabled only when a target is given, so
	/// 2D sounds leave it disabled, as it was left at creation or release.
	/// </summary>
	private AudioSource AcquireSource(Transform target)
	{
		for (int i = 0; i < inUse.Length; i++)
		{
			if (!inUse[i])
			{
				inUse[i] = true;

				if (target != null)
				{
					followers[i].enabled = true;
					followers[i].SetDriver(target, false, false, false, false);

				}
				return sources[i];
			}
		}

		return null;
	}

	private IEnumerator ReleaseLoop()
	{
		if (!initialized)
		{
			Initialize();
		}

		WaitForSeconds wait = new WaitForSeconds(0.2f);

		while (true)
		{
			for (int index = 0; index < inUse.Length; index++)
			{
				if (inUse[index] && !sources[index].isPlaying)
				{
					inUse[index] = false;
					followers[index].enabled = false;
				}
			}

			yield return wait;
		}
	}
}
