// The start: does the Unity engine's part for the game's scripts. It registers a builder for each
// scene, loads "DORDANOR_Menu", runs frames at 30 a second of game time and reads commands from
// standard input, one a line (see README). At the end of input it quits the application.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		// By default save data goes in "savedata" under the current directory.
		string data = System.IO.Path.Combine(Directory.GetCurrentDirectory(), "savedata");
		for (int i = 0; i < args.Length; ++i)
		{
			switch (args[i])
			{
			// Each option consumes the next argument; an option given last with no value makes
			// args[++i] throw.
			case "--data": data = args[++i]; break;
			// Names are matched ignoring case, and an unknown name makes Enum.Parse throw.
			case "--billing": Managers.billing = (FigBillingService)Enum.Parse(typeof(FigBillingService), args[++i], true); break;
			case "--service": Managers.service = (FigSyncService)Enum.Parse(typeof(FigSyncService), args[++i], true); break;
			// Any other argument prints the usage and exits with code 2.
			default: Console.Error.WriteLine("usage: [--data DIR] [--billing Google|Amazon|Ouya] [--service GooglePlay|Swarm|None]"); return 2;
			}
		}
		Directory.CreateDirectory(data);
		// Set before Start so everything built there sees this data path.
		Application.persistentDataPath = data;
		// With rethrow off, the count in Engine.errorCount is what turns the exit code to 1.
		Engine.rethrow = false;
		Start();

		string line;
		// The loop ends at end of input or once the application has asked to quit.
		while (!Application.quitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			// Blank lines and lines starting with "#" are skipped and not echoed.
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			string result = Run(line);
			if (result != null) Console.Write(result);
		}
		Application.Quit();
		return Engine.errorCount > 0 ? 1 : 0;
	}

	/// <summary>A fresh player with both scenes registered, in the menu scene.</summary>
	public static void Start()
	{
		// Each call starts from a reset engine, loads the menu scene and runs two frames before
		// any command.
		Engine.Reset();
		Engine.scenes[MenuScene.name] = MenuScene.Build;
		Engine.scenes[GameScene.name] = GameScene.Build;
		Application.LoadLevel(MenuScene.name);
		Frames(2);
	}

	/// <summary>Runs one command; returns what it prints, or null.</summary>
	public static string Run(string inLine)
	{
		// A null separator splits on whitespace. Commands that read w[1] or w[2] throw when those
		// words are missing.
		string[] w = inLine.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		switch (w[0])
		{
		case "frames":
			Frames(int.Parse(w[1]));
			return null;
		case "tap":
			FigButton b = FindButton(w[1]);
			if (b == null) return "no active button " + w[1] + "\n";
			// The centre of the button's collider is projected through the HUD camera; the press
			// lasts one frame and the release another, so each tap costs two frames.
			Vector3 at = FigHUDCamera.camInstance.WorldToScreenPoint(b.collider.bounds.center);
			Input.SetPointer(at, true);
			Frames(1);
			Input.SetPointer(at, false);
			Frames(1);
			return null;
		case "touch":
		case "move":
			Input.SetPointer(new Vector2(float.Parse(w[1]), float.Parse(w[2])), true);
			Frames(1);
			return null;
		case "untouch":
			// Releases the pointer where it was last placed.
			Input.SetPointer(Input.mousePosition, false);
			Frames(1);
			return null;
		case "key":
		case "keyup":
			// "key" presses the key and "keyup" releases it, each followed by one frame.
			Input.SetKey(w[1], w[0] == "key");
			Frames(1);
			return null;
		case "axis":
			Input.SetAxis(w[1], float.Parse(w[2]));
			Frames(1);
			return null;
		case "app":
			switch (w[1])
			{
			case "pause": Engine.Broadcast("OnApplicationPause", true); break;
			case "resume": Engine.Broadcast("OnApplicationPause", false); break;
			case "focus": Engine.Broadcast("OnApplicationFocus", true); break;
			case "unfocus": Engine.Broadcast("OnApplicationFocus", false); break;
			}
			Frames(1);
			return null;
		case "screen":
			return Screenshot();
		default:
			return "unknown command " + w[0] + "\n";
		}
	}

	public static void Frames(int n)
	{
		// Stops early once quit is requested, so fewer than n frames may run.
		for (int i = 0; i < n && !Application.quitRequested; ++i) Engine.Step();
	}

	public static FigButton FindButton(string inGameID)
	{
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(FigButton)))
		{
			FigButton b = (FigButton)o;
			// Returns the first match in FindObjectsOfType order whose gameID is equal and whose
			// component is enabled; gameIDs are not unique.
			if (b.gameID == inGameID && b.enabled) return b;
		}
		return null;
	}

	/// <summary>What the renderer would draw: menus, visible text, buttons and the camera.</summary>
	public static string Screenshot()
	{
		StringBuilder s = new StringBuilder();
		s.AppendLine("scene: " + Application.loadedLevelName);
		List<string> menus = new List<string>();
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(FigMenu))) menus.Add(((FigMenu)o).name);
		s.AppendLine("menus: " + string.Join(", ", menus));
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(FigSpriteLabel)))
		{
			FigSpriteLabel l = (FigSpriteLabel)o;
			// Null, empty and whitespace-only text is skipped; newlines print as " | ".
			if (!string.IsNullOrEmpty(l.text) && l.text.Trim().Length > 0) s.AppendLine("label " + LabelPath(l.transform) + ": " + l.text.Replace("\n", " | "));
		}
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(FigButton)))
		{
			FigButton b = (FigButton)o;
			// Each button is listed with a highlighted mark and a disabled mark where they apply.
			s.AppendLine("button " + b.gameID + (b.highlighted ? " [highlighted]" : "") + (b.buttonEnabled ? "" : " [disabled]"));
		}
		DORDANOR_PlayerCamera cam = DORDANOR_PlayerCamera.instance;
		if (cam != null)
			s.AppendLine("camera: target " + (cam.targetObj == null ? "none" : cam.targetObj.name) + " at " + cam.transform.position + " zoom " + cam.zoom.ToString("F2"));
		return s.ToString();
	}

	static string LabelPath(Transform t)
	{
		// The path climbs until a node's parent is a root without FigMenu or the node has no
		// parent. A Text label under Credits under Menus under HUD prints as "Menus/Credits/Text".
		return t.parent == null || t.parent.GetComponent<FigMenu>() == null && t.parent.parent == null ? t.name : LabelPath(t.parent) + "/" + t.name;
	}
}
