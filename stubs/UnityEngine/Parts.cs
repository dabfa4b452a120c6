// Stand-in for the Unity 5 parts that the game's objects carry (UnityEngine, UnityEngine.UI): UI
// texts and images, canvas groups, particle systems, audio, a rigidbody, and navigation on flat
// ground at height 0. Nothing is drawn or heard. Not Unity's code; only what the game's scripts call.
using System;

namespace UnityEngine.UI {

	public class Graphic : Component {
		private float fadeFrom = 1f;
		private float fadeTo = 1f;
		private float fadeStart;
		private float fadeLength;
		public Color color = Color.white;

		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) {
			fadeFrom = this.alpha;
			fadeTo = alpha;
			fadeStart = Time.unscaledTime;
			fadeLength = duration;
		}

		/// <summary>The faded alpha; it reaches the target once the fade's duration has passed.</summary>
		public float alpha {
			get {
				float done = fadeLength <= 0f ? 1f : (Time.unscaledTime - fadeStart) / fadeLength;
				return done >= 0.9999f ? fadeTo : fadeFrom + (fadeTo - fadeFrom) * done;
			}
		}
	}

	public class Text : Graphic {
		public string text = "";
	}

	public class Image : Graphic {
		public float fillAmount = 1f;
	}
}

namespace UnityEngine {

	public class CanvasGroup : Component {
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}

	public class ParticleSystem : Component {
		public bool isPlaying { get; private set; }

		public void Play(bool withChildren = true) => isPlaying = true;

		public void Stop(bool withChildren = true) => isPlaying = false;
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Component {
		public bool isPlaying { get; private set; }

		public void Play() => isPlaying = true;

		public void Stop() => isPlaying = false;

		public void PlayOneShot(AudioClip clip) {
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
	}

	public struct NavMeshHit {
		public Vector3 position;
	}

	public class NavMeshPath {
		public Vector3[] corners = new Vector3[0];
	}

	public static class NavMesh {
		public const int AllAreas = -1;

		/// <summary>The ground point under the source, found when the source lies within maxDistance of it.</summary>
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask) {
			hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0f, sourcePosition.z) };
			return Math.Abs(sourcePosition.y) <= maxDistance;
		}

		/// <summary>On flat open ground every path is the straight line.</summary>
		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path) {
			path.corners = new[] { sourcePosition, targetPosition };
			return true;
		}
	}

	public class NavMeshAgent : Component {
		public bool updateRotation = true;
		public Vector3 destination;

		public bool SetDestination(Vector3 target) {
			destination = target;
			return true;
		}
	}
}
