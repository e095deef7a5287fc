// The start: builds the scene, runs frames and turns typed commands into input.
//   tap NAME            press and release on an object (a UI element or a world object)
//   drag NAME NAME      press on the first, move in steps to the second, release there
//   wait SECONDS        run frames for that much game time
//   show                print the open popup and the texts drawn this frame
//   # ...               a comment
// Commands come one a line from the file named on the command line, or from standard input.
// --data DIR sets where saves and player prefs live (default: ./data).
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string data = "data";
		string script = null;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--data" && i + 1 < args.Length)
				data = args[++i];
			else
				script = args[i];
		}

		Player player = new Player(Path.GetFullPath(data), Console.Out);
		TextReader input = script == null ? Console.In : new StreamReader(script);
		string line;
		while ((line = input.ReadLine()) != null)
			player.Run(line);
		return 0;
	}
}

/// <summary>Runs the game as the start does; the tests drive it the same way.</summary>
public class Player
{
	TextWriter output;

	public Player(string dataDir, TextWriter output)
	{
		this.output = output;
		Directory.CreateDirectory(dataDir);
		Application.persistentDataPath = dataDir;
		Application.dataPath = dataDir;
		SceneBuilder.Build();
		Engine.RunSeconds(1f);
	}

	public void Run(string line)
	{
		line = line.Trim();
		if (line.Length == 0 || line.StartsWith("#"))
			return;

		string[] words = line.Split(new[] { ' ' }, 2);
		string rest = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0])
		{
		case "tap":
			Tap(rest);
			break;
		case "drag":
			string[] names = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (names.Length == 2)
				Drag(names[0], names[1]);
			else
				output.WriteLine("usage: drag NAME NAME");
			break;
		case "wait":
			Engine.RunSeconds(float.Parse(rest, CultureInfo.InvariantCulture));
			break;
		case "show":
			Show(output);
			break;
		default:
			output.WriteLine("unknown command: " + line);
			break;
		}
	}

	public bool Tap(string name)
	{
		Vector2? p = Locate(name);
		if (p == null)
			return false;
		Press(p.Value);
		Release(p.Value);
		return true;
	}

	public bool Drag(string from, string to)
	{
		Vector2? a = Locate(from), b = Locate(to);
		if (a == null || b == null)
			return false;
		Press(a.Value);
		const int steps = 10;
		for (int i = 1; i <= steps; i++)
		{
			Input.SetMouse(Vector2.Lerp(a.Value, b.Value, i / (float)steps), true);
			Engine.RunFrame();
		}
		Engine.RunFrame();
		Release(b.Value);
		return true;
	}

	static void Press(Vector2 p)
	{
		Input.SetMouse(p, false);
		Engine.RunFrame();
		Input.SetMouse(p, true);
		Engine.RunFrames(2);
	}

	static void Release(Vector2 p)
	{
		Input.SetMouse(p, false);
		Engine.RunSeconds(0.5f);
	}

	public static void Show(TextWriter output)
	{
		MenuController menu = (MenuController)UnityEngine.Object.FindObjectOfType(typeof(MenuController));
		Popup popup = menu == null ? null : menu.GetPopup();
		output.WriteLine("popup: " + (popup == null ? PopupType.None : popup.type));
		foreach (string text in GUI.drawnTexts)
			output.WriteLine("text: " + text);
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(GUIText)))
		{
			GUIText t = (GUIText)o;
			if (t.enabled && !string.IsNullOrEmpty(t.text))
				output.WriteLine("text: " + t.text);
		}
	}

	/// <summary>
	/// The screen point of the named object (a path such as "Parent/Child" narrows it): the centre
	/// of its GUITexture, or its collider's centre through the main camera; failing both, the
	/// same for what lies below it. Of several such objects the last made wins.
	/// </summary>
	public Vector2? Locate(string name)
	{
		string[] path = name.Split('/');
		Vector2? found = null;
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
		{
			Transform t = (Transform)o;
			if (Matches(t, path))
				found = PointOf(t) ?? found;
		}
		if (found == null)
			output.WriteLine("nothing to touch named " + name);
		return found;
	}

	static bool Matches(Transform t, string[] path)
	{
		for (int i = path.Length - 1; i >= 0; i--, t = t.parent)
			if (t == null || t.name != path[i])
				return false;
		return true;
	}

	static Vector2? PointOf(Transform t)
	{
		if (!t.gameObject.active)
			return null;
		GUITexture g = t.GetComponent<GUITexture>();
		if (g != null && g.enabled && g.pixelInset.width > 0)
			return g.pixelInset.center;
		BoxCollider c = t.GetComponent<BoxCollider>();
		if (c != null && c.enabled)
			return Camera.main.WorldToScreenPoint(t.position + c.center);
		foreach (Transform child in t)
		{
			Vector2? p = PointOf(child);
			if (p != null)
				return p;
		}
		return null;
	}
}
