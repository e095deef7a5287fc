/*
 * Runs the stroke minigame on the cat's box through the shared helpers and checks what it changes
 * on the animal afterwards. With a brush enabled the minigame shows the brush background. It then
 * raises furcare and marks the cat brushed, and afterwards the camera and the brush item are back
 * in place. Without a brush it shows the stroke background, raises attitude instead, and leaves
 * the brushed flag unset. Going back to the menu during a game must leave the menu camera targeted
 * and no inventory behind.
 */
using UnityEngine;
using Xunit;

public class StrokeTests : GameTest
{
	// Job 11: stroke and brush
	[Fact]
	public void Job11_BrushingFillsTheBarAndAppliesTheBrush()
	{
		NewGame();
		Assert.Null(GameObject.Find("BrushButton"));
		// Enabling only the cat brush's template id is what makes the button start the brush
		// variant.
		Save.enabledItems = new[] { Item("CatBrush").template.id };
		FlyTo("BoxCat");
		WaitForStrokeButtons();
		Animal cat = Box("BoxCat").GetAnimal();
		Assert.Equal(AnimalTargetType.Pose, ((AnimalTarget)cat.GetFollower().target).type);
		int furcare = cat.props.properties.furcare;

		Tap("BrushButton");
		Wait(1.2f);
		StrokeMinigame game = Find<StrokeMinigame>();
		Assert.True(Obj("BgBrush").active);
		StrokeUntilDone(cat);
		Wait(1.5f);

		Assert.Null(MinigameManager.GetActiveGame());
		Assert.True(game == null);
		Assert.True(cat.props.gotBrushedToday);
		// Brushing adds 3 to furcare, capped at 10: a furcare of 9 ends at 10, one of 4 at 7.
		Assert.Equal(System.Math.Min(10, furcare + 3), cat.props.properties.furcare);
		// The achievement data keeps the total stroke distance, which has to reach at least 4.
		Assert.True(Save.achievementData.totalStrokeDistance >= 4);
		Assert.True(CameraControl.GetInstance().IsAtTarget(Box("BoxCat").GetComponent<CameraTarget>()));
		Assert.True(Item("CatBrush").transform.parent.gameObject.active);
	}

	// Without an enabled brush the brush button strokes; stroking applies its own properties.
	// Going back to the main menu during a stroke game leaves the camera and the items there.
	[Fact]
	public void StrokingWithoutABrushAppliesTheStrokePropertiesAndTheMenuEndsIt()
	{
		NewGame();
		FlyTo("BoxCat");
		WaitForStrokeButtons();
		Animal cat = Box("BoxCat").GetAnimal();
		int attitude = cat.props.properties.attitude;

		Tap("BrushButton");
		Wait(1.2f);
		Assert.True(Obj("BgStroke").active);
		StrokeUntilDone(cat);

		Assert.False(cat.props.gotBrushedToday);
		// Stroking adds 2 to attitude, capped at 10: an attitude of 6 ends at 8.
		Assert.Equal(System.Math.Min(10, attitude + 2), cat.props.properties.attitude);

		Wait(1.5f);
		WaitForStrokeButtons();
		Tap("BrushButton");
		Wait(1.2f);
		// The quit happens while the second minigame is running.
		SaveAndQuit();
		Assert.Same(Obj("MenuCamera").GetComponent<CameraTarget>(), CameraControl.GetInstance().currentTarget);
		Assert.Null(CameraControl.GetInstance().nextTarget);
		Assert.Null(Obj("Inventory"));
	}
}
