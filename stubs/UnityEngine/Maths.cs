// A stand-in for the Unity engine, not the engine itself: the maths types that the game's
// scripts use.
using System;
using System.Globalization;

namespace UnityEngine {

	public struct Vector2 {

		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 up {
			get { return new Vector2(0, 1); }
		}

		public static Vector2 right {
			get { return new Vector2(1, 0); }
		}

		public static Vector2 operator +(Vector2 a, Vector2 b) {
			return new Vector2(a.x + b.x, a.y + b.y);
		}

		public static Vector2 operator *(Vector2 a, float d) {
			return new Vector2(a.x * d, a.y * d);
		}

		public static implicit operator Vector3(Vector2 v) {
			return new Vector3(v.x, v.y, 0);
		}

		public static implicit operator Vector2(Vector3 v) {
			return new Vector2(v.x, v.y);
		}

		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00})", x, y);
		}
	}

	public struct Vector3 {

		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}
	}

	public struct Quaternion {

		public static Quaternion identity {
			get { return new Quaternion(); }
		}
	}

	public struct Bounds {

		public Vector3 center;
		public Vector3 size;

		public Bounds(Vector3 center, Vector3 size) {
			this.center = center;
			this.size = size;
		}

		public Vector3 min {
			get { return center - size * 0.5f; }
		}

		public Vector3 max {
			get { return center + size * 0.5f; }
		}

		/// <summary>
		/// Grows the size by amount on each axis, half of it on each side.
		/// </summary>
		public void Expand(float amount) {
			size = size + new Vector3(amount, amount, amount);
		}
	}

	public static class Mathf {

		/// <summary>
		/// 1 for zero and above, -1 below.
		/// </summary>
		public static float Sign(float f) {
			return f >= 0 ? 1 : -1;
		}

		public static float Abs(float f) {
			return Math.Abs(f);
		}

		public static float Pow(float f, float p) {
			return (float)Math.Pow(f, p);
		}

		public static int Clamp(int value, int min, int max) {
			return Math.Clamp(value, min, max);
		}

		public static float Clamp(float value, float min, float max) {
			return Math.Clamp(value, min, max);
		}

		/// <summary>
		/// Moves current toward target over Time.deltaTime as a critically damped spring that
		/// settles in about smoothTime; currentVelocity carries the spring's speed between calls.
		/// </summary>
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime) {
			float omega = 2 / smoothTime;
			float t = Time.deltaTime;
			float offset = current - target;
			float slope = currentVelocity + omega * offset;
			float decay = (float)Math.Exp(-omega * t);
			currentVelocity = (currentVelocity - omega * slope * t) * decay;
			return target + (offset + slope * t) * decay;
		}
	}

	public static class Random {

		static readonly System.Random source = new System.Random();

		/// <summary>
		/// A number from 0 to 1.
		/// </summary>
		public static float value {
			get { return (float)source.NextDouble(); }
		}
	}

	public struct Color {

		public static Color cyan {
			get { return new Color(); }
		}
	}

	public struct LayerMask {

		public int value;

		public static implicit operator int(LayerMask mask) {
			return mask.value;
		}

		public static implicit operator LayerMask(int value) {
			return new LayerMask { value = value };
		}
	}
}
