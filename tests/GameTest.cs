/*
 * Base for game tests that each get a new save folder, collect engine log messages in their own
 * list and start the host on that folder; disposal deletes the folder. Helpers send host commands
 * by name, read on-screen text and buttons, and write story saves. Parallel runs are turned off
 * because the host and the engine log are shared statics.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example host does, with a fresh save folder, and drives it with the
/// host's own commands.
/// </summary>
public abstract class GameTest : IDisposable
{
	/// <summary>
	/// The GUID's "N" form has no dashes, so each test's folder name is unique.
	/// </summary>
	protected readonly string saves = Path.Combine(Path.GetTempPath(), "cargame-" + Guid.NewGuid().ToString("N"));
	protected readonly List<string> log = new List<string>();

	protected GameTest()
	{
		Engine.Log = log.Add;
		Host.Start(saves);
	}

	public void Dispose()
	{
		// The folder is deleted recursively, and only here, so Restart keeps earlier saves.
		if (Directory.Exists(saves)) Directory.Delete(saves, true);
	}

	protected static Main main { get { return Main.GetSingle(); } }
	protected static string Scene { get { return Application.loadedLevelName; } }

	protected void Do(params string[] commands)
	{
		foreach (string command in commands) Host.Do(command);
	}

	/// <summary>The program starts again on the same save folder.</summary>
	protected void Restart()
	{
		Host.Start(saves);
	}

	protected static string Text(string name)
	{
		// Returns null when no text of that name is on screen; if several match, the first wins.
		EasyFontTextMesh text = Host.OnScreen<EasyFontTextMesh>().FirstOrDefault(t => t.name == name);
		return text == null ? null : text.Text;
	}

	protected static bool Shows(string button)
	{
		return Host.Buttons().Any(b => b.name == button);
	}

	protected static T Find<T>() where T : Component
	{
		return (T)UnityEngine.Object.FindObjectsOfType(typeof(T)).FirstOrDefault();
	}

	protected static CarData Car { get { return main.carselect.nowCar; } }

	/// <summary>A story save at that level, as Main.Save writes it.</summary>
	protected void SeedStory(int level, int money)
	{
		ES2.Save(3, "story.txt?tag=attack");
		ES2.Save(money, "story.txt?tag=money");
		ES2.Save(0, "story.txt?tag=carid");
		ES2.Save(level, "story.txt?tag=nowlevel");
		ES2.Save(true, "story.txt?tag=leanplay");
	}

	protected void StoryGarage()
	{
		Do("tap story", "wait 1", "tap garage", "wait 1");
	}

	protected void ChampionshipGarage(int level)
	{
		// The level number is appended to the button name, so ChampionshipGarage(2) taps "level2".
		Do("tap championship", "wait 1", "tap level" + level, "tap garage", "wait 1");
	}

	protected void StartRace()
	{
		Do("tap go", "wait 2", "tap gotit", "wait 1");
	}

	protected void Drive(float seconds)
	{
		Do("hold gas", "wait " + seconds, "release gas");
	}
}
