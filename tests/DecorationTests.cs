/*
 * Drives the decoration shop through taps and direct DecorationManager calls. It checks stars
 * spent, the bitmask of bought pieces and the buy button's state. It also checks which decoration
 * objects exist after the shop closes or the game reloads.
 */
using UnityEngine;
using Xunit;

public class DecorationTests : GameTest
{
	// Job 17: decoration shop
	[Fact]
	public void Job17_DecorationShopBrowsesAndBuysWithStars()
	{
		NewGame();
		// Seven stars cover the 3-star fountain but not the 8-star bench, so the button's state
		// changes from page to page.
		Save.stars = 7;
		Tap("DecoShopButton");
		Assert.Contains("text: Fountain\nPrice: 3 stars", Screen());
		UIButton buy = Obj("BuyButton").GetComponent<UIButton>();
		Assert.Equal(ButtonState.Idle, buy.GetState());
		Tap("PrevButton");
		Assert.Contains("text: Bench\nPrice: 8 stars", Screen());
		Assert.NotNull(Obj("DecoBench"));
		// The bench costs 8 stars against 7, so the button is disabled and the tap below leaves
		// the bitmask at 0; its preview object exists only while it is browsed.
		Assert.Equal(ButtonState.Disabled, buy.GetState());
		Tap("BuyButton");
		Assert.Equal(0, Save.decoBitmask);
		Tap("NextButton");
		Assert.Contains("text: Fountain", Screen());
		Tap("BuyButton");
		// 7 - 3 = 4 stars remain and the fountain sets bit 0, so the mask becomes 1, and owning it
		// disables the button.
		Assert.Equal(4, Save.stars);
		Assert.Equal(1, Save.decoBitmask);
		Assert.Equal(ButtonState.Disabled, buy.GetState());
		Tap("NextButton");
		Assert.Contains("text: Tree\nPrice: 5 stars", Screen());
		Assert.Equal(ButtonState.Disabled, buy.GetState());
		Tap("CloseButton");
		Assert.Equal(PopupType.None, OpenPopup);
		Assert.NotNull(Obj("DecoFountain"));
		// After closing, only the bought piece remains in the scene.
		Assert.Null(Obj("DecoTree"));
		Assert.Null(Obj("DecoBench"));
	}

	[Fact]
	public void DecorationPriceIsCheckedAgainAndBoughtPiecesLoadWithTheSave()
	{
		NewGame();
		Save.stars = 4;
		// Buy checks the price itself: index 1 fails with 4 stars, and index 0 then leaves 4 - 3 =
		// 1.
		DecorationManager.Buy(1);
		Assert.Equal(0, Save.decoBitmask);
		DecorationManager.Buy(0);
		Assert.Equal(1, Save.stars);
		// A fresh Player reads the same data directory, so loading slot 1 must bring back the
		// fountain and the star count.
		new Player(dataDir, log);
		Tap("PlayButton");
		Tap("Slot1Button");
		Assert.NotNull(Obj("DecoFountain"));
		Assert.Null(Obj("DecoTree"));
		Assert.Equal(1, Save.stars);
	}
}
