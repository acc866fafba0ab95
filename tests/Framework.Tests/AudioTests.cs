/*
 * Tests the audio layer: clip groups choosing clips by intensity and by weighted random pick,
 * source groups and the crossfade component fading between looping sources, the pooled one-shot
 * player, and mixer snapshot lookup with the soft rolloff curve. Clip groups are built by writing
 * their serialized private fields. Fades only move when time moves, so the tests advance time with
 * the host loop's Player.Step and Player.Run between calls.
 */
using System.Collections.Generic;
using System.Linq;
using Pelnevia.Framework.Audio;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.StandIn;
using Xunit;

public class AudioTests : EngineTest
{
	/// <summary>
	/// Mono clip at 44100 Hz, so 0.1 seconds is 4410 samples.
	/// </summary>
	static AudioClip Clip(string name, float seconds = 1f) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

	/// <summary>A clip group asset with its serialized clip list, as the asset would hold it.</summary>
	static AudioClipGroup Group(bool balance, params AudioClipInfo[] clips)
	{
		AudioClipGroup group = ScriptableObject.CreateInstance<AudioClipGroup>();
		SetField(group, "m_audioClips", clips.ToList());
		SetField(group, "m_useAdvancedRandomizationBalance", balance);
		return group;
	}

	static AudioClipInfo Info(AudioClip clip, float intensity, float volume = 1f, float probability = 1f)
		=> new AudioClipInfo { audioClip = clip, intensity = intensity, volume = volume, probability = probability };

	[Fact]
	public void ClipGroupSelectsByIntensityAndPicksWithUsageBalance()
	{
		AudioClip low = Clip("low"), mid = Clip("mid"), high = Clip("high");
		// The clips are given out of intensity order.
		AudioClipGroup group = Group(false, Info(high, 3f, 0.3f), Info(low, 1f, 0.1f), Info(mid, 2f, 0.2f));

		// 1.5 lies between intensities 1 and 2, so the pair is low and mid, with their intensities
		// and volumes.
		group.SelectClipPair(1.5f, out AudioClip a, out AudioClip b, out float i0, out float i1, out float v0, out float v1);
		Assert.Same(low, a);
		Assert.Same(mid, b);
		Assert.Equal((1f, 2f, 0.1f, 0.2f), (i0, i1, v0, v1));
		// Below the lowest intensity the first slot is null; above the highest, the second slot is
		// null.
		group.SelectClipPair(0.5f, out a, out b, out i0, out i1, out v0, out v1);
		Assert.Null(a);
		Assert.Same(low, b);
		group.SelectClipPair(4f, out a, out b, out i0, out i1, out v0, out v1);
		Assert.Same(high, a);
		Assert.Null(b);

		// SelectClip takes the nearer clip: 1.4 gives low, while 1.5, exactly midway, gives mid.
		Assert.Same(low, group.SelectClip(1.4f, out float volume));
		Assert.Equal(0.1f, volume);
		Assert.Same(mid, group.SelectClip(1.5f, out volume));
		Assert.Same(high, group.SelectClip(9f, out volume));

		// The fixed seed makes the picks repeat from run to run. Both loops below draw from the
		// same stream, one after the other.
		UnityEngine.Random.InitState(7);
		var counts = new Dictionary<AudioClip, int> { { low, 0 }, { high, 0 } };
		AudioClipGroup balanced = Group(true, Info(low, 1f, 1f, 9f), Info(high, 2f, 0.5f, 1f));
		for (int i = 0; i < 200; i++) { counts[balanced.PickRandomClip(out float amplitude)]++; }
		// With weights 9 and 1, plain picks give high about 20 times in 200, hence the range 5 to
		// 40. The balanced group, with the same weights, must pick high more often.
		AudioClipGroup weighted = Group(false, Info(low, 1f, 1f, 9f), Info(high, 2f, 0.5f, 1f));
		int plainHigh = 0;
		for (int i = 0; i < 200; i++) { if (weighted.PickRandomClip(out float amplitude) == high) plainHigh++; }
		Assert.InRange(plainHigh, 5, 40);
		Assert.True(counts[high] > plainHigh, "usage balance favours the less used clip");

		Assert.Null(Group(false).PickRandomClip(out float none));
	}

	[Fact]
	public void SourceGroupsBlendIntensityCrossfadeSetPitchAndStop()
	{
		AudioClip low = Clip("low"), high = Clip("high");
		AudioClipGroup music = Group(false, Info(low, 1f), Info(high, 3f));
		GameObject holder = new GameObject("Music");
		var group = new AudioSourceGroup(holder.transform) { CrossfadeTime = 0.1f };
		// Intensity 2 sits midway between the clips at 1 and 3, and each plays looped at volume
		// 0.75.
		group.SetTargetIntensity(2f);
		group.SetClipGroup(music);
		group.RefreshPlayback();
		AudioSource[] sources = holder.GetComponentsInChildren<AudioSource>();
		Assert.Equal(4, sources.Length);
		AudioSource lowSource = sources.Single(s => s.clip == low && s.isPlaying);
		AudioSource highSource = sources.Single(s => s.clip == high && s.isPlaying);
		Assert.Equal(0.75f, lowSource.volume, 4);
		Assert.Equal(0.75f, highSource.volume, 4);
		Assert.True(lowSource.loop);

		group.SetPitch(0.5f, 2f);
		// The first pitch goes to sources 0 and 2, the second to 1 and 3.
		Assert.Equal(new[] { 0.5f, 2f, 0.5f, 2f }, sources.Select(s => s.pitch));

		AudioClip other = Clip("other");
		group.SetClipGroup(Group(false, Info(other, 1f)));
		AudioSource otherSource = sources.Single(s => s.clip == other);
		group.RefreshPlayback();
		// Right after the clip group changes, the new clip's source starts silent.
		Assert.Equal(0f, otherSource.volume);
		Player.Step(0.05f);
		group.RefreshPlayback();
		// Halfway through the 0.1-second fade the new source is at 0.75 while the old ones still
		// sound. After 0.11 seconds it is at full volume and the old sources have stopped.
		Assert.Equal(0.75f, otherSource.volume, 3);
		Assert.True(lowSource.volume > 0f);
		Player.Step(0.06f);
		group.RefreshPlayback();
		Assert.Equal(1f, otherSource.volume);
		Assert.False(lowSource.isPlaying || highSource.isPlaying);

		group.Stop();
		Assert.False(group.IsPlaying);
		Assert.DoesNotContain(sources, s => s.isPlaying);
	}

