// The start: plays the engine host's part. It builds the scene (Scene.cs), runs the engine stand-in's
// frames and reads one command a line from standard input (see the README).
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main ()
	{
		Scene.Build ();
		Engine.Frame ();
		string line;
		// Reading ends at end of input or once the game has asked to quit.
		while (! Engine.quit_called && (line = Console.ReadLine ()) != null)
		{
			// At most two parts, so an argument keeps its inner spaces.
			string[] words = line.Trim ().Split (new[] {' '}, 2);
			string argument = words.Length > 1 ? words [1].Trim () : "";
			switch (words [0])
			{
				// A blank line runs no frame.
				case "":
					continue;
				case "wait":
					if (float.TryParse (argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
						Engine.Run (seconds);
					else
						Say ("wait takes seconds: " + line);
					break;
				case "click":
					GameObject target = GameObject.Find (argument);
					if (target == null)
						Say ("nothing to click at " + argument);
					else
						Engine.Click (target);
					Engine.Frame ();
					break;
				case "tap":
					Engine.Tap ();
					Engine.Frame ();
					break;
				case "press":
					Engine.Press (argument);
					Engine.Frame ();
					// Pressing a text that this frame did not draw as a button only warns.
					if (! Engine.gui_drawn.Contains ("[" + argument + "]"))
						Say ("no button " + argument);
					break;
				case "key":
					// Case matters, and a number such as 27 parses even when no key has that
					// value.
					if (Enum.TryParse (argument, out KeyCode key))
						Engine.Key (key);
					else
						Say ("unknown key " + argument);
					Engine.Frame ();
					break;
				case "show":
					// A frame runs first, so the GUI listed is the current one.
					Engine.Frame ();
					Show ();
					break;
				default:
					Say ("unknown command: " + line);
					Engine.Frame ();
					break;
			}
		}
	}

	static void Say (string text)
	{
		Console.WriteLine ("? " + text);
	}
	// What the screen shows: the GUI of the last frame, the active texts and menu buttons, the music.
	static void Show ()
	{
		foreach (string item in Engine.gui_drawn)
			Console.WriteLine ("GUI " + item);
		foreach (GameObject go in Engine.objects)
		{
			if (! go.activeInHierarchy)
				continue;
			TextMesh text = go.GetComponent<TextMesh> ();
			if (text != null && text.text != "")
				Console.WriteLine (Path (go.transform) + ": " + text.text.Replace ("\n", " "));
			if (go.GetComponent<MenuButton> () != null)
			{
				List<string> shown = new List<string> ();
				foreach (GameObject child in Engine.objects)
					if (child.transform.parent == go.transform && child.activeSelf)
						shown.Add (child.name);
				Console.WriteLine (Path (go.transform) + (shown.Count > 0 ? " [" + string.Join (", ", shown) + "]" : ""));
			}
		}
		Console.WriteLine ("Music: " + (Camera.main.audio.isPlaying ? "playing" : "stopped"));
	}
	static string Path (Transform t)
	{
		return t.parent == null ? t.name : Path (t.parent) + "/" + t.name;
	}
}
