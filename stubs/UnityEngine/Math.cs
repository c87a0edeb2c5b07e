// Stand-in for Unity's math types (Vector2/3/4, Quaternion, Mathf, Random, Color, Bounds, Matrix4x4): only the members the game and the start call.
using System;
using N = System.Numerics;
namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
		public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
		public static Vector2 operator /(Vector2 a, float d) => new(a.x / d, a.y / d);
		public static implicit operator Vector3(Vector2 v) => new(v.x, v.y);
		public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
	}
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) : this(x, y, 0) { }
		public static Vector3 zero => default;
		public static Vector3 one => new(1, 1, 1);
		public static Vector3 up => new(0, 1, 0);
		public static Vector3 forward => new(0, 0, 1);
		public static Vector3 right => new(1, 0, 0);
		internal N.Vector3 V => new(x, y, z);
		internal static Vector3 Of(N.Vector3 v) => new(v.X, v.Y, v.Z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;
		public static Vector3 operator /(Vector3 a, float d) => new(a.x / d, a.y / d, a.z / d);
		public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals(object o) => o is Vector3 v && (x, y, z).Equals((v.x, v.y, v.z));
		public override int GetHashCode() => (x, y, z).GetHashCode();
		public float sqrMagnitude => Dot(this, this);
		public float magnitude => MathF.Sqrt(sqrMagnitude);
		public Vector3 normalized { get { float m = magnitude; return m < 1e-5f ? default : this / m; } }
		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 Cross(Vector3 a, Vector3 b) => Of(N.Vector3.Cross(a.V, b.V));
		public static float Angle(Vector3 a, Vector3 b)
		{
			float d = MathF.Sqrt(a.sqrMagnitude * b.sqrMagnitude);
			return d < 1e-15f ? 0 : MathF.Acos(Mathf.Clamp(Dot(a, b) / d, -1, 1)) * Mathf.Rad2Deg;
		}
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
		public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			float la = a.magnitude, lb = b.magnitude;
			if (la < 1e-5f || lb < 1e-5f) return Lerp(a, b, t);
			float th = MathF.Acos(Mathf.Clamp(Dot(a, b) / (la * lb), -1, 1)), s = MathF.Sin(th);
			if (s < 1e-4f) return Lerp(a, b, t);
			return (a / la * MathF.Sin((1 - t) * th) + b / lb * MathF.Sin(t * th)) / s * (la + (lb - la) * t);
		}
	}
	public struct Vector4
	{
		public float x, y, z, w;
		public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Vector4 zero => default;
		public static implicit operator Vector4(Vector3 v) => new(v.x, v.y, v.z, 0);
	}
	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		internal N.Quaternion Q => new(x, y, z, w);
		static Quaternion Of(N.Quaternion q) => new(q.X, q.Y, q.Z, q.W);
		public static Quaternion identity => new(0, 0, 0, 1);
		public static Quaternion Euler(float x, float y, float z) => Of(N.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));
		public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);
		public Vector3 eulerAngles
		{
			get
			{
				float sx = -2 * (y * z - w * x), ex, ey, ez = 0;
				if (MathF.Abs(sx) > 0.99999f)
				{
					ex = MathF.CopySign(MathF.PI / 2, sx);
					ey = MathF.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z));
				}
				else
				{
					ex = MathF.Asin(sx);
					ey = MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
					ez = MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				}
				return new(D(ex), D(ey), D(ez));
			}
		}
		static float D(float r)
		{
			float d = r * Mathf.Rad2Deg % 360;
			if (d <= 0) d += 360;
			return d >= 360 ? 0 : d;
		}
		public static Quaternion operator *(Quaternion a, Quaternion b) => Of(a.Q * b.Q);
		public static Vector3 operator *(Quaternion q, Vector3 v) => Vector3.Of(N.Vector3.Transform(v.V, q.Q));
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => Of(N.Quaternion.Slerp(a.Q, b.Q, Mathf.Clamp01(t)));
		public static Quaternion Inverse(Quaternion q) => Of(N.Quaternion.Inverse(q.Q));
		public static Quaternion LookRotation(Vector3 forward, Vector3 up)
		{
			var f = forward.normalized;
			if (f.sqrMagnitude == 0) return identity;
			var r = Vector3.Cross(up, f).normalized;
			if (r.sqrMagnitude == 0) r = Vector3.Cross(MathF.Abs(f.x) < 0.9f ? Vector3.right : Vector3.up, f).normalized;
			var u = Vector3.Cross(f, r);
			return Of(N.Quaternion.CreateFromRotationMatrix(new(r.x, r.y, r.z, 0, u.x, u.y, u.z, 0, f.x, f.y, f.z, 0, 0, 0, 0, 1)));
		}
	}
	public static class Mathf
	{
		public const float PI = MathF.PI, Deg2Rad = PI / 180, Rad2Deg = 180 / PI;
		public static float Abs(float f) => MathF.Abs(f);
		public static float Sign(float f) => f >= 0 ? 1 : -1;
		public static float Max(float a, float b) => a > b ? a : b;
		public static int Max(int a, int b) => a > b ? a : b;
		public static float Clamp(float v, float lo, float hi) => v < lo ? lo : v > hi ? hi : v;
		public static int Clamp(int v, int lo, int hi) => v < lo ? lo : v > hi ? hi : v;
		public static float Clamp01(float v) => Clamp(v, 0, 1);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
		public static int RoundToInt(float f) => (int)MathF.Round(f);
		public static int FloorToInt(float f) => (int)MathF.Floor(f);
		public static int CeilToInt(float f) => (int)MathF.Ceiling(f);
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime) =>
			SmoothDamp(current, target, ref currentVelocity, smoothTime, float.PositiveInfinity, Time.deltaTime);
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
		{
			smoothTime = Max(1e-4f, smoothTime);
			float o = 2 / smoothTime, k = o * deltaTime, e = 1 / (1 + k + 0.48f * k * k + 0.235f * k * k * k), m = maxSpeed * smoothTime;
			float c = Clamp(current - target, -m, m), t = (currentVelocity + o * c) * deltaTime;
			currentVelocity = (currentVelocity - o * t) * e;
			float r = current - c + (c + t) * e;
			if (target - current > 0 == r > target) { currentVelocity = 0; return target; }
			return r;
		}
	}
	public static class Random
	{
		static readonly System.Random R = new();
		/// <summary>
		/// NextDouble is always below 1, so max itself is never returned here and results fall in
		/// [min, max), whereas Unity's float Range can also return max.
		/// </summary>
		public static float Range(float min, float max) => min + (float)R.NextDouble() * (max - min);
		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 v;
				do v = new(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1);
				return v;
			}
		}
	}
	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color red => new(1, 0, 0);
	}
	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
	}
	public struct Matrix4x4
	{
		N.Matrix4x4 m;
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) => new() { m = N.Matrix4x4.CreateScale(s.V) * N.Matrix4x4.CreateFromQuaternion(q.Q) * N.Matrix4x4.CreateTranslation(pos.V) };
		public Vector3 MultiplyVector(Vector3 v) => Vector3.Of(N.Vector3.TransformNormal(v.V, m));
	}
}
