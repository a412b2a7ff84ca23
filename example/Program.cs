/*
 * Runs the game from the console: Main reads its option pairs, Start sets up Engine, registers the
 * scenes and loads "main", and then each input line goes to Command until input ends or Command
 * returns false. Command splits the line on spaces and switches on the first word. A click either
 * takes coordinates or looks up its label among the Button entries of Engine.Drawn. Clicks, keys
 * and touches run two frames afterwards, while send, whose optional argument goes through
 * Argument, runs none.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Linq;

/// <summary>
/// Does the engine's part: registers the scenes, loads "main", runs frames and reads typed
/// commands, one a line.
/// </summary>
public static class Host {
	
	/// <summary>
	/// Scenes.Register runs before LoadLevel because it is what pairs "main" with its builder.
	/// </summary>
	public static void Start(RuntimePlatform platform, string prefsFile, int width, int height) {
		Engine.Reset();
		Engine.SetPlatform(platform);
		Engine.SetScreen(width, height);
		Engine.SetPrefsFile(prefsFile);
		Scenes.Register();
		Application.LoadLevel("main");
		Engine.Frame();
	}
	
	/// <summary>Carries out one command; false for quit. A click, key or touch is the next frame's
	/// input, and one more frame follows so that the screen shows what it did.</summary>
	public static bool Command(string line) {
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		// Words after the first, rejoined with single spaces and stripped of quotes at both ends:
		// where "Main Camera" gives Main Camera.
		string rest = string.Join(" ", words.Skip(1)).Trim('"');
		switch (words[0]) {
		case "frames":
			Engine.Frames(words.Length > 1 ? int.Parse(words[1]) : 1);
			break;
		case "click":
			float x, y;
			// Exactly two words after click, the first a number, mean coordinates; the second is
			// then read with Parse and throws if it is not a number.
			if (words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)) {
				y = float.Parse(words[2], CultureInfo.InvariantCulture);
			} else {
				int k = 1;
				// With at least two words after click, a last word that is a whole number is the
				// index K: click Play 2 gives K 2 and label Play, while click Start Game keeps K 1
				// and label Start Game. A failed TryParse leaves k at 0, so the else sets it back
				// to 1.
				if (words.Length > 2 && int.TryParse(words[words.Length - 1], out k)) rest = string.Join(" ", words.Skip(1).Take(words.Length - 2));
				else k = 1;
				// Skip(k - 1) makes K count from 1; a K of 0 or below skips nothing and picks the
				// first match.
				GUI.Drawn button = Engine.Drawn.Where(d => d.kind == "Button" && d.content == rest).Skip(k - 1).FirstOrDefault();
				if (button == null) {
					Console.WriteLine("No button \"" + rest + "\" on the screen");
					return true;
				}
				x = button.rect.center.x;
				y = button.rect.center.y;
			}
			Engine.Click(x, y);
			Engine.Frames(2);
			break;
		case "key":
			Engine.Key(rest);
			Engine.Frames(2);
			break;
		case "touch":
			Engine.Touch(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture),
				words.Length > 3 ? float.Parse(words[3], CultureInfo.InvariantCulture) : 0f);
			Engine.Frames(2);
			break;
		case "send":
			GameObject target = GameObject.Find(words[1]);
			if (target == null) {
				Console.WriteLine("No object \"" + words[1] + "\"");
				return true;
			}
			Engine.SendMessage(target, words[2], words.Length > 3 ? Argument(string.Join(" ", words.Skip(3)).Trim('"')) : null);
			break;
		case "where":
			GameObject go = Engine.Find(rest);
			Console.WriteLine(go == null ? "No object \"" + rest + "\"" : rest + " at " + go.transform.position + (go.activeInHierarchy ? ", active" : ", inactive"));
			break;
		case "screen":
			foreach (GUI.Drawn d in Engine.Drawn) Console.WriteLine("  " + d);
			break;
		case "quit":
			return false;
		default:
			Console.WriteLine("Commands: frames N, click NAME [K], click X Y, key NAME, touch X Y [DX], send OBJECT METHOD [ARG], where NAME, screen, quit");
			break;
		}
		return true;
	}
	
	// A message's argument: true or false, a whole number, else the text.
	static object Argument(string text) {
		bool b;
		int i;
		// Tried in this order: true or false becomes a bool, 42 an int, and 4.5 stays text.
		if (bool.TryParse(text, out b)) return b;
		if (int.TryParse(text, out i)) return i;
		return text;
	}
	
	public static void Main(string[] args) {
		RuntimePlatform platform = RuntimePlatform.IPhonePlayer;
		string prefs = null;
		int width = 1024, height = 768;
		// Options come in pairs; an unknown flag is skipped together with its value, and a lone
		// trailing word is ignored.
		for (int i = 0; i + 1 < args.Length; i += 2) {
			if (args[i] == "--platform") platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[i + 1]);
			else if (args[i] == "--prefs") prefs = args[i + 1];
			else if (args[i] == "--screen") {
				string[] size = args[i + 1].Split('x');
				width = int.Parse(size[0]);
				height = int.Parse(size[1]);
			}
		}
		Start(platform, prefs, width, height);
		string line;
		while ((line = Console.ReadLine()) != null && Command(line)) { }
	}
}
