// Stand-in for the Unity 5 engine's player loop: frames, life-cycle messages, coroutines, copies,
// destruction and scene loading. Not Unity's code. Register, Frame, Release, Prefab, Reset, quit,
// Objects and Prefs are for the host program that does the engine's part; the game does not use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Advertisements;

namespace UnityEngine {

	public static class Engine {
		public const float FrameTime = 0.02f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static bool building;
		internal static float levelStart;
		private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		private static readonly List<Routine> routines = new List<Routine>();
		private static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
		private static string nextScene;
		private static int frame;

		/// <summary>Set when the game quits.</summary>
		public static bool quit;

		private class Routine {
			public MonoBehaviour owner;
			public string name;
			public IEnumerator body;
			public float at;
			public int frame;
			public bool done;
		}

		/// <summary>The builder makes the scene's objects, as the scene file would.</summary>
		public static void Register(string scene, Action builder) => scenes[scene] = builder;

		/// <summary>Takes the object and its children out of the scene, as a prefab asset.</summary>
		public static GameObject Prefab(GameObject go) {
			foreach (GameObject part in Tree(go)) {
				part.prefab = true;
				objects.Remove(part);
			}
			return go;
		}

		/// <summary>The active objects of the scene, parents before their children.</summary>
		public static IEnumerable<GameObject> Objects =>
			objects.Where(go => go.transform.parent == null).SelectMany(Tree).Where(go => go.activeInHierarchy);

		public static IEnumerable<KeyValuePair<string, object>> Prefs => PlayerPrefs.values;

		/// <summary>One frame in which the key goes up.</summary>
		public static void Release(KeyCode key) {
			Input.released.Add(key);
			Frame();
		}

		/// <summary>One frame: Start where due, Update, coroutines, then what waits for the frame's end.</summary>
		public static void Frame() {
			frame++;
			Time.unscaledTime += FrameTime;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			// What a Start creates starts in the same frame.
			List<MonoBehaviour> starting;
			while ((starting = Behaviours().Where(b => !b.started).ToList()).Count > 0) {
				foreach (MonoBehaviour behaviour in starting) {
					behaviour.started = true;
					Call(behaviour, "Start");
				}
			}
			foreach (MonoBehaviour behaviour in Behaviours().ToList().Where(b => b && b.gameObject.activeInHierarchy)) {
				Call(behaviour, "Update");
			}
			foreach (Routine routine in routines.ToList().Where(r => r.frame < frame && Time.time >= r.at - 0.0001f)) {
				Step(routine);
			}
			routines.RemoveAll(r => r.done);
			Input.released.Clear();
			DestroyDue();
			if (nextScene != null) {
				SwapScene();
			}
		}

		private static IEnumerable<MonoBehaviour> Behaviours() =>
			Objects.SelectMany(go => go.GetComponents<MonoBehaviour>()).Where(b => b.awoken);

		/// <summary>A fresh engine: no objects, no stored prefs, time at zero, ads as new.</summary>
		public static void Reset() {
			foreach (GameObject go in objects.ToList()) {
				Kill(go);
			}
			routines.Clear();
			doomed.Clear();
			nextScene = null;
			PlayerPrefs.DeleteAll();
			Time.time = Time.unscaledTime = Time.deltaTime = levelStart = 0f;
			Time.timeScale = 1f;
			Application.loadedLevelName = "";
			quit = false;
			Advertisement.Reset();
			Heyzap.HeyzapAds.Reset();
		}

		internal static void Load(string scene) {
			if (scenes.ContainsKey(scene)) {
				nextScene = scene;
			} else {
				Debug.Log("error: Scene '" + scene + "' couldn't be loaded");
			}
		}

		private static void SwapScene() {
			string scene = nextScene;
			nextScene = null;
			foreach (GameObject go in objects.Where(go => go.transform.parent == null && !go.kept).ToList()) {
				Kill(go);
			}
			Application.loadedLevelName = scene;
			levelStart = Time.time;
			building = true;
			scenes[scene]();
			building = false;
			foreach (GameObject go in objects.Where(go => go.transform.parent == null).ToList()) {
				Wake(go, false);
			}
			DestroyDue();
		}

		internal static IEnumerable<GameObject> Tree(GameObject go) =>
			new[] { go }.Concat(go.transform.children.ToList().SelectMany(child => Tree(child.gameObject)));

