// Stand-in for the Unity engine's maths types (Vector2, Vector3, Quaternion, Color, Mathf, Random):
// plain, doing the real maths that this game's scripts rely on. Angles are in degrees.
using System;

namespace UnityEngine {

	public struct Vector2 {
		public float x;
		public float y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}
		public static Vector2 zero {
			get { return new Vector2(0, 0); }
		}
		public float magnitude {
			get { return (float)Math.Sqrt(x * x + y * y); }
		}
		public Vector2 normalized {
			get {
				float m = magnitude;
				return m > 1e-5f ? this / m : zero;
			}
		}
		public static float Distance(Vector2 a, Vector2 b) {
			return (a - b).magnitude;
		}
		public static Vector2 operator +(Vector2 a, Vector2 b) {
			return new Vector2(a.x + b.x, a.y + b.y);
		}
		public static Vector2 operator -(Vector2 a, Vector2 b) {
			return new Vector2(a.x - b.x, a.y - b.y);
		}
		public static Vector2 operator *(Vector2 a, float d) {
			return new Vector2(a.x * d, a.y * d);
		}
		public static Vector2 operator *(float d, Vector2 a) {
			return a * d;
		}
		public static Vector2 operator /(Vector2 a, float d) {
			return new Vector2(a.x / d, a.y / d);
		}
		public static implicit operator Vector2(Vector3 v) {
			return new Vector2(v.x, v.y);
		}
		public static implicit operator Vector3(Vector2 v) {
			return new Vector3(v.x, v.y, 0);
		}
		public override string ToString() {
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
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
		public static Vector3 zero {
			get { return new Vector3(0, 0, 0); }
		}
		public static Vector3 up {
			get { return new Vector3(0, 1, 0); }
		}
		public static Vector3 left {
			get { return new Vector3(-1, 0, 0); }
		}
		public static Vector3 right {
			get { return new Vector3(1, 0, 0); }
		}
		public static Vector3 forward {
			get { return new Vector3(0, 0, 1); }
		}
		public float magnitude {
			get { return (float)Math.Sqrt(x * x + y * y + z * z); }
		}
		public Vector3 normalized {
			get {
				float m = magnitude;
				return m > 1e-5f ? this / m : zero;
			}
		}
		public static Vector3 Cross(Vector3 a, Vector3 b) {
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}
		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime) {
			return new Vector3(Mathf.SmoothDamp(current.x, target.x, ref currentVelocity.x, smoothTime),
			                   Mathf.SmoothDamp(current.y, target.y, ref currentVelocity.y, smoothTime),
			                   Mathf.SmoothDamp(current.z, target.z, ref currentVelocity.z, smoothTime));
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
		public static Vector3 operator *(float d, Vector3 a) {
			return a * d;
		}
		public static Vector3 operator /(Vector3 a, float d) {
			return new Vector3(a.x / d, a.y / d, a.z / d);
		}
		public override string ToString() {
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	public struct Quaternion {
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}
		public static Quaternion identity {
			get { return new Quaternion(0, 0, 0, 1); }
		}
		public static Quaternion AngleAxis(float angle, Vector3 axis) {
			Vector3 n = axis.normalized;
			double half = angle * Mathf.Deg2Rad / 2;
			float s = (float)Math.Sin(half);
			return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
		}
		// Turns about z first, then x, then y.
		public static Quaternion Euler(float x, float y, float z) {
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}
		public Vector3 eulerAngles {
			get {
				float sinX = Mathf.Clamp(2 * (w * x - y * z), -1, 1);
				float ex = (float)Math.Asin(sinX) * Mathf.Rad2Deg;
				float ey = (float)Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y)) * Mathf.Rad2Deg;
				float ez = (float)Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z)) * Mathf.Rad2Deg;
				return new Vector3(Wrap(ex), Wrap(ey), Wrap(ez));
			}
		}
		static float Wrap(float a) {
			a %= 360f;
			return a < 0 ? a + 360f : a;
		}
		public static Quaternion Inverse(Quaternion q) {
			return new Quaternion(-q.x, -q.y, -q.z, q.w);
		}
		// The rotation whose forward axis points along forward, with its up axis as near worldUp as it can be.
		public static Quaternion LookRotation(Vector3 forward, Vector3 worldUp) {
			Vector3 f = forward.normalized;
			Vector3 r = Vector3.Cross(worldUp, f).normalized;
			Vector3 u = Vector3.Cross(f, r);
			float trace = r.x + u.y + f.z;
			if (trace > 0) {
				float s = (float)Math.Sqrt(trace + 1) * 2;
				return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4);
			}
			if (r.x > u.y && r.x > f.z) {
				float s = (float)Math.Sqrt(1 + r.x - u.y - f.z) * 2;
				return new Quaternion(s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
			}
			if (u.y > f.z) {
				float s = (float)Math.Sqrt(1 + u.y - r.x - f.z) * 2;
				return new Quaternion((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s);
			}
			float t = (float)Math.Sqrt(1 + f.z - r.x - u.y) * 2;
			return new Quaternion((f.x + r.z) / t, (f.y + u.z) / t, t / 4, (r.y - u.x) / t);
		}
		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			                      a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			                      a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			                      a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		public static Vector3 operator *(Quaternion q, Vector3 v) {
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(u, v) * 2;
			return v + t * q.w + Vector3.Cross(u, t);
		}
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b) : this(r, g, b, 1f) {
		}
		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
		public static Color white {
			get { return new Color(1, 1, 1, 1); }
		}
		public static Color Lerp(Color a, Color b, float t) {
			t = Mathf.Clamp(t, 0, 1);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}
		public static Color operator -(Color x, Color y) {
			return new Color(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a);
		}
		public override string ToString() {
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "RGBA({0:F2}, {1:F2}, {2:F2}, {3:F2})", r, g, b, a);
		}
	}

	public static class Mathf {
		public const float Deg2Rad = (float)(Math.PI / 180);
		public const float Rad2Deg = (float)(180 / Math.PI);

		public static float Abs(float f) {
			return Math.Abs(f);
		}
		public static float Sin(float f) {
			return (float)Math.Sin(f);
		}
		public static float Pow(float f, float p) {
			return (float)Math.Pow(f, p);
		}
		public static float Atan2(float y, float x) {
			return (float)Math.Atan2(y, x);
		}
		public static float Clamp(float v, float min, float max) {
			return v < min ? min : v > max ? max : v;
		}
		public static int RoundToInt(float f) {
			return (int)Math.Round(f);
		}
		public static int FloorToInt(float f) {
			return (int)Math.Floor(f);
		}
		public static int CeilToInt(float f) {
			return (int)Math.Ceiling(f);
		}
		// Goes back and forth between 0 and length as t grows.
		public static float PingPong(float t, float length) {
			float m = t % (2 * length);
			return length - Math.Abs(m - length);
		}
		// A critically damped spring with the given smooth time, solved exactly over one frame.
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime) {
			float dt = Time.deltaTime;
			if (dt <= 0) {
				return current;
			}
			double omega = 2.0 / Math.Max(smoothTime, 1e-4f);
			double c = current - target;
			double k = currentVelocity + omega * c;
			double e = Math.Exp(-omega * dt);
			currentVelocity = (float)((currentVelocity - omega * k * dt) * e);
			return (float)(target + (c + k * dt) * e);
		}
	}

	public static class Random {
		static System.Random generator = new System.Random(0);

		public static void InitState(int seed) {
			generator = new System.Random(seed);
		}
		// The int form never returns max.
		public static int Range(int min, int max) {
			return max <= min ? min : generator.Next(min, max);
		}
		// The float form may return either end.
		public static float Range(float min, float max) {
			return min + (max - min) * value;
		}
		public static float value {
			get { return (float)(generator.Next(0, 1000001) / 1000000.0); }
		}
		public static Vector3 insideUnitSphere {
			get {
				while (true) {
					Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (v.magnitude <= 1) {
						return v;
					}
				}
			}
		}
	}
}
