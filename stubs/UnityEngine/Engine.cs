// A stand-in for the Unity engine, not the engine itself: the frame loop, level loading, input
// and logging that the game's scripts rest on. The host (example/ or a test) sets the input,
// registers the scene builders and calls Engine.Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine {

	public static class Engine {

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();
		internal static readonly List<(GameObject target, double due)> destroys = new List<(GameObject, double)>();
		internal static double now;

		/// <summary>
		/// Every object in the scene, active or not.
		/// </summary>
		public static IReadOnlyList<GameObject> scene {
			get { return objects; }
		}

		/// <summary>
		/// One frame: Start for behaviours not yet started, Update, coroutines started before this
		/// frame, destroys that are due, then a level load asked for during the frame.
		/// </summary>
		public static void Frame(float deltaTime) {
			Time.deltaTime = deltaTime;
			now += deltaTime;
			var resumed = routines.ToArray();
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (GameObject obj in objects) {
				foreach (Component component in obj.components) {
					if (component is MonoBehaviour behaviour) {
						behaviours.Add(behaviour);
					}
				}
			}
			foreach (MonoBehaviour behaviour in behaviours) {
				if (!behaviour.started && Runs(behaviour)) {
					behaviour.started = true;
					behaviour.Call("Start");
				}
			}
			foreach (MonoBehaviour behaviour in behaviours) {
				if (behaviour.started && Runs(behaviour)) {
					behaviour.Call("Update");
				}
			}
			foreach (var entry in resumed) {
				if (!entry.owner.gameObject || !entry.routine.MoveNext()) {
					routines.Remove(entry);
				}
			}
			foreach (var entry in destroys.ToArray()) {
				if (entry.due <= now) {
					destroys.Remove(entry);
					Remove(entry.target);
				}
			}
			if (Application.pendingLevel is int level) {
				Application.pendingLevel = null;
				SceneManager.LoadScene(level);
			}
			Input.EndFrame();
		}

		/// <summary>
		/// Empties the scene, time, input and the quit flag, as at a fresh start.
		/// </summary>
		public static void Reset() {
			foreach (GameObject obj in objects.ToArray()) {
				Remove(obj);
			}
			routines.Clear();
			destroys.Clear();
			now = 0;
			Application.pendingLevel = null;
			Application.quitRequested = false;
			Input.EndFrame();
			Input.axes.Clear();
		}

		static bool Runs(MonoBehaviour behaviour) {
			return behaviour.enabled && behaviour.gameObject.activeSelf && !behaviour.gameObject.destroyed;
		}

		internal static void Remove(GameObject obj) {
			obj.destroyed = true;
			objects.Remove(obj);
		}
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
	}

	public static class Application {

		internal static int? pendingLevel;

		public static int loadedLevel { get; internal set; }

		/// <summary>
		/// Set by Quit, for the host to stop.
		/// </summary>
		public static bool quitRequested { get; internal set; }

		/// <summary>
		/// Loads the level at the end of this frame.
		/// </summary>
		public static void LoadLevel(int index) {
			pendingLevel = index;
		}

		public static void Quit() {
			quitRequested = true;
		}
	}

	public enum KeyCode {
		E,
		F1
	}

	/// <summary>
	/// Answers from what the host set: a press lasts one frame, an axis holds until changed.
	/// </summary>
	public static class Input {

		static readonly HashSet<string> buttons = new HashSet<string>();
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static void Press(string buttonName) {
			buttons.Add(buttonName);
		}

		public static void Press(KeyCode key) {
			keys.Add(key);
		}

		public static void SetAxis(string axisName, float value) {
			axes[axisName] = value;
		}

		public static bool GetButtonDown(string buttonName) {
			return buttons.Contains(buttonName);
		}

		public static bool GetKeyDown(KeyCode key) {
			return keys.Contains(key);
		}

		public static float GetAxis(string axisName) {
			return GetAxisRaw(axisName);
		}

		public static float GetAxisRaw(string axisName) {
			axes.TryGetValue(axisName, out float value);
			return value;
		}

		internal static void EndFrame() {
			buttons.Clear();
			keys.Clear();
		}
	}

	public static class Debug {

		/// <summary>
		/// Prints to standard error, apart from what the host prints.
		/// </summary>
		public static void Log(object message) {
			Console.Error.WriteLine(message);
		}

		/// <summary>
		/// Does nothing: there is no renderer.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) {
		}
	}
}

namespace UnityEngine.SceneManagement {

	public static class SceneManager {

		/// <summary>
		/// The host's builder: makes the objects of the level with that build index.
		/// </summary>
		public static Action<int> buildScene;

		/// <summary>
		/// Loads the level now: every object not kept by DontDestroyOnLoad goes, then the builder runs.
		/// </summary>
		public static void LoadScene(int sceneBuildIndex) {
			foreach (GameObject obj in Engine.objects.ToArray()) {
				if (!obj.keepOnLoad) {
					Engine.Remove(obj);
				}
			}
			Application.loadedLevel = sceneBuildIndex;
			buildScene(sceneBuildIndex);
		}
	}
}
