using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Heyzap;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs the player's commands: scene, pref, call, key, wait, ad, show and prefs. A line that cannot
/// run prints one error line. Words in double quotes may hold spaces.
/// </summary>
public static class Host {

	public static void Start() {
		Scenes.Register();
		Load("Main");
	}

	public static void Run(string line) {
		string[] words = Regex.Matches(line, "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToArray();
		if (words.Length == 0) {
			return;
		}
		try {
			switch (words[0]) {
				case "scene": Load(words[1]); break;
				case "pref": Pref(words[1], words[2], words[3]); break;
				case "call": Call(words[1], words[2], words.Skip(3).ToArray()); break;
				case "key": Engine.Release(Enum.Parse<KeyCode>(words[1])); break;
				case "wait": Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
				case "ad": Ad(words[1], words[2]); break;
				case "show": Show(); break;
				case "prefs":
					foreach (var pref in Engine.Prefs) {
						Console.WriteLine(pref.Key + " = " + Convert.ToString(pref.Value, CultureInfo.InvariantCulture));
					}
					break;
				default: throw new ArgumentException("unknown command");
			}
		} catch (Exception e) {
			Console.WriteLine("error: " + line + ": " + (e.InnerException ?? e).Message);
		}
	}

	/// <summary>The scene is swapped at the end of a frame; its Start runs in the next.</summary>
	private static void Load(string scene) {
		SceneManager.LoadScene(scene);
		Engine.Frame();
		Engine.Frame();
	}

	private static void Wait(float seconds) {
		for (int i = (int)Math.Round(seconds / Engine.FrameTime); i > 0; i--) {
			Engine.Frame();
		}
	}

	private static void Pref(string type, string key, string value) {
		if (type == "int") {
			PlayerPrefs.SetInt(key, int.Parse(value));
		} else if (type == "float") {
			PlayerPrefs.SetFloat(key, float.Parse(value, CultureInfo.InvariantCulture));
		} else if (type == "string") {
			PlayerPrefs.SetString(key, value);
		} else {
			throw new ArgumentException("unknown type " + type);
		}
	}

	/// <summary>A button or script calls a public method; an IEnumerator is started as a coroutine.</summary>
	private static void Call(string objectName, string methodName, string[] args) {
		GameObject target = GameObject.Find(objectName);
		if (target == null) {
			throw new ArgumentException("no active object " + objectName);
		}
		foreach (Component component in target.GetComponents<Component>()) {
			MethodInfo method = component.GetType().GetMethods().FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
			if (method == null) {
				continue;
			}
			object[] values = method.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
			object result = method.Invoke(component, values);
			if (result is IEnumerator routine) {
				((MonoBehaviour)component).StartCoroutine(routine);
			} else if (method.ReturnType != typeof(void)) {
				Console.WriteLine(methodName + ": " + result);
			}
			Engine.Frame();
			return;
		}
		throw new ArgumentException("no method " + methodName + " on " + objectName);
	}

	/// <summary>What the viewer does: at the next Unity ad, or delivered now to the Heyzap listener.</summary>
	private static void Ad(string network, string outcome) {
		if (network == "unity") {
			Advertisement.next = outcome == "none" ? null : Enum.Parse<ShowResult>(outcome);
		} else if (network == "heyzap") {
			HeyzapAds.noFill = outcome == "none";
			if (outcome != "none") {
				HZIncentivizedAd.Deliver(outcome);
			}
		} else {
			throw new ArgumentException("unknown ad network " + network);
		}
	}

	/// <summary>Every active text, image fill and visible canvas group, by name and parent.</summary>
	private static void Show() {
		foreach (GameObject go in Engine.Objects.ToList()) {
			string where = go.name + " (" + (go.transform.parent == null ? "-" : go.transform.parent.name) + ")";
			foreach (Component component in go.GetComponents<Component>()) {
				if (component is Text text) {
					Console.WriteLine(where + ": \"" + text.text + "\"" + (text.alpha < 1f ? " faded" : ""));
				} else if (component is Image image) {
					Console.WriteLine(where + ": fill " + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
				} else if (component is CanvasGroup group && group.alpha > 0f) {
					Console.WriteLine(where + ": shown");
				}
			}
		}
	}
}
