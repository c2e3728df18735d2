// Stands in for Unity's math types (Vector2, Vector3, Quaternion, Color, Rect, RectOffset, Resolution, Mathf, Random):
// only what the game's scripts call. Euler angles follow Unity: degrees, applied Z, then X, then Y, read back in 0..360.
using System;
using System.Globalization;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
			Vector3 d = target - current;
			float m = d.magnitude;
			if (m <= maxDistanceDelta || m == 0) return target;
			return current + d / m * maxDistanceDelta;
		}
		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "({0:0.0##}, {1:0.0##}, {2:0.0##})", x, y, z);
		}
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		static Quaternion Axis(float degrees, float ax, float ay, float az) {
			double h = degrees * Math.PI / 360;
			float s = (float)Math.Sin(h);
			return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(h));
		}
		public static Quaternion Euler(float x, float y, float z) {
			return Axis(y, 0, 1, 0) * Axis(x, 1, 0, 0) * Axis(z, 0, 0, 1);
		}
		public static Quaternion Euler(Vector3 e) { return Euler(e.x, e.y, e.z); }
		public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		public static Vector3 operator *(Quaternion q, Vector3 v) {
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(u, v) * 2;
			return v + t * q.w + Vector3.Cross(u, t);
		}

		static float Angle(double radians) {
			double d = radians * 180 / Math.PI;
			d = ((d % 360) + 360) % 360;
			if (d > 359.9995) d = 0;
			// Rounding to four decimals and reading values just under 360 as 0 happen only here;
			// Unity returns the raw angle.
			return (float)Math.Round(d, 4);
		}
		public Vector3 eulerAngles {
			get {
				double r12 = 2 * (y * z - w * x);
				if (r12 < -0.99999 || r12 > 0.99999) {
					double r00 = 1 - 2 * (y * y + z * z), r20 = 2 * (x * z - w * y);
					return new Vector3(r12 < 0 ? 90 : 270, Angle(Math.Atan2(-r20, r00)), 0);
				}
				double r02 = 2 * (x * z + w * y), r22 = 1 - 2 * (x * x + y * y);
				double r10 = 2 * (x * y + w * z), r11 = 1 - 2 * (x * x + z * z);
				return new Vector3(Angle(Math.Asin(-r12)), Angle(Math.Atan2(r02, r22)), Angle(Math.Atan2(r10, r11)));
			}
		}

		public static Quaternion LookRotation(Vector3 forward, Vector3 up) {
			Vector3 f = forward.normalized;
			Vector3 r = Vector3.Cross(up, f).normalized;
			if (r == Vector3.zero) r = new Vector3(1, 0, 0);
			Vector3 u = Vector3.Cross(f, r);
			double trace = r.x + u.y + f.z;
			if (trace > 0) {
				double s = Math.Sqrt(trace + 1) * 2;
				return new Quaternion((float)((u.z - f.y) / s), (float)((f.x - r.z) / s), (float)((r.y - u.x) / s), (float)(s / 4));
			}
			if (r.x > u.y && r.x > f.z) {
				double s = Math.Sqrt(1 + r.x - u.y - f.z) * 2;
				return new Quaternion((float)(s / 4), (float)((u.x + r.y) / s), (float)((f.x + r.z) / s), (float)((u.z - f.y) / s));
			}
			if (u.y > f.z) {
				double s = Math.Sqrt(1 + u.y - r.x - f.z) * 2;
				return new Quaternion((float)((u.x + r.y) / s), (float)(s / 4), (float)((f.y + u.z) / s), (float)((f.x - r.z) / s));
			}
			double t = Math.Sqrt(1 + f.z - r.x - u.y) * 2;
			return new Quaternion((float)((f.x + r.z) / t), (float)((f.y + u.z) / t), (float)(t / 4), (float)((r.y - u.x) / t));
		}
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1) { }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0, 1); } }
		public static Color red { get { return new Color(1, 0, 0, 1); } }
		public static Color blue { get { return new Color(0, 0, 1, 1); } }
		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.###}, {1:0.###}, {2:0.###}, {3:0.###})", r, g, b, a);
		}
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "({0:0.#}, {1:0.#}, {2:0.#}, {3:0.#})", x, y, width, height);
		}
	}

	public class RectOffset {
		public int left, right, top, bottom;
	}

	public struct Resolution {
		public int width, height;
	}

	public static class Mathf {
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Clamp01(float f) { return f < 0 ? 0 : f > 1 ? 1 : f; }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float MoveTowards(float current, float target, float maxDelta) {
			if (Math.Abs(target - current) <= maxDelta) return target;
			return current + Math.Sign(target - current) * maxDelta;
		}
		public static float PingPong(float t, float length) {
			float m = t % (length * 2);
			// For negative t the C# remainder stays negative, so the result can drop below zero: t
			// = -0.5, length 1 gives -0.5, where Unity wraps t first and gives 0.5.
			return length - Math.Abs(m - length);
		}
	}

	public static class Random {
		/// <summary>
		/// Seeded with 1 here and again on each Reset, so every run draws the same numbers; Unity
		/// starts from a different seed each run.
		/// </summary>
		internal static System.Random rng = new System.Random(1);
		/// <summary>
		/// Never reaches 1 here, since NextDouble stays below it; Unity's value can be 1.
		/// </summary>
		public static float value { get { return (float)rng.NextDouble(); } }
		public static int Range(int min, int max) { return max > min ? rng.Next(min, max) : min; }
	}
}
