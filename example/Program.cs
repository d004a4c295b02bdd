// The start: does the engine's part for the game's first scene, whose script is Patcher (the update
// check). It builds that scene's objects with Patcher's serialized fields set by name, as the engine's
// scene loader would, then runs frames until the main menu level is loaded; the game's log goes to the
// console. When a patch is offered, its notes are shown and the player's answer ("accept" or
// "decline", the first argument, else a line read from the console) is sent as the UI's click would be.
//
//     dotnet run --project example [accept|decline]
//
// The manifest is read from __testpatch.txt in the data folder (GAME_DATA_DIR) when that file exists.
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;

static class Program
{
	const float DT = 1f / 30f;

	static int Main(string[] args)
	{
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_DATA_DIR")))
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "game-data"));
		Console.WriteLine("Data folder: " + Application.persistentDataPath);

		// The first scene.
		GameObject root = new GameObject("Patcher");
		root.active = false;
		UIPanel acceptPanel = Make<UIPanel>("Accept Panel", root);
		UIPanel patchPanel = Make<UIPanel>("Patch Panel", root);
		UILabel notesLabel = Make<UILabel>("Notes Label", root);
		UILabel messageLabel = Make<UILabel>("Message Label", root);
		UISlider progressBar = Make<UISlider>("Progress Bar", root);
		Patcher patcher = root.AddComponent<Patcher>();
		Set(patcher, "acceptPanel", acceptPanel);
		Set(patcher, "patchPanel", patchPanel);
		Set(patcher, "notesLabel", notesLabel);
		Set(patcher, "messageLabel", messageLabel);
		Set(patcher, "progressBar", progressBar);
		root.active = true;

		bool answered = false;
		Stopwatch clock = Stopwatch.StartNew();
		while (Application.loadedLevelName != "MainMenu_SA") {
			if (clock.Elapsed.TotalSeconds > 60) {
				Console.WriteLine("No main menu after 60 s; stopping.");
				return 1;
			}
			Engine.RunFrame(DT);
			Thread.Sleep((int)(DT * 1000));
			if (!answered && acceptPanel.gameObject.active) {
				answered = true;
				Console.WriteLine("A patch is offered. Notes:\n" + notesLabel.text);
				string answer = args.Length > 0 ? args[0] : Ask();
				bool accept = answer != null && answer.Trim().StartsWith("a", StringComparison.OrdinalIgnoreCase);
				Console.WriteLine(accept ? "Player accepts the patch." : "Player declines the patch.");
				root.SendMessage(accept ? "OnPatchAccepted" : "OnPatchDeclined");
			}
		}
		Console.WriteLine("Main menu reached (last message: \"" + messageLabel.text + "\").");
		return 0;
	}

	static string Ask()
	{
		Console.Write("Install it? (accept/decline) ");
		return Console.ReadLine();
	}

	static T Make<T>(string name, GameObject parent) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	/// <summary>Sets a serialized field by name, as the scene loader does before Awake.</summary>
	static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}
}