		/// <summary>Awake then OnEnable for each behaviour new to the scene; OnEnable alone for the others when enabling.</summary>
		internal static void Wake(GameObject go, bool enable) {
			if (building || go.prefab) {
				return;
			}
			foreach (MonoBehaviour behaviour in Tree(go).Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>())) {
				if (!behaviour.awoken) {
					behaviour.awoken = true;
					Call(behaviour, "Awake");
					Call(behaviour, "OnEnable");
				} else if (enable) {
					Call(behaviour, "OnEnable");
				}
			}
		}

		internal static MethodInfo Method(Type type, string name, int parameters) {
			for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType) {
				MethodInfo method = type.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
				if (method != null) {
					return method;
				}
			}
			return null;
		}

		/// <summary>Sends a message, if the behaviour has it; an exception is printed, as Unity's console would.</summary>
		internal static bool Call(MonoBehaviour behaviour, string name, object parameter = null) {
			MethodInfo method = parameter == null ? null : Method(behaviour.GetType(), name, 1);
			object[] arguments = method == null ? null : new[] { parameter };
			method = method ?? Method(behaviour.GetType(), name, 0);
			if (method == null) {
				return false;
			}
			try {
				method.Invoke(behaviour, arguments);
			} catch (TargetInvocationException e) {
				Report(e.InnerException);
			}
			return true;
		}

		internal static void Report(Exception e) => Debug.Log("error: " + e.GetType().Name + ": " + e.Message);

		internal static T Copy<T>(T original) where T : Object {
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = CopyTree((original as GameObject) ?? (original as Component).gameObject, null, map);
			root.name += "(Clone)";
			foreach (Component component in map.Values.OfType<Component>()) {
				Remap(component, map);
			}
			Wake(root, false);
			return (T)map[original];
		}

		private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			GameObject copy = (GameObject)source.Clone();
			copy.prefab = copy.kept = false;
			copy.components = new List<Component>();
			map[source] = copy;
			foreach (Component component in source.components) {
				Component part = (Component)component.Clone();
				if (part is MonoBehaviour behaviour) {
					behaviour.awoken = behaviour.started = false;
				}
				map[component] = part;
				copy.components.Add(part);
			}
			copy.transform.children = new List<Transform>();
			copy.transform.parentTransform = null;
			copy.transform.SetParent(parent);
			objects.Add(copy);
			foreach (Transform child in source.transform.children) {
				CopyTree(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		/// <summary>Fields that point inside the original point inside the copy.</summary>
		private static void Remap(Component component, Dictionary<Object, Object> map) {
			for (Type type = component.GetType(); type != typeof(Object); type = type.BaseType) {
				foreach (FieldInfo field in type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					object value = field.GetValue(component);
					if (value is Object target && map.TryGetValue(target, out Object mapped)) {
						field.SetValue(component, mapped);
					} else if (value is Object[] array && array.Any(map.ContainsKey)) {
						Array copy = (Array)array.Clone();
						for (int i = 0; i < array.Length; i++) {
							if (map.TryGetValue(array[i], out Object element)) {
								copy.SetValue(element, i);
							}
						}
						field.SetValue(component, copy);
					}
				}
			}
		}

		internal static void Destroy(Object obj, float delay) => doomed.Add((obj, Time.time + delay));

		private static void DestroyDue() {
			foreach ((Object obj, float at) entry in doomed.Where(d => d.at <= Time.time + 0.0001f).ToList()) {
				doomed.Remove(entry);
				Kill(entry.obj);
			}
		}

		private static void Kill(Object obj) {
			if (obj is GameObject go) {
				foreach (GameObject part in Tree(go)) {
					part.destroyed = true;
					part.components.ForEach(component => component.destroyed = true);
					objects.Remove(part);
				}
				go.transform.SetParent(null);
			} else if (obj is Component component) {
				component.destroyed = true;
				component.gameObject.components.Remove(component);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, string name, IEnumerator body) {
			Routine routine = new Routine { owner = owner, name = name, body = body };
			routines.Add(routine);
			Step(routine);
			return new Coroutine();
		}

		internal static void StopCoroutine(MonoBehaviour owner, string name) {
			routines.Where(r => r.owner == owner && r.name == name).ToList().ForEach(r => r.done = true);
		}

		/// <summary>Runs the coroutine to its next yield; WaitForSeconds waits game time, anything else a frame.</summary>
		private static void Step(Routine routine) {
			if (routine.done || !routine.owner) {
				routine.done = true;
				return;
			}
			routine.frame = frame;
			try {
				routine.done = !routine.body.MoveNext();
			} catch (Exception e) {
				Report(e);
				routine.done = true;
			}
			if (!routine.done) {
				routine.at = Time.time + ((routine.body.Current as WaitForSeconds)?.seconds ?? 0f);
			}
		}
	}
}
