using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the start does: the start's scene, input through the stand-in, frames run.
/// Every test checks that the game logged no error.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "petworld-test-" + Guid.NewGuid().ToString("N"));
	protected readonly StringWriter log = new StringWriter();
	protected readonly Player player;

	/// <summary>The machine's locale the game starts with.</summary>
	protected virtual string Locale { get { return "en_US.UTF-8"; } }

	protected GameTest()
	{
		Debug.output = log;
		Environment.SetEnvironmentVariable("LC_ALL", Locale);
		Java.BillingItemStore.ClearPaid();
		// Like Unity's, the achievements' static scroll position outlives a scene; each test starts at the top.
		typeof(AchievementsPopup).GetField("scrollY", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0f);
		player = new Player(dataDir, log);
	}

	public virtual void Dispose()
	{
		string errors = string.Join("\n", log.ToString().Split('\n').Where(l => l.StartsWith("Error:")));
		Engine.Reset();
		Debug.output = Console.Out;
		Directory.Delete(dataDir, true);
		Assert.True(errors.Length == 0, errors);
	}

	protected void Tap(string name) { Assert.True(player.Tap(name), "nothing to tap: " + name); }
	protected void Drag(string from, string to) { Assert.True(player.Drag(from, to), "cannot drag " + from + " to " + to); }
	protected static void Wait(float seconds) { Engine.RunSeconds(seconds); }

	/// <summary>An error the game must have logged; Dispose does not count it.</summary>
	protected void ExpectError(string message)
	{
		Assert.Contains("Error: " + message, log.ToString());
		log.GetStringBuilder().Replace("Error: " + message, "(expected) " + message);
	}

	/// <summary>What `show` prints.</summary>
	protected string Screen()
	{
		StringWriter w = new StringWriter();
		Player.Show(w);
		return w.ToString();
	}

	protected static T Find<T>() where T : Component { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }
	protected static GameObject Obj(string name) { return GameObject.Find(name); }
	protected static AnimalBox Box(string name) { return Obj(name).GetComponent<AnimalBox>(); }
	protected static SaveData Save { get { return Game.GetSaveData(); } }
	protected static PopupType OpenPopup { get { Popup p = Game.GetMenuController().GetPopup(); return p == null ? PopupType.None : p.type; } }
	protected static Item Item(string name) { return Inventory.GetItems().First(i => i.transform.parent.name == name); }

	/// <summary>Plays from the main menu into a new game and closes the first quest's dialog.</summary>
	protected void NewGame()
	{
		Tap("PlayButton");
		Wait(1);
		Tap("OkButton");
	}

	/// <summary>Taps a box or shelf and waits until the camera is there.</summary>
	protected void FlyTo(string name)
	{
		Tap(name);
		Wait(1.2f);
	}

	/// <summary>Strokes left and right across the animal until the game ends (or 60 strokes).</summary>
	protected static void StrokeUntilDone(Animal animal)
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

	protected static void WaitForStrokeButtons()
	{
		for (int i = 0; i < 300 && !Obj("UIIngame").transform.FindChild("StrokeButtons").FindChild("BrushButton").gameObject.active; i++)
			Engine.RunFrame();
	}

	/// <summary>Saves through the in-game menu and goes back to the main menu.</summary>
	protected void SaveAndQuit()
	{
		Tap("IngameMenuButton");
		Wait(1);
		Tap("BackToMenuButton");
		Wait(1);
	}

	protected void PlaySlot(int slot)
	{
		Tap("PlayButton");
		Wait(1);
		Tap("Slot" + slot + "Button");
		Wait(1);
	}

	protected void FlyBack()
	{
		Tap("SwipeUpButton");
		Wait(1.2f);
	}
}
