// Stand-in for the Unity engine's uGUI widgets (UnityEngine.UI), UnityEvent
// (UnityEngine.Events) and SceneManager (UnityEngine.SceneManagement): plain values that the
// scripts set and the host shows; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events {
	public class UnityEvent {
		readonly List<Action> listeners = new List<Action>();

		public void AddListener(Action call) {
			listeners.Add(call);
		}

		public void Invoke() {
			foreach (Action call in listeners.ToArray()) {
				call();
			}
		}
	}

	public class UnityEvent<T0> {
		readonly List<Action<T0>> listeners = new List<Action<T0>>();

		public void AddListener(Action<T0> call) {
			listeners.Add(call);
		}

		public void Invoke(T0 arg0) {
			foreach (Action<T0> call in listeners.ToArray()) {
				call(arg0);
			}
		}
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		public static void LoadScene(int sceneBuildIndex) {
			Engine.RequestLoad(sceneBuildIndex);
		}
	}
}

namespace UnityEngine.UI {
	using UnityEngine.Events;

	public class Text : Component {
		public string text = string.Empty;
	}

	public class Image : Component {
		public Color color = Color.white;
	}

	/// <summary>
	/// The host invokes onClick only while the button is enabled and its object active.
	/// </summary>
	public class Button : Behaviour {
		public readonly UnityEvent onClick = new UnityEvent();
	}

	public class Slider : Component {
		public float minValue;
		public float maxValue = 1f;
		public readonly UnityEvent<float> onValueChanged = new UnityEvent<float>();
		float current;

		public float value {
			get { return current; }
			set {
				float clamped = Mathf.Clamp(value, minValue, maxValue);
				if (clamped != current) {
					current = clamped;
					onValueChanged.Invoke(clamped);
				}
			}
		}
	}

	public class ScrollRect : Component {
		public enum MovementType {
			Elastic,
			Clamped
		}

		public MovementType movementType;
		public bool inertia = true;
		public Vector2 normalizedPosition;

		public float verticalNormalizedPosition {
			get { return normalizedPosition.y; }
		}
	}
}
