/*
 * Tests the UI toolkit through real frames and simulated mouse input. The first test covers how a
 * UIElement's position sets a texture's rect, and a button that is pressed but released off
 * itself. It also drags a slider and shows that focus held by another control blocks a drag. The
 * second covers localised and stay-inactive textures and the blinking hint. It then checks layout
 * after a screen size change, the inventory slide and the progress bar width, and the full-screen
 * rect behind a confirm popup. The third covers the FocusManager: the order in which competing
 * requests win, that focus once given is held, and that it empties only after every holder
 * releases it.
 */
using UnityEngine;
using Xunit;

public class ToolkitTests : GameTest
{
	// Job 22: UI toolkit
	[Fact]
	public void Job22_ButtonsSliderAndBlockingRect()
	{
		GUITexture top = new GameObject("TopLevel").AddComponent<GUITexture>(); // a root with no parent
		top.texture = new Texture2D(10, 10);
		top.gameObject.AddComponent<UIElement>().position = new Vector2(100, 50);
		Engine.RunFrame();
		// The rect takes its origin from the UIElement position and its size from the texture:
		// position (100, 50) and a 10 by 10 texture give (100, 50, 10, 10).
		Assert.Equal(new Rect(100, 50, 10, 10), top.pixelInset);
		UIButton play = Obj("PlayButton").GetComponent<UIButton>();
		Vector2 p = player.Locate("PlayButton").Value;
		Input.SetMouse(p, true);
		Engine.RunFrames(2);
		Assert.Equal(ButtonState.Pressed, play.GetState());
		// Releasing 30 pixels to the right of the button cancels the press, so the button goes
		// back to Idle and the main menu stays open.
		Input.SetMouse(p + new Vector2(30, 0), false);
		Engine.RunFrames(2);
		Assert.Equal(ButtonState.Idle, play.GetState());
		Assert.Equal(PopupType.MainMenu, OpenPopup);

		NewGame();
		Tap("IngameMenuButton");
		Assert.Equal("Menu", Find<UITextLine>().guitxt.text);
		UIButtonSlider slider = Find<UIButtonSlider>();
		Assert.Equal(1, slider.currentSliderValue);
		Drag("Handle", "BackToMenuButton");
		// Dragging the handle onto the back button moves the slider from 1 to 4, with the handle
		// at (0, 300).
		Assert.Equal(4, slider.currentSliderValue);
		Assert.Equal(new Vector2(0, 300), slider.handleUIElement.position);
		UIButton back = Obj("BackToMenuButton").GetComponent<UIButton>();
		FocusManager.RequestFocus(back, FocusPriority.UIObject);
		FocusManager.HandleFocus();
		Tap("Handle"); // the focus is held elsewhere, so this press starts no drag
		// The drag is made while the back button holds the focus, so the slider must stay at 4.
		Input.SetMouse(new Vector2(100, 100), true);
		Engine.RunFrames(2);
		Input.SetMouse(new Vector2(100, 150), true);
		Engine.RunFrames(2);
		Input.SetMouse(new Vector2(100, 150), false);
		Engine.RunFrames(2);
		Assert.Equal(4, slider.currentSliderValue);
		Assert.Equal(PopupType.IngameMenu, OpenPopup);
		// A tap on a box while the in-game menu is open leaves the camera at the overview.
		Tap("BoxCat");
		Wait(1.2f);
		Assert.True(CameraControl.GetInstance().IsAtTarget(CameraControl.GetInstance().overviewTarget));
	}

	// Localised and stay-inactive textures, blinking, alignment and scaling to the screen, the
	// bar's slide, the progress bar and the full-screen rect.
	[Fact]
	public void LayoutAnimationAndTextures()
	{
		GameObject logo = Obj("Logo");
		Assert.Same(Resources.Load("logo/title_en"), logo.guiTexture.texture);
		Assert.True(GUI.drawnTextures > 0);
		// The logo is made inactive for good before the game starts, and is expected to be gone
		// after the return to the menu.
		logo.GetComponent<StayInactive>().SetReallyActive(false);
		NewGame();
		GameObject hint = Find<UIBlinking>().blinkingObject;
		bool shown = hint.active;
		// Half a second is enough for the hint to toggle between shown and hidden at least once.
		Wait(0.5f);
		Assert.NotEqual(shown, hint.active);

		UnityEngine.Screen.width = 2732;
		UnityEngine.Screen.height = 1536;
		Wait(0.1f);
		// At 2732 by 1536 the buttons are 120 pixels square at y 1396, so their top edge sits at
		// 1516, 20 short of the height. The border spans the full width at the top, 1456 + 80 =
		// 1536.
		Assert.Equal(new Rect(20, 1396, 120, 120), Obj("IngameMenuButton").guiTexture.pixelInset);
		Assert.Equal(new Rect(502, 1396, 120, 120), Obj("ShopButton").guiTexture.pixelInset);
		Assert.Equal(new Rect(0, 1456, 2732, 80), Obj("Border").guiTexture.pixelInset);
		UnityEngine.Screen.width = 1024;
		UnityEngine.Screen.height = 768;
		Wait(0.1f);

		FlyTo("BoxCat");
		UIElement bag = Obj("Inventory").GetComponent<UIElement>();
		Tap("InventoryToggleButton");
		Assert.Equal(new Vector2(0, -130), bag.offset);
		Tap("InventoryToggleButton");
		Assert.Equal(Vector2.zero, bag.offset);
		UIProgressBar bar = Find<UIProgressBar>();
		Assert.True(bar.fill > 0);
		// The bar's width is 300 times its fill, compared to three decimal places.
		Assert.Equal(300 * bar.fill, bar.guiTexture.pixelInset.width, 3);

		Tap("ShopButton");
		Tap("RestoreButton");
		// The rect behind the confirm popup matches the 1024 by 768 screen restored earlier.
		Assert.Equal(new Rect(0, 0, 1024, 768), Find<FullscreenRect>().guiTexture.pixelInset);
		Tap("NoButton");
		Tap("IngameMenuButton");
		Tap("BackToMenuButton");
		Assert.NotNull(Obj("UIMenu"));
		Assert.Null(Obj("Logo"));
	}

	[Fact]
	public void FocusGoesToHigherPriorityThenZIndexAndIsHeld()
	{
		UIButton play = Obj("PlayButton").GetComponent<UIButton>();
		UIButton help = Obj("HelpButton").GetComponent<UIButton>();
		UIButton news = Obj("NewsButton").GetComponent<UIButton>();
		// From three requests in one frame the test expects news to win, and both play, with a
		// lower z of 1, and help, with High priority, to stay Idle.
		FocusManager.RequestFocus(play, FocusPriority.UIObject, 1);
		FocusManager.RequestFocus(help, FocusPriority.High, 50);
		FocusManager.RequestFocus(news, FocusPriority.UIObject, 2);
		FocusManager.HandleFocus();
		Assert.Equal(ButtonState.Pressed, news.GetState());
		Assert.Equal(ButtonState.Idle, play.GetState());
		Assert.Equal(ButtonState.Idle, help.GetState());
		// Once news holds the focus, a later request from play with z 99 is still refused.
		FocusManager.RequestFocus(play, FocusPriority.UIObject, 99);
		FocusManager.HandleFocus();
		Assert.Equal(ButtonState.Idle, play.GetState());
		// Releasing a control that holds no focus leaves the focus with news; only releasing news
		// empties it.
		FocusManager.ReleaseFocus(play);
		Assert.False(FocusManager.IsFocusEmpty());
		FocusManager.ReleaseFocus(news);
		Assert.True(FocusManager.IsFocusEmpty());
	}
}
