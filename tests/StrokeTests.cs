using UnityEngine;
using Xunit;

public class StrokeTests : GameTest
{
	/// <summary>Strokes left and right across the animal until the game ends (or 60 strokes).</summary>
	static void StrokeUntilDone(Animal animal)
	{
		for (int i = 0; i < 60 && MinigameManager.GetActiveGame() != null; i++)
		{
			Vector3 c = Camera.main.WorldToScreenPoint(animal.transform.position);
			Input.SetMouse(new Vector2(c.x - 60, c.y), false);
			Engine.RunFrame();
			Input.SetMouse(new Vector2(c.x - 60, c.y), true);
			Engine.RunFrames(2);
			for (int x = -50; x <= 60; x += 10)
			{
				Input.SetMouse(new Vector2(c.x + x, c.y), true);
				Engine.RunFrame();
			}
			Input.SetMouse(new Vector2(c.x + 60, c.y), false);
			Engine.RunFrame();
		}
	}

	static void WaitForStrokeButtons()
	{
		for (int i = 0; i < 300 && !Obj("UIIngame").transform.FindChild("StrokeButtons").FindChild("BrushButton").gameObject.active; i++)
			Engine.RunFrame();
	}

	// Job 11: stroke and brush
	[Fact]
	public void Job11_BrushingFillsTheBarAndAppliesTheBrush()
	{
		NewGame();
		Assert.Null(GameObject.Find("BrushButton"));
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
		Assert.Equal(System.Math.Min(10, furcare + 3), cat.props.properties.furcare);
		Assert.True(Save.achievementData.totalStrokeDistance >= 4);
		Assert.True(CameraControl.GetInstance().IsAtTarget(Box("BoxCat").GetComponent<CameraTarget>()));
		Assert.True(Item("CatBrush").transform.parent.gameObject.active);
	}

	// Without an enabled brush the brush button strokes; stroking applies its own properties.
	[Fact]
	public void StrokingWithoutABrushAppliesTheStrokeProperties()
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
		Assert.Equal(System.Math.Min(10, attitude + 2), cat.props.properties.attitude);
	}
}
