using Xunit;

public class PopupTests : GameTest
{
	static MenuController Menu { get { return Game.GetMenuController(); } }

	// Job 19: popups
	[Fact]
	public void Job19_PopupsAnimatePauseAndHideWorldTexts()
	{
		NewGame();
		UITextField name = Box("BoxCat").GetComponentInChildren<NameText>().GetComponent<UITextField>();
		DayCycle day = Game.GetDayCycle();
		Tap("IngameMenuButton");
		Tap("HelpButton");
		Assert.Equal(PopupType.HelpPopup, OpenPopup);
		Assert.Contains("text: Tap a box to visit an animal.", Screen());
		Assert.False(name.render);
		Assert.Null(Obj("IngameMenuButton"));
		float time = day.accumulatedMs;
		Wait(1);
		Assert.Equal(time, day.accumulatedMs);
		Tap("CloseButton");
		Assert.Equal(PopupType.None, OpenPopup);
		Assert.True(name.render);
		Assert.NotNull(Obj("IngameMenuButton"));
		Wait(1);
		Assert.True(day.accumulatedMs > time);

		Menu.Notify("Hello");
		UIElement slide = Menu.GetPopup().GetComponent<UIElement>();
		Wait(0.1f);
		Assert.InRange(slide.offset.y, -790, -10);
		Wait(0.3f);
		Assert.Equal(0, slide.offset.y);
		Assert.Contains("text: Hello", Screen());
		Menu.OnClosePopup(null);
		Wait(0.1f);
		Assert.InRange(slide.offset.y, -790, -10);
		Assert.Equal(PopupType.Notify, OpenPopup);
		Wait(0.3f);
		Assert.Equal(PopupType.None, OpenPopup);
	}

	// In the main menu, news and Renvefen world show their texts and closing returns to the main
	// menu without the in-game UI.
	[Fact]
	public void MainMenuPopupsReturnToTheMainMenu()
	{
		Tap("NewsButton");
		Assert.Contains("text: New in the shelter: dogs!", Screen());
		Tap("CloseButton");
		Assert.Equal(PopupType.MainMenu, OpenPopup);
		Wait(0.5f);
		Tap("RenvefenWorldButton");
		Assert.Equal(PopupType.RenvefenWorld, OpenPopup);
		Assert.Contains("text: Discover more games from Renvefen World.", Screen());
		Tap("CloseButton");
		Assert.Equal(PopupType.MainMenu, OpenPopup);
		Assert.Null(Obj("IngameMenuButton"));
	}

	// A second notice reuses the open one; a confirm without a No callback keeps closing on No and
	// sends Yes to its target.
	[Fact]
	public void NotifyReusesItsPopupAndConfirmRoutesYes()
	{
		NewGame();
		Menu.Notify("First");
		Popup notice = Menu.GetPopup();
		Menu.Notify("Second");
		Wait(0.5f);
		Assert.Same(notice, Menu.GetPopup());
		string screen = Screen();
		Assert.Contains("text: Second", screen);
		Assert.DoesNotContain("text: First", screen);
		Tap("OkButton");
		Assert.Equal(PopupType.None, OpenPopup);
		Menu.Confirm("Sure?", Obj("Game"), "RestorePurchases", string.Empty);
		Wait(0.5f);
		Tap("NoButton");
		Assert.Equal(PopupType.None, OpenPopup);
		Menu.Confirm("Sure?", Obj("Game"), "RestorePurchases", string.Empty);
		Wait(0.5f);
		Tap("YesButton");
		Assert.Equal(PopupType.Shop, OpenPopup);
	}

	// The premium introduction opens the first time the camera reaches a premium box, never for a
	// standard one, and not again after a reload.
	[Fact]
	public void PremiumIntroductionShowsOncePerType()
	{
		NewGame();
		FlyTo("BoxCat");
		Assert.Equal(PopupType.None, OpenPopup);
		FlyBack();
		FlyTo("BoxDog");
		Assert.Equal(PopupType.QuestDialog, OpenPopup);
		Assert.Contains("text: Dogs need food, water and a lot of play outside.", Screen());
		Tap("OkButton");
		FlyBack();
		Tap("IngameMenuButton");
		Tap("BackToMenuButton");
		Tap("PlayButton");
		Wait(1);
		Tap("Slot1Button");
		FlyTo("BoxDog");
		Assert.Equal(PopupType.None, OpenPopup);
		Assert.Equal(new[] { AnimalType.Dog }, Save.seenPremiumIntroductions);
	}
}
