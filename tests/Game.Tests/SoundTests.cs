/*
 * Builds a SoundManager on a root with Music and SFX children inside Engine.Build. It then checks
 * per-category volume, pitch, pause and resume, and how long each sound object lives across
 * frames.
 */
using UnityEngine;
using Xunit;

/// <summary>F8: SoundManager on the audio stand-in.</summary>
public class SoundTests : TestBase
{
	static SoundManager Manager()
	{
		SoundManager sound = null;
		Engine.Build(delegate
		{
			GameObject root = new GameObject("SoundManager");
			new GameObject("Music").transform.parent = root.transform;
			new GameObject("SFX").transform.parent = root.transform;
			sound = root.AddComponent<SoundManager>();
		});
		return sound;
	}

	[Fact]
	public void VolumesPauseResumeAndPitchGoByCategory()
	{
		SoundManager sound = Manager();
		sound.SetMusicVol(0f);
		sound.SetSFXVol(0.4f);
		// A music volume of 0 reads back as 0.01, while the SFX volume of 0.4 reaches the SFX - 3D
		// category unchanged.
		Assert.Equal(0.01f, AudioController.GetCategoryVolume("Music"));
		Assert.Equal(0.4f, AudioController.GetCategoryVolume("SFX - 3D"));

		sound.PlayMusic("BGM - Retry");
		Assert.Equal("Music", sound.audioObject.transform.parent.name);
		AudioObject loop = sound.PlaySFX("Worm - Move Loop");
		AudioObject hit = sound.PlaySFX("Worm - Hit");
		// Pitch applies only to effects: the loop gets 1.5 and the music stays at 1.
		sound.SetSFXPitch(1.5f);
		Assert.Equal(1.5f, loop.pitch);
		Assert.Equal(1f, sound.audioObject.pitch);

		sound.PauseMusic();
		sound.PauseAllSounds();
		Assert.False(sound.isMusicPlaying());
		// Pausing all sounds sets SFX to 0; ResumeMusic brings back both 0.4 and the music's 0.01.
		Assert.Equal(0f, AudioController.GetCategoryVolume("SFX"));
		sound.ResumeMusic();
		Assert.True(sound.isMusicPlaying());
		Assert.Equal(0.4f, AudioController.GetCategoryVolume("SFX"));
		Assert.Equal(0.01f, AudioController.GetCategoryVolume("Music"));

		// After 40 frames the one-shot hit is destroyed and reads as null, while the loop lasts
		// until StopSFX plus one frame.
		Frames(40);
		Assert.True(hit == null);
		Assert.False(loop == null);
		sound.StopSFX("Worm - Move Loop");
		Frames(1);
		Assert.True(loop == null);
	}
}
