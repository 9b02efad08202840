// Stand-in for the Unity engine's value types: Vector2, Vector3, Quaternion, Color, Rect, Ray,
// RaycastHit and Mathf, with the members that src/, example/ and tests/ call.
using System;

namespace UnityEngine {
	public struct Vector2 {
		public float x;
		public float y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 up {
			get { return new Vector3(0f, 1f, 0f); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator -(Vector3 a) {
			return new Vector3(-a.x, -a.y, -a.z);
		}

		public static Vector3 operator *(Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
			return a + (b - a) * Mathf.Clamp01(t);
		}

		/// <summary>
		/// Any axis other than 0 or 1 gives z here, whereas Unity's Vector3 indexer throws on an
		/// index outside 0 to 2.
		/// </summary>
		internal float this[int axis] {
			get { return axis == 0 ? x : axis == 1 ? y : z; }
		}
	}

	/// <summary>
	/// Keeps only its Euler angles: nothing in this stand-in rotates.
	/// </summary>
	public struct Quaternion {
		public Vector3 eulerAngles;

		public static Quaternion identity {
			get { return new Quaternion(); }
		}

		/// <summary>
		/// The angles are kept as given, so Euler(-10, 0, 0).eulerAngles reads -10 here, whereas
		/// Unity reports the same rotation in the 0 to 360 range, as 350.
		/// </summary>
		public static Quaternion Euler(float x, float y, float z) {
			return new Quaternion { eulerAngles = new Vector3(x, y, z) };
		}
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color black {
			get { return new Color(0f, 0f, 0f, 1f); }
		}

		public static Color white {
			get { return new Color(1f, 1f, 1f, 1f); }
		}
	}

	public struct Rect {
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public bool Contains(Vector3 point) {
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}
	}

	public struct Ray {
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit {
		public BoxCollider collider;
	}

	public static class Mathf {
		public static float Clamp01(float value) {
			return Clamp(value, 0f, 1f);
		}

		public static float Clamp(float value, float min, float max) {
			return Math.Max(min, Math.Min(max, value));
		}

		public static int Clamp(int value, int min, int max) {
			return Math.Max(min, Math.Min(max, value));
		}

		public static float Lerp(float a, float b, float t) {
			return a + (b - a) * Clamp01(t);
		}
	}
}
