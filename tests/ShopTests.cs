/*
 * Exercises the shop through the shared GameTest helpers, checking the ItemStore's product
 * amounts, the state of each buy button, the shop pages and the counter on the shop button. The
 * first test follows one player session: paging, an unpaid purchase, a paid one, a restore, and a
 * restart with the network off. The second feeds restore messages straight to the ItemStore object
 * and checks how amounts add up, how they go down, and that the saved prefs string holds no
 * product id in plain text. It also checks that the amounts come back after a reload.
 */
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
	/// <summary>
	/// Looked up on every access rather than cached, so it reads whichever ItemStore Find returns
	/// at that moment, including after a new Player is created.
	/// </summary>
	static ItemStore Store { get { return Find<ItemStore>(); } }

	static UIButton BuyButton(string product)
	{
		// A product's buy button is found as a UIButton under the object named Button_ plus the
		// product's display name.
		return Obj("Button_" + product).GetComponentInChildren<UIButton>();
	}

	// Job 18: shop
	[Fact]
	public void Job18_ShopListsBuysRestoresAndCountsUnread()
	{
		NewGame();
		// The counter starts at 3 and is expected to drop by one per product gained: to 2 after
		// the kennel purchase and to 1 after the restore.
		Assert.Equal("3", Obj("CounterText").GetComponent<UITextField>().text);
		Tap("ShopButton");
		string page = Screen();
		Assert.Contains("text: Dogs move into your shelter.\n", page);
		Assert.Contains("text: 1.99\n", page);
		// The star pack is not on the first page; it shows two pages on, and one page back shows
		// the dogs at 0.99.
		Assert.DoesNotContain("A bag of stars", page);
		Tap("NextPageButton");
		Tap("NextPageButton");
		Assert.Contains("text: 0.49\ntext: A bag of stars for decorations.\n", Screen());
		Tap("PrevPageButton");
		Assert.Contains("text: 0.99\ntext: Dogs", Screen());

		// The foal product was never marked paid, so the tap leaves its amount at 0 and its button
		// back at Idle.
		Tap("Button_Foal paddock/BuyButton");
		Assert.Equal(0, Store.GetProductAmount("petworld.foals"));
		Assert.Equal(ButtonState.Idle, BuyButton("Foal paddock").GetState());

		Java.BillingItemStore.MarkPaid("petworld.dogs");
		// The press is done by hand so that one frame after release the status text can be read
		// before the purchase completes during the wait.
		Vector2 p = player.Locate("Button_Dog kennel/BuyButton").Value;
		Input.SetMouse(p, true);
		Engine.RunFrames(2);
		Input.SetMouse(p, false);
		Engine.RunFrame();
		Assert.Equal("Please wait...", Obj("statusText").GetComponent<UITextField>().text);
		Wait(0.5f);
		Assert.Equal(1, Store.GetProductAmount("petworld.dogs"));
		Assert.Equal(ButtonState.Disabled, BuyButton("Dog kennel").GetState());
		Assert.Contains("text: Bought\ntext: Dogs", Screen());
		Tap("CloseButton");
		Wait(0.5f);
		Assert.Equal("2", Obj("CounterText").GetComponent<UITextField>().text);

		Java.BillingItemStore.MarkPaid("petworld.stars");
		Tap("ShopButton");
		// Restore asks for confirmation first and goes back to the shop popup once Yes is tapped.
		Tap("RestoreButton");
		Assert.Equal(PopupType.Confirm, OpenPopup);
		Assert.Contains("text: Restore your purchases?", Screen());
		Tap("YesButton");
		Assert.Equal(PopupType.Shop, OpenPopup);
		Assert.Equal(1, Store.GetProductAmount("petworld.stars"));
		Tap("NextPageButton");
		Assert.Equal(ButtonState.Disabled, BuyButton("Star pack").GetState());
		Tap("CloseButton");
		Wait(0.5f);
		Assert.Equal("1", Obj("CounterText").GetComponent<UITextField>().text);

		// A restart without network: the shop says so, and the bought kennel stays bought.
		Application.internetReachability = NetworkReachability.NotReachable;
		// Reachability is a global setting, so the finally block puts it back for the tests that
		// follow.
		try
		{
			// A new Player reloads from dataDir, so the kennel can only show as Bought if the
			// purchase was saved.
			new Player(dataDir, log);
			Tap("ShopButton");
			Assert.Contains("text: The shop is offline.", Screen());
			Assert.Contains("text: Bought\ntext: Dogs", Screen());
		}
		finally
		{
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}
	}

	[Fact]
	public void SavedPurchasesAreEncryptedAndConsumablesCount()
	{
		NewGame();
		GameObject store = Obj("ItemStore");
		// The unknown id is ignored. Across both messages the dogs stay at 1 while the stars reach
		// 2, which is the consumable counting the test name refers to.
		store.SendMessage("OnRestoreTransactions", "petworld.dogs;petworld.stars;unknown");
		store.SendMessage("OnRestoreTransactions", "petworld.dogs;petworld.stars;petworld.foals");
		Engine.RunFrame();
		Assert.Null(Obj("ShopCounter"));
		Assert.Equal(1, Store.GetProductAmount("petworld.dogs"));
		Assert.Equal(2, Store.GetProductAmount("petworld.stars"));
		Assert.Equal(0, Store.GetProductAmount("unknown"));
		Store.OnReduceItemAmount("petworld.stars", 1);
		Store.OnReduceItemAmount("petworld.stars", -1);
		Assert.Equal(1, Store.GetProductAmount("petworld.stars"));
		// The product ids must not appear in plain text in the string saved under ItemStore.
		Assert.DoesNotContain("petworld", PlayerPrefs.GetString("ItemStore"));

		// After a reload the amounts must come back from the saved data as they were before the
		// reload.
		new Player(dataDir, log);
		Assert.Equal(1, Store.GetProductAmount("petworld.dogs"));
		Assert.Equal(1, Store.GetProductAmount("petworld.stars"));
		Store.OnReduceItemAmount("petworld.stars", -1);
		Assert.Equal(0, Store.GetProductAmount("petworld.stars"));
	}
}
