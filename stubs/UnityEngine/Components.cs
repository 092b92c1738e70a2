// A stand-in for the Unity engine, not the engine itself: the components that the game's scripts
// use. Nothing is rendered, heard or simulated: ray tests are real, contacts are reported by the
// host with SendMessage("OnTriggerEnter2D", collider), rigidbodies keep a velocity but do not
// move, and playing a sound prints one line.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class Collider2D : Behaviour {
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D {

		public Vector2 size = new Vector2(1, 1);
		public Vector2 offset;

		/// <summary>
		/// The box about its object's position.
		/// </summary>
		public Bounds bounds {
			get { return new Bounds(transform.position + (Vector3)offset, size); }
		}

		/// <summary>
		/// Slab test of a ray against the box; a ray that starts inside hits at distance 0.
		/// </summary>
		internal bool Hit(Vector2 origin, Vector2 direction, out float distance) {
			Bounds box = bounds;
			float[] from = { origin.x, origin.y }, along = { direction.x, direction.y };
			float[] low = { box.min.x, box.min.y }, high = { box.max.x, box.max.y };
			float near = 0, far = float.PositiveInfinity;
			for (int axis = 0; axis < 2; axis++) {
				if (along[axis] == 0) {
					if (from[axis] < low[axis] || from[axis] > high[axis]) {
						far = -1;
					}
					continue;
				}
				float t1 = (low[axis] - from[axis]) / along[axis];
				float t2 = (high[axis] - from[axis]) / along[axis];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = near;
			return near <= far;
		}
	}

	public struct RaycastHit2D {

		public Collider2D collider;
		public float distance;

		public static implicit operator bool(RaycastHit2D hit) {
			return hit.collider != null;
		}
	}

	public static class Physics2D {

		/// <summary>
		/// The nearest hit within distance on an enabled BoxCollider2D of an active object whose
		/// layer is in the mask.
		/// </summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) {
			RaycastHit2D nearest = new RaycastHit2D();
			foreach (GameObject obj in Engine.objects) {
				if (!obj.activeSelf || (layerMask & (1 << obj.layer)) == 0) {
					continue;
				}
				foreach (Component component in obj.components) {
					if (component is BoxCollider2D box && box.enabled && box.Hit(origin, direction, out float d) && d <= distance) {
						distance = d;
						nearest.collider = box;
						nearest.distance = d;
					}
				}
			}
			return nearest;
		}
	}

	/// <summary>
	/// Mass 1; the body is not moved.
	/// </summary>
	public class Rigidbody2D : Component {

		public Vector2 velocity;

		public void AddForce(Vector2 force) {
			velocity = velocity + force * Time.deltaTime;
		}
	}

	public class Renderer : Component {
		public bool receiveShadows;
		public Rendering.ShadowCastingMode shadowCastingMode;
	}

	public class Animator : Behaviour {

		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		/// <summary>
		/// Each parameter set so far, a bool or an int.
		/// </summary>
		public IReadOnlyDictionary<string, object> parameters {
			get { return values; }
		}

		public void SetBool(string name, bool value) {
			values[name] = value;
		}

		public void SetInteger(string name, int value) {
			values[name] = value;
		}

		public bool GetBool(string name) {
			return values.TryGetValue(name, out object value) && value is true;
		}

		public int GetInteger(string name) {
			return values.TryGetValue(name, out object value) && value is int number ? number : 0;
		}
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {

		public AudioClip clip;

		public void Play() {
			Console.WriteLine("sound: " + gameObject.name + " " + clip?.name);
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) {
			Console.WriteLine("sound: " + clip.name);
		}
	}

	public class Camera : Behaviour {

		/// <summary>
		/// The Camera of the first active object tagged MainCamera.
		/// </summary>
		public static Camera main {
			get {
				foreach (GameObject obj in Engine.objects) {
					if (obj.activeSelf && obj.tag == "MainCamera" && obj.GetComponent<Camera>() is Camera camera) {
						return camera;
					}
				}
				return null;
			}
		}
	}
}

namespace UnityEngine.Rendering {

	public enum ShadowCastingMode {
		Off,
		On
	}
}
