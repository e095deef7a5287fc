using System;
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
	// Job 01: boot
	[Fact]
	public void Job01_BootStartsInTheMainMenu()
	{
		Assert.Equal(PopupType.MainMenu, OpenPopup);
		Assert.Contains("text: Play", Screen());
		CameraControl cc = CameraControl.GetInstance();
		Assert.Same(Obj("MenuCamera").GetComponent<CameraTarget>(), cc.currentTarget);
		Assert.True(Obj("_MainMenuMusic").audio.isPlaying);
		Assert.Equal("en", LocaManager.GetLocale());
		Assert.False(Find<HUDFPS>().enabled);
	}

	// The machine's locale is mapped ("at" is German), validated (an unsupported one keeps "en")
	// and its loca file loads.
	[Fact]
	public void LocaleIsMappedValidatedAndLoaded()
	{
		Environment.SetEnvironmentVariable("LC_ALL", "at_AT.UTF-8");
		new Player(dataDir, log);
		Assert.Equal("de", LocaManager.GetLocale());
		Assert.Contains("text: Spielen", Screen());
		Environment.SetEnvironmentVariable("LC_ALL", "fr_FR.UTF-8");
		new Player(dataDir, log);
		Assert.Equal("en", LocaManager.GetLocale());
		Assert.Contains("text: Play", Screen());
	}
}
