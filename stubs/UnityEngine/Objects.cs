// Stand-in for the Unity 5 engine's object model (UnityEngine): objects, game objects, components,
// behaviours and transforms. Not Unity's code; only what the game's scripts call. The frame loop,
// coroutines and scenes are in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Object {
		internal bool destroyed;

		public virtual string name { get; set; }

		/// <summary>A destroyed object equals null, as in Unity.</summary>
		public static bool operator ==(Object a, Object b) {
			bool aNull = a is null || a.destroyed;
			bool bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static implicit operator bool(Object obj) => obj != null;

		public override bool Equals(object other) => base.Equals(other);

		public override int GetHashCode() => base.GetHashCode();

		internal Object Clone() => (Object)MemberwiseClone();

		public static T Instantiate<T>(T original) where T : Object => Engine.Copy(original);

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			T copy = Engine.Copy(original);
			Transform transform = ((copy as GameObject) ?? (copy as Component).gameObject).transform;
			transform.position = position;
			transform.rotation = rotation;
			return copy;
		}

		public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);

		public static void DontDestroyOnLoad(Object target) => ((target as GameObject) ?? (target as Component).gameObject).kept = true;

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

		public static Object FindObjectOfType(Type type) =>
			Engine.Objects.SelectMany(go => go.components).FirstOrDefault(type.IsInstanceOfType);
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool kept;
		internal bool prefab;
		public string tag = "Untagged";

		/// <summary>Every object has a Transform, a RectTransform when that type is asked for.</summary>
		public GameObject(string name, params Type[] components) {
			this.name = name;
			AddComponent(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
			foreach (Type type in components.Where(type => type != typeof(RectTransform))) {
				AddComponent(type);
			}
			Engine.objects.Add(this);
		}

		public Transform transform => (Transform)components[0];

		public GameObject gameObject => this;

		public bool activeSelf => active;

		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>Activation wakes what has not woken yet and enables the rest.</summary>
		public void SetActive(bool value) {
			bool was = activeInHierarchy;
			active = value;
			if (!was && activeInHierarchy) {
				Engine.Wake(this, true);
			}
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type) {
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			if (Engine.objects.Contains(this) && !Engine.building && activeInHierarchy) {
				Engine.Wake(this, false);
			}
			return component;
		}

		/// <summary>Calls the method on every behaviour of this active object and its active children.</summary>
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			bool received = false;
			foreach (MonoBehaviour behaviour in Engine.Tree(this).Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<MonoBehaviour>())) {
				received |= Engine.Call(behaviour, methodName, parameter);
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.Log("error: BroadcastMessage " + methodName + " has no receiver!");
			}
		}

		/// <summary>
		/// A name is compared as it stands here, while Unity reads a name containing '/' as a path
		/// down the hierarchy.
		/// </summary>
		public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(go => go.name == name);

		/// <summary>
		/// Tags are not checked against a defined list in this stub: an unknown tag gives null
		/// here, or an empty array from FindGameObjectsWithTag, where Unity throws.
		/// </summary>
		public static GameObject FindWithTag(string tag) => Engine.Objects.FirstOrDefault(go => go.tag == tag);

		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Objects.Where(go => go.tag == tag).ToArray();
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
			gameObject.BroadcastMessage(methodName, parameter, options);
	}

	public class Transform : Component {
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		private Vector3 facing = new Vector3(0f, 0f, 1f);
		public Vector3 position;
		public Quaternion rotation;

		/// <summary>
		/// In this stub, forward is stored on its own, starts at (0, 0, 1) and never follows
		/// rotation, unlike Unity, which derives it from rotation.
		/// </summary>
		public Vector3 forward { get => facing; set => facing = value.normalized; }

		public Transform parent { get => parentTransform; set => SetParent(value); }

		/// <summary>
		/// worldPositionStays is ignored in this stub, and position is a plain field, so
		/// reparenting moves nothing and children do not follow their parent as they do in Unity.
		/// </summary>
		public void SetParent(Transform parent, bool worldPositionStays = true) {
			parentTransform?.children.Remove(this);
			parentTransform = parent;
			parent?.children.Add(this);
		}
	}

	public class RectTransform : Transform {
	}

	public class MonoBehaviour : Component {
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, null, routine);

		public Coroutine StartCoroutine(string methodName) =>
			Engine.StartCoroutine(this, methodName, (IEnumerator)Engine.Method(GetType(), methodName, 0).Invoke(this, null));

		public void StopCoroutine(string methodName) => Engine.StopCoroutine(this, methodName);

		public static void print(object message) => Debug.Log(message);
	}

	public sealed class Coroutine {
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
