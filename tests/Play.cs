using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as the example host does, from a fresh engine, and plays it with the
/// host's commands.
/// </summary>
public abstract class Play {
	private readonly StringWriter output = new StringWriter();

	protected Play() {
		Console.SetOut(output);
		Engine.Reset();
		AllAds.isLoaded = false;
		GamePlayController.isOver = false;
		Host.Start();
	}

	protected static void Run(params string[] lines) {
		foreach (string line in lines) {
			Host.Run(line);
		}
	}

	/// <summary>A level of 3 deer, 2 bears, 4 rabbits and 1 rhino, by default with the hint already seen.</summary>
	protected static void StartLevel(string series = "Rifle", bool hintSeen = true) {
		if (hintSeen) {
			PlayerPrefs.SetString("Hint", "Done");
		}
		Run("pref string GPSeason Winter", "pref string GPSeries " + series, "pref float GPTime 125.7", "pref int GPDeers 3",
			"pref int GPBears 2", "pref int GPRabits 4", "pref int GPRhinos 1", "scene Game");
	}

	/// <summary>Main, as a level leaves it: the status, rewards and score in PlayerPrefs.</summary>
	protected static void Results(string status) {
		Run("pref string GameStatus " + status, "pref int CashReward 50", "pref int GoldReward 2", "pref int XpReward 3",
			"pref int LevelBonus 10", "pref int PlayerGameScore 77", "scene Main");
	}

	protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

	protected static string Text(string name, string parent = null) =>
		Engine.Objects.First(go => go.name == name && (parent == null || go.transform.parent.name == parent)).GetComponent<Text>().text;

	protected static bool Shown(string name) => Find<CanvasGroup>(name).alpha == 1f;

	protected static int Count(string name) => Engine.Objects.Count(go => go.name == name);

	/// <summary>What the game printed since the last call.</summary>
	protected string Printed() {
		string text = output.ToString();
		output.GetStringBuilder().Clear();
		return text;
	}
}
