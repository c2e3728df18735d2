using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the example's scenes with the example's own commands, as a player types them into it.
public static class Play {
	// A fresh start at a scene (no prefs, a fresh saves.xml), then the commands; returns what they printed.
	public static string Start(string scene, params string[] commands) {
		Scenes.Register();
		Scenes.Start(scene);
		return Run(commands);
	}

	// A level faded in, the player spawned and standing on Ground.
	public static string Level(string scene, params string[] commands) {
		// Sixty frames let the level fade in, then ten more settle the player once his feet touch
		// Ground.
		string shown = Start(scene, "frames 60", "touch gTrig Ground", "frames 10");
		return shown + Run(commands);
	}

	public static string Run(params string[] commands) {
		// Each command runs in order; those that print nothing are dropped, so the joined text has
		// no blank lines.
		return string.Join("\n", commands.Select(Commands.Run).Where(s => s != ""));
	}

	public static string Get(string obj, string component, string member) {
		return Commands.Run("get " + obj + " " + component + " " + member);
	}

	public static string Saves { get { return File.ReadAllText(Path.Combine(Application.dataPath, "saves.xml")); } }
}