	[Fact]
	public void CrossfadeAudioSourceFadesBetweenTwoLoopingSources()
	{
		CrossfadeAudioSource crossfade = Spawn<CrossfadeAudioSource>(("m_crossfadeTime", 0.1f), ("m_volume", 0.8f));
		AudioSource[] sources = crossfade.GetComponentsInChildren<AudioSource>();
		AudioClip first = Clip("first"), second = Clip("second");
		crossfade.Play(first);
		Player.Run(6);
		AudioSource a = sources.Single(s => s.clip == first);
		Assert.Equal(0.8f, a.volume, 4);
		Assert.True(a.isPlaying && a.loop);

		crossfade.Play(second);
		AudioSource b = sources.Single(s => s.clip == second);
		Assert.Equal(0f, b.volume);
		// Three frames in, the new source is at 0.48, which is 60% of 0.8, and the old one is at
		// 0.32, the other 40%. Three more frames finish the fade and stop the old source.
		Player.Run(3);
		Assert.Equal(0.48f, b.volume, 3);
		Assert.Equal(0.32f, a.volume, 3);
		Player.Run(3);
		Assert.Equal(0.8f, b.volume);
		Assert.False(a.isPlaying);

		// The first pitch goes to the source now playing, the second to the other one.
		crossfade.SetPitch(1f, 1.5f);
		Assert.Equal(1f, b.pitch);
		Assert.Equal(1.5f, a.pitch);
		crossfade.Stop();
		Assert.False(b.isPlaying);

		crossfade.enabled = false;
		crossfade.enabled = true;
		// Re-enabling keeps the same two sources rather than adding more.
		Assert.Equal(2, crossfade.GetComponentsInChildren<AudioSource>().Length);
		crossfade.Play(first);
		Player.Run(3);
		crossfade.Play(second);
		Player.Run(3);
		Assert.True(b.isPlaying);
		Assert.Equal(0.48f, a.volume, 3);
	}

	[Fact]
	public void SoundFxPlayerPlaysPooledOneShotsAndFreesSilentSlots()
	{
		AudioClip shot = Clip("shot", 0.1f);
		AudioClipGroup group = Group(false, Info(shot, 1f, 0.8f));
		// The first play creates the 32-source pool. Slot 0 plays at the clip volume 0.8 times
		// 0.5, which is 0.4, with no spatial blend.
		SoundFxPlayer.Play(group, 0.5f);
		GameObject player = GameObject.Find("SoundFXPlayer");
		AudioSource[] sources = player.GetComponentsInChildren<AudioSource>();
		Assert.Equal(32, sources.Length);
		Assert.Same(shot, sources[0].lastOneShot);
		Assert.Equal(0.4f, sources[0].lastOneShotVolume, 4);
		Assert.Equal(0f, sources[0].spatialBlend);

		GameObject target = new GameObject("Target");
		target.transform.position = new Vector3(5, 0, 2);
		// Playing at a transform makes the next slot fully 3D, and after a step that source sits
		// at the target's position.
		SoundFxPlayer.Play(group, 1f, target.transform, 1f);
		Assert.Equal(1f, sources[1].spatialBlend);
		Player.Step(0.02f);
		Assert.Equal(new Vector3(5, 0, 2), sources[1].transform.position);

		// These 30 plays fill the remaining slots, so the play at 0.3 finds none free and no
		// source gets 0.24.
		for (int i = 0; i < 30; i++) { SoundFxPlayer.Play(group, 1f); }
		SoundFxPlayer.Play(group, 0.3f);
		Assert.DoesNotContain(sources, s => s.lastOneShotVolume == 0.3f * 0.8f);

		// By now the 0.1-second clips have ended, so slot 0 is free again and takes the play at
		// 0.3 times 0.8.
		Player.Run(12);
		SoundFxPlayer.Play(group, 0.3f);
		Assert.Equal(0.24f, sources[0].lastOneShotVolume, 4);
	}

	[Fact]
	public void MixerGroupsFillSnapshotsByNameAndSoftRolloffFalls()
	{
		MixerGroups groups = ScriptableObject.CreateInstance<MixerGroups>();
		AudioMixer music = new AudioMixer("Music", "On", "Off");
		AudioMixerSnapshot kept = new AudioMixer("Other", "On").FindSnapshot("On");
		// Snapshots left unset are found on the music mixer by name, while the one set in m_sfxOn
		// is returned as is.
		SetField(groups, "m_music", music);
		SetField(groups, "m_sfxOn", kept);
		Assert.Same(music.FindSnapshot("Off"), groups.Music_Off);
		Assert.Equal("On", groups.Music_On.name);
		Assert.Same(kept, groups.SFX_On);

		AnimationCurve rolloff = AudioHelper.SoftRolloff;
		Assert.Equal(1f, rolloff.Evaluate(0f));
		Assert.Equal(0f, rolloff.Evaluate(1f));
		Assert.InRange(rolloff.Evaluate(0.5f), 0.1f, 0.5f);
	}
}
