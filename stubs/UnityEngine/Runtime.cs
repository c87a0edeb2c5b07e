// Stand-in for Unity's runtime services and built-in components (prefs, input, camera, materials, audio, colliders,
// rigidbodies, gizmos, attributes): only the members the game calls. Nothing is rendered and no sound is output.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in this dictionary for as long as the process runs, whereas Unity's
		/// PlayerPrefs also keeps them in device storage between runs.
		/// </summary>
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static string GetString(string key, string defaultValue) => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetString(string key, string value) => values[key] = value;
		public static void DeleteAll() => values.Clear();
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	// The host feeds the device: the touches on the screen, the tilt, and the key pressed this frame.
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static Vector3 acceleration;
		public static string keyDown;
		public static int touchCount => touches.Length;
		public static bool GetKeyDown(string name) => keyDown == name;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine("[log] " + message);
		public static void LogError(object message) => Console.WriteLine("[error] " + message);
	}

	public static class Resources
	{
		public static Object[] FindObjectsOfTypeAll(Type type) =>
			Engine.ArrayOf(type, type == typeof(Material) ? Material.all.ToArray() : Engine.Find(type, true));
	}

	public static class Screen
	{
		/// <summary>
		/// This is a plain field that changes nothing here, whereas in Unity setting it controls
		/// when the device screen dims.
		/// </summary>
		public static int sleepTimeout;
	}

	public class Shader : Object { }

	public class Material : Object
	{
		internal static readonly List<Material> all = new List<Material>();
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		public Shader shader;
		public Material(Shader shader)
		{
			this.shader = shader;
			all.Add(this);
		}
		public void SetVector(string name, Vector4 value) => properties[name] = value;
		public void SetFloat(string name, float value) => properties[name] = value;
		/// <summary>
		/// Reading a name that was never set throws KeyNotFoundException here, whereas Unity's
		/// material getters do not throw for a missing property.
		/// </summary>
		public Vector4 GetVector(string name) => (Vector4)properties[name];
		public float GetFloat(string name) => (float)properties[name];
	}

	// A plain perspective projection; the screen is pixelWidth x pixelHeight.
	public class Camera : Behaviour
	{
		public float fieldOfView = 60, nearClipPlane = 0.3f;
		/// <summary>
		/// The screen is fixed at 800 x 480 unless the host overwrites these fields, whereas in
		/// Unity these are read-only and come from the real screen or render target.
		/// </summary>
		public int pixelWidth = 800, pixelHeight = 480;
		public static Camera main => (Camera)Engine.Find(typeof(Camera), false).FirstOrDefault(c => ((Camera)c).enabled && c.tag == "MainCamera");
		Vector2 HalfSize(float depth)
		{
			float h = MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2) * depth;
			return new Vector2(h * pixelWidth / pixelHeight, h);
		}
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Vector2 half = HalfSize(p.z);
			return new Vector3(p.x / half.x / 2 + 0.5f, p.y / half.y / 2 + 0.5f, p.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector2 half = HalfSize(position.z);
			return transform.position + transform.rotation * new Vector3((position.x - 0.5f) * 2 * half.x, (position.y - 0.5f) * 2 * half.y, position.z);
		}
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1, pitch = 1, time;
		public bool isPlaying;
		/// <summary>
		/// Only Stop clears isPlaying here, whereas in Unity it also turns false when the clip
		/// finishes.
		/// </summary>
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;
		public void Play() => isPlaying = true;
	}

	// A blank unit box in place of a mesh.
	public class Renderer : Component
	{
		public bool enabled = true;
		public Bounds bounds => new Bounds(transform.position, Vector3.one);
	}

	public class MeshRenderer : Renderer { }

	// A box of the given size around the object's position.
	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public Vector3 size = Vector3.one;
	}

	public class MeshCollider : Collider { }

	public enum ForceMode { Force, Impulse }

	public class Rigidbody : Component
	{
		public float mass = 1;
		public Vector3 velocity, angularVelocity;
		public Vector3 position { get => transform.position; set => transform.position = value; }
		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
		public void MovePosition(Vector3 position) => this.position = position;
		public void MoveRotation(Quaternion rotation) => this.rotation = rotation;
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocity += force / mass * (mode == ForceMode.Impulse ? 1 : Time.fixedDeltaTime);
		/// <summary>
		/// Torque is divided by mass here, whereas Unity turns torque into spin through the body's
		/// inertia tensor.
		/// </summary>
		public void AddTorque(Vector3 torque) => angularVelocity += torque / mass * Time.fixedDeltaTime;
		internal void Integrate(float dt)
		{
			position += velocity * dt;
			rotation = Quaternion.Euler(angularVelocity * dt * Mathf.Rad2Deg) * rotation;
		}
	}

	public struct ContactPoint
	{
		public Vector3 normal;
	}

	public class Collision
	{
		public readonly Collider collider;
		public readonly ContactPoint[] contacts;
		internal Collision(Collider other, Vector3 normal)
		{
			collider = other;
			contacts = new[] { new ContactPoint { normal = normal } };
		}
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	// Declared by TouchSteering's fields, which nothing reads.
	public struct Rect { }
	public struct Ray { }
	public struct RaycastHit { }

	public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	public class HideInInspector : Attribute { }
	public class ExecuteInEditMode : Attribute { }
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
