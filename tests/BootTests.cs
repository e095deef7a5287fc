using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
	// Job 1: boot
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
}
