// Stand-in for the Unity engine's objects: Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, Renderer, Camera, BoxCollider, Collision, RectTransform and
// CanvasRenderer. Written from the calls that src/, example/ and tests/ make; no engine is here.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;

		public static implicit operator bool(Object o) {
			return o != null && !o.destroyed;
		}
	}

	public class GameObject : Object {
		public string name;
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeSelf {
			get { return active; }
		}

		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			if (active != value) {
				active = value;
				Refresh();
			}
		}

		public void SetActiveRecursively(bool state) {
			SetAll(state);
			Refresh();
		}

		void SetAll(bool state) {
			active = state;
			foreach (Transform child in transform.children) {
				child.gameObject.SetAll(state);
			}
		}

		// An object that becomes active wakes its behaviours; one that goes inactive stops their
		// coroutines.
		void Refresh() {
			bool on = activeInHierarchy;
			foreach (Component c in components.ToArray()) {
				MonoBehaviour behaviour = c as MonoBehaviour;
				if (behaviour == null) {
					continue;
				}
				if (on) {
					Engine.Awake(behaviour);
				} else {
					Engine.StopCoroutines(behaviour, null);
				}
			}
			foreach (Transform child in transform.children.ToArray()) {
				child.gameObject.Refresh();
			}
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour && activeInHierarchy) {
				Engine.Awake(component as MonoBehaviour);
			}
			return component;
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component c in components) {
				if (c is T) {
					return (T)c;
				}
			}
			return null;
		}

		public List<T> GetComponents<T>() where T : Component {
			return components.FindAll(c => c is T).ConvertAll(c => (T)c);
		}

		/// <summary>
		/// This stub also searches inactive objects, including this one, whereas Unity's
		/// GetComponentInChildren without includeInactive returns only components on active
		/// objects.
		/// </summary>
		public T GetComponentInChildren<T>() where T : Component {
			T found = GetComponent<T>();
			for (int i = 0; found == null && i < transform.children.Count; i++) {
				found = transform.children[i].gameObject.GetComponentInChildren<T>();
			}
			return found;
		}

		/// <summary>
		/// Calls the method on every behaviour of this object; one that returns IEnumerator runs as a
		/// coroutine of that behaviour.
		/// </summary>
		public void SendMessage(string methodName, object value = null) {
			bool received = false;
			foreach (Component c in components.ToArray()) {
				MonoBehaviour behaviour = c as MonoBehaviour;
				MethodInfo method = behaviour == null ? null : Engine.FindMethod(behaviour.GetType(), methodName);
				if (method == null) {
					continue;
				}
				received = true;
				IEnumerator routine = Engine.Call(behaviour, method, value) as IEnumerator;
				if (routine != null) {
					behaviour.StartCoroutine(routine);
				}
			}
			// Here a message that no behaviour takes is only logged through Debug.Log, whereas
			// Unity, with its default RequireReceiver option, reports it as an error.
			if (!received) {
				Debug.Log("SendMessage " + methodName + " has no receiver!");
			}
		}

		public static GameObject Find(string name) {
			foreach (GameObject go in Engine.objects) {
				if (go.name == name && go.activeInHierarchy) {
					return go;
				}
			}
			return null;
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() where T : Component {
			return gameObject.GetComponentInChildren<T>();
		}

		public bool CompareTag(string tag) {
			return gameObject.tag == tag;
		}

		public void SendMessage(string methodName) {
			gameObject.SendMessage(methodName);
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awake;
		internal bool started;

		public void StartCoroutine(IEnumerator routine) {
			Engine.StartCoroutine(this, routine, null);
		}

		public void StartCoroutine(string methodName) {
			MethodInfo method = Engine.FindMethod(GetType(), methodName);
			Engine.StartCoroutine(this, (IEnumerator)method.Invoke(this, null), methodName);
		}

		public void StopCoroutine(string methodName) {
			Engine.StopCoroutines(this, methodName);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, next = Time.time + time, rate = repeatRate });
		}

		public void CancelInvoke() {
			Engine.invokes.RemoveAll(i => i.owner == this);
		}

		public static void print(object message) {
			Debug.Log(message);
		}
	}

	/// <summary>
	/// Position follows the parent's (rotation and scale play no part in it); rotation and
	/// localEulerAngles are plain values.
	/// </summary>
	public class Transform : Component {
		Vector3 localPosition;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Quaternion rotation;
		public Vector3 localEulerAngles;

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				if (parentTransform != null) {
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null) {
					value.children.Add(this);
				}
				position = world;
			}
		}

		public Transform GetChild(int index) {
			return children[index];
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
	}

	public class RectTransform : Component {
		public Vector2 anchoredPosition;
	}

	public class CanvasRenderer : Component {
		float alpha = 1f;

		public void SetAlpha(float alpha) {
			this.alpha = alpha;
		}

		public float GetAlpha() {
			return alpha;
		}
	}

	/// <summary>
	/// A plain top-down camera: its rotation is ignored; ten pixels to a unit, the screen's centre
	/// right under the camera, screen y along world z.
	/// </summary>
	public class Camera : Behaviour {
		const float PixelsPerUnit = 10f;

		/// <summary>
		/// The Camera component's enabled flag is not checked here, whereas Unity's Camera.main
		/// skips a disabled camera.
		/// </summary>
		public static Camera main {
			get {
				foreach (GameObject go in Engine.objects) {
					if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() != null) {
						return go.GetComponent<Camera>();
					}
				}
				return null;
			}
		}

		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 eye = transform.position;
			return new Vector3(Screen.width / 2f + (position.x - eye.x) * PixelsPerUnit,
			                   Screen.height / 2f + (position.z - eye.z) * PixelsPerUnit,
			                   eye.y - position.y);
		}

		public Ray ScreenPointToRay(Vector3 position) {
			Vector3 eye = transform.position;
			return new Ray(new Vector3(eye.x + (position.x - Screen.width / 2f) / PixelsPerUnit, eye.y,
			                           eye.z + (position.y - Screen.height / 2f) / PixelsPerUnit),
			               -Vector3.up);
		}
	}

	/// <summary>
	/// An axis-aligned box around the object's position; the object's tag is what CompareTag reads.
	/// </summary>
	public class BoxCollider : Component {
		public Vector3 center;
		public Vector3 size = new Vector3(1f, 1f, 1f);

		internal Vector3 min {
			get { return transform.position + center - size * 0.5f; }
		}

		internal Vector3 max {
			get { return transform.position + center + size * 0.5f; }
		}
	}

	public class Collision {
		public GameObject gameObject;
	}
}
