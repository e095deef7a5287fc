/*
 * Checks sound output through the log that the test harness keeps of played sounds and through the
 * AudioSources of the menu music and two atmosphere channels. One test follows the atmosphere from
 * the shelter into a box and back, then the random ambient sounds and the return of the menu
 * music. The other checks that a sound with several clips picks between them.
 */
using UnityEngine;
using Xunit;

public class SoundTests : GameTest
{
	static AudioSource Atmo(int i) { return Obj("_AtmoSound" + i).audio; }

	// Job 21: sound
	[Fact]
	public void Job21_SoundsMusicAtmosphereAndRandomSounds()
	{
		AudioSource music = Obj("_MainMenuMusic").audio;
		NewGame();
		Assert.Contains("play sound: buttonclick\n", log.ToString());
		Assert.Contains("play sound: popup_open_quest\n", log.ToString());
		// In a new game the menu music is stopped and at volume 0, and the shelter atmosphere
		// plays on channel 0.
		Assert.False(music.isPlaying);
		Assert.Equal(0f, music.volume);
		Assert.True(Atmo(0).isPlaying);
		Assert.Equal("atmo_shelter", Atmo(0).clip.name);

		FlyTo("BoxDog");
		Tap("OkButton");
		Assert.Contains("AtmoArea: -1 -> 0)", log.ToString());
		Assert.False(Atmo(0).isPlaying);
		Assert.Equal("atmo_kennel", Atmo(1).clip.name);
		Assert.Equal(0.8f, Atmo(1).volume);
		FlyBack();
		// Straight after flying back, both channels play and channel 0 is partway up, so the
		// crossfade is still running; a second later it has finished.
		Assert.True(Atmo(0).isPlaying && Atmo(1).isPlaying);
		Assert.InRange(Atmo(0).volume, 0.01f, 0.99f);
		Wait(1);
		Assert.Equal("atmo_shelter", Atmo(0).clip.name);
		Assert.Equal(1f, Atmo(0).volume);
		Assert.False(Atmo(1).isPlaying);

		// Ten seconds is expected to be enough for at least one random bird or bark sound.
		Wait(10);
		Assert.Matches("play sound: random_(bird|bark)\n", log.ToString());
		Tap("IngameMenuButton");
		Tap("BackToMenuButton");
		Wait(1);
		Assert.True(music.isPlaying);
		Assert.Equal(1f, music.volume);
		Assert.False(Atmo(0).isPlaying || Atmo(1).isPlaying);
	}

	[Fact]
	public void SoundWithSeveralClipsPicksOneAtRandom()
	{
		// Twenty plays make it likely that each of the two feed clips is picked at least once,
		// which the assertions need.
		for (int i = 0; i < 20; i++)
			SoundPlayer.Instance.Play(SoundPlayer.ESound.Feed);
		SoundPlayer.Instance.Play(SoundPlayer.ESound.Hint, Vector3.zero);
		Assert.Contains("play sound: feed_1\n", log.ToString());
		Assert.Contains("play sound: feed_2\n", log.ToString());
		Assert.Contains("play sound: hint\n", log.ToString());
	}
}
