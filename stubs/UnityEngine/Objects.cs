// A stand-in for the Unity engine, not the engine itself: the object model that the game's
// scripts use. Objects live in one scene list that Engine steps each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Object {

		public string name { get; set; }

		internal bool destroyed;

		public static implicit operator bool(Object obj) {
			return obj != null && !obj.destroyed;
		}

		/// <summary>
		/// Destroys the object at the end of this frame.
		/// </summary>
		public static void Destroy(Object obj) {
			Destroy(obj, 0);
		}

		/// <summary>
		/// Destroys the object at the end of the frame in which t seconds of game time have passed.
		/// </summary>
		public static void Destroy(Object obj, float t) {
			Engine.destroys.Add(((GameObject)obj, Engine.now + t));
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name + "(Clone)");
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component component in source.components) {
				copy.Attach((Component)component.MemberwiseClone());
			}
			return copy;
		}

		/// <summary>
		/// Keeps the object when another level loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) {
			((GameObject)target).keepOnLoad = true;
		}
	}

	public class GameObject : Object {

		public string tag = "Untagged";
		public int layer;
		public readonly Transform transform;

		internal readonly List<Component> components = new List<Component>();
		internal bool keepOnLoad;

		bool active = true;

		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add(this);
		}

		public bool activeSelf {
			get { return active; }
		}

		public void SetActive(bool value) {
			active = value;
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component component in components) {
				if (component is T found) {
					return found;
				}
			}
			return null;
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			Attach(component);
			return component;
		}

		internal void Attach(Component component) {
			component.gameObject = this;
			components.Add(component);
		}

		/// <summary>
		/// The first active object in the scene with this name, or null.
		/// </summary>
		public static GameObject Find(string name) {
			foreach (GameObject obj in Engine.objects) {
				if (obj.active && obj.name == name) {
					return obj;
				}
			}
			return null;
		}

		/// <summary>
		/// Calls the method of that name, private ones too, on each of this object's MonoBehaviours.
		/// </summary>
		public void SendMessage(string methodName, object value) {
			foreach (Component component in components.ToArray()) {
				if (component is MonoBehaviour) {
					MethodInfo method = component.GetType().GetMethod(methodName, MonoBehaviour.Methods);
					method?.Invoke(component, MonoBehaviour.Methods, null, new[] { value }, null);
				}
			}
		}
	}

	public class Component : Object {

		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {

		internal const BindingFlags Methods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DoNotWrapExceptions;

		internal bool started;

		/// <summary>
		/// Runs the routine up to its first yield; Engine resumes it once each later frame.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) {
			if (routine.MoveNext()) {
				Engine.routines.Add((this, routine));
			}
		}

		internal void Call(string methodName) {
			GetType().GetMethod(methodName, Methods, null, Type.EmptyTypes, null)?.Invoke(this, Methods, null, null, null);
		}
	}

	public class Transform : Component {

		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation = Quaternion.identity;

		public void Translate(Vector3 translation) {
			position = position + translation;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public RequireComponent(Type type) {
		}
	}
}
