using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Does Unity's part for the game: starts the first scene, runs the frames and passes on the
/// player's typed commands (tap, hold, release, wait, tilt, look, quit).
/// </summary>
public static class Host
{
	public const string Help = "commands: tap NAME, hold NAME, release NAME, wait SECONDS, tilt X, look, quit";
	/// <summary>
	/// Keyed by lowercased name; holding the same name again replaces the entry.
	/// </summary>
	static readonly Dictionary<string, tk2dButton> held = new Dictionary<string, tk2dButton>();

	public static void Start(string saveFolder)
	{
		Engine.Reset();
		Engine.SaveFolder = saveFolder;
		held.Clear();
		Scenes.Register();
		Engine.LoadLevel("gamestart");
		Engine.Frame(Engine.FixedStep);
	}

	/// <summary>Runs one typed command; false once the player quits.</summary>
	public static bool Do(string line)
	{
		// A count of 2 keeps everything after the verb as one argument, so a button name may
		// contain spaces.
		string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		string arg = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0].ToLowerInvariant())
		{
			case "tap":
				Press(arg, true);
				break;
			case "hold":
				Press(arg, false);
				break;
			case "release":
				tk2dButton button;
				if (held.TryGetValue(arg.ToLowerInvariant(), out button))
				{
					held.Remove(arg.ToLowerInvariant());
					button.Release();
					Engine.Frame(Engine.FixedStep);
				}
				else Debug.Log("not holding " + arg);
				break;
			case "wait":
				Engine.Step(Number(arg));
				break;
			case "tilt":
				Input.acceleration = new Vector3(Number(arg), 0, 0);
				break;
			case "look":
				Debug.Log(Look());
				break;
			case "quit":
				return false;
			default:
				Debug.Log(Help);
				break;
		}
		return true;
	}

	static float Number(string text)
	{
		float value;
		// Unreadable text gives 0, so "wait x" runs no frames and "tilt x" sets zero tilt.
		return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
	}

	static void Press(string name, bool release)
	{
		tk2dButton button = Buttons().FirstOrDefault(b => string.Equals(b.name, name, StringComparison.OrdinalIgnoreCase));
		if (button == null)
		{
			Debug.Log("no button '" + name + "' on screen");
			return;
		}
		button.Press();
		Engine.Frame(Engine.FixedStep);
		if (release)
		{
			button.Release();
			Engine.Frame(Engine.FixedStep);
		}
		else held[name.ToLowerInvariant()] = button;
	}

	/// <summary>The scene's name, the texts on screen and the buttons that can be pressed.</summary>
	public static string Look()
	{
		IEnumerable<string> texts = OnScreen<EasyFontTextMesh>().Where(t => t.Text.Length > 0).Select(t => t.name + ": " + t.Text.Replace("\n", " / "));
		return "scene: " + Application.loadedLevelName + "\n  " + string.Join("\n  ", texts) + "\n  buttons: " + string.Join(", ", Buttons().Select(b => b.name));
	}

	public static List<tk2dButton> Buttons() { return OnScreen<tk2dButton>(); }

	// Active, not shrunk to nothing, and inside what some camera sees.
	public static List<T> OnScreen<T>() where T : Component
	{
		List<Camera> cameras = UnityEngine.Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().ToList();
		List<T> found = new List<T>();
		foreach (T c in UnityEngine.Object.FindObjectsOfType(typeof(T)))
		{
			Vector3 scale = c.transform.lossyScale, p = c.transform.position;
			if (Mathf.Abs(scale.x) < 0.01f || Mathf.Abs(scale.y) < 0.01f) continue;
			// The half-width is 1.6 times orthographicSize and the half-height is
			// orthographicSize: with size 5 and a camera at the origin, a position counts if x is
			// within ±8 and y within ±5.
			if (cameras.Any(cam => Mathf.Abs(p.x - cam.transform.position.x) <= cam.orthographicSize * 1.6f && Mathf.Abs(p.y - cam.transform.position.y) <= cam.orthographicSize)) found.Add(c);
		}
		return found;
	}
}
