// A plain stand-in for the Unity engine: what the scripts and the start call, and the frame tick.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using N = System.Numerics;

namespace UnityEngine {
	public record struct Vector2(float x, float y) {
		public static Vector2 zero => default;
		public float sqrMagnitude => x * x + y * y;
		public float magnitude => MathF.Sqrt(sqrMagnitude);
		public Vector2 normalized => magnitude > 1e-5f ? this * (1f / magnitude) : zero;
		public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;
		public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
		public static Vector2 operator *(Vector2 a, float k) => new(a.x * k, a.y * k);
		public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0f);
		public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
	}

	public record struct Vector3(float x, float y, float z) {
		public static Vector3 zero => default;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
		public static Vector3 operator -(Vector3 a) => a * -1f;
		public static Vector3 operator *(Vector3 a, float k) => new(a.x * k, a.y * k, a.z * k);
		internal N.Vector3 n => new(x, y, z);
		internal static Vector3 From(N.Vector3 v) => new(v.X, v.Y, v.Z);
	}

	public record struct Quaternion(N.Quaternion q) {
		const float DEG = MathF.PI / 180f;
		public static Quaternion identity => new(N.Quaternion.Identity);
		public static Quaternion Euler(float x, float y, float z) => new(N.Quaternion.CreateFromYawPitchRoll(y * DEG, x * DEG, z * DEG));
		public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);
		public static Quaternion Inverse(Quaternion r) => new(N.Quaternion.Inverse(r.q));
		public static Quaternion operator *(Quaternion a, Quaternion b) => new(a.q * b.q);
		public static Vector3 operator *(Quaternion r, Vector3 v) => Vector3.From(N.Vector3.Transform(v.n, r.q));
		public static Quaternion LookRotation(Vector3 forward, Vector3 up) => new(N.Quaternion.CreateFromRotationMatrix(N.Matrix4x4.CreateWorld(default, -forward.n, N.Vector3.Cross(up.n, forward.n).LengthSquared() > 1e-12f ? up.n : N.Vector3.UnitX)));
		public Vector3 eulerAngles {
			get {
				var m = N.Matrix4x4.CreateFromQuaternion(q);
				// Angles come out in -180..180 here, whereas Unity reports 0..360.
				return new Vector3(MathF.Asin(Math.Clamp(-m.M32, -1f, 1f)), MathF.Atan2(m.M31, m.M33), MathF.Atan2(m.M12, m.M22)) * (1f / DEG);
			}
		}
	}

	public struct Color { public static Color gray, cyan; }
	public static class Mathf { public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f); }
	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public static class Time {
		public static float timeScale = 1f, unscaledDeltaTime;
		public static float deltaTime => unscaledDeltaTime * timeScale;
	}

	public enum KeyCode { Space, Return, R }

	public static class Input {
		public static Dictionary<string, float> Axes = new();
		public static HashSet<string> Pressed = new();
		/// <summary>
		/// Unknown axes read 0 here, whereas Unity throws for an axis that is not set up.
		/// </summary>
		public static float GetAxis(string name) => Axes.GetValueOrDefault(name);
		public static bool GetButtonDown(string name) => Pressed.Contains(name);
		public static bool GetKeyDown(KeyCode key) => Pressed.Contains(key.ToString());
	}

	public static class LayerMask { public static int NameToLayer(string name) => Array.IndexOf(new[] { "Default", "walls", "player", "door" }, name); }

	public class SerializeField : Attribute { }
	public class Header : Attribute { public Header(string header) { } }

	public class GameObject {
		internal static List<GameObject> _all = new();
		internal List<Component> _components = new();
		public string tag;
		public int layer;
		public Transform transform;
		public bool activeSelf { get; private set; } = true;

		public GameObject() { _all.Add(this); transform = AddComponent<Transform>(); }
		public T AddComponent<T>() where T : Component, new() { var c = new T { gameObject = this }; _components.Add(c); return c; }
		public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();
		public void SetActive(bool value) => activeSelf = value;
		public bool CompareTag(string value) => tag == value;
	}

	public class Component {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInParent<T>() where T : class => GetComponent<T>() ?? transform.parent?.GetComponentInParent<T>();
	}

	public class Transform : Component {
		public Transform parent;
		public Vector3 localPosition, localScale = new(1f, 1f, 1f);
		public Quaternion localRotation = Quaternion.identity;
		Quaternion parentRotation => parent?.rotation ?? Quaternion.identity;
		public Vector3 position {
			// Parent scale is ignored here, unlike Unity.
			get => (parent?.position ?? default) + parentRotation * localPosition;
			set => localPosition = Quaternion.Inverse(parentRotation) * (value - (parent?.position ?? default));
		}
		public Quaternion rotation {
			get => parentRotation * localRotation;
			set => localRotation = Quaternion.Inverse(parentRotation) * value;
		}
		public Vector3 up => rotation * new Vector3(0f, 1f, 0f);
		public Vector3 right => rotation * new Vector3(1f, 0f, 0f);
		public Vector3 InverseTransformPoint(Vector3 point) => Quaternion.Inverse(rotation) * (point - position);
	}

	public class MonoBehaviour : Component { public void Invoke(string methodName, float time) => DOTween.To(() => 0f, t => { }, 1f, time).OnComplete(() => Engine.call(this, methodName)); }

	/// <summary>
	/// Only velocity moves the body here; there is no gravity, unlike Unity's default.
	/// </summary>
	public class Rigidbody2D : Component { public Vector2 velocity; }
	public class MeshFilter : Component { public Mesh sharedMesh; }
	public class SpriteRenderer : Component { public Color color; }
	public class CanvasGroup : Component { public float alpha; }
	public class Mesh { public Vector3[] vertices; public int[] triangles; }
	public class Collision2D { public Collider2D collider; }
	public struct RaycastHit2D { public Collider2D collider; public Vector2 point; }

	/// <summary>
	/// Unity's Collider2D is an abstract base without a size; this stub treats every collider as an
	/// axis-aligned box.
	/// </summary>
	public class Collider2D : Component {
		public Vector2 size;
		public bool isTrigger;
		internal bool Overlaps(Vector2 point, Vector2 other) => MathF.Abs(transform.position.x - point.x) * 2f < size.x + other.x && MathF.Abs(transform.position.y - point.y) * 2f < size.y + other.y;
	}

	public static class Physics2D {
		static List<Collider2D> onLayers(int layerMask) => Engine.Active<Collider2D>().FindAll(c => (layerMask >> c.gameObject.layer & 1) != 0);
		/// <summary>
		/// The angle is ignored, and the first overlapping collider found is returned.
		/// </summary>
		public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask) => onLayers(layerMask).Find(c => c.Overlaps(point, size));
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) {
			var colliders = onLayers(layerMask);
			direction = direction.normalized;
			// The ray is sampled every 0.05 units, so the hit point is approximate and thin
			// colliders can be skipped.
			for(float t = 0f; t <= distance; t += 0.05f) {
				Vector2 point = origin + direction * t;
				var hit = colliders.Find(c => c.Overlaps(point, default));
				if(hit != null) return new RaycastHit2D { collider = hit, point = point };
			}
			return default;
		}
	}

	public static class Engine {
		public static Action[] Scenes;
		internal static int? _pending;
		internal static int _active;
		static HashSet<MonoBehaviour> _started = new();
		static HashSet<(Collider2D, Collider2D)> _touching = new();
		/// <summary>
		/// Only each object's own flag is checked, so children of an inactive parent still run,
		/// unlike Unity.
		/// </summary>
		internal static List<T> Active<T>() => GameObject._all.Where(g => g.activeSelf).SelectMany(g => g._components.OfType<T>()).ToList();
		internal static void call(MonoBehaviour b, string method, params object[] args) => b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);

		public static void Tick(float dt) {
			if(_pending is int scene) {
				_pending = null;
				GameObject._all.Clear();
				DOTween._tweens.Clear();
				Scenes[_active = scene]();
			}
			Time.unscaledDeltaTime = dt;
			var fresh = Active<MonoBehaviour>().FindAll(_started.Add);
			fresh.ForEach(b => call(b, "Awake"));
			fresh.ForEach(b => call(b, "Start"));
			Active<MonoBehaviour>().ForEach(b => call(b, "Update"));
			DOTween.Step();
			Active<Rigidbody2D>().ForEach(rb => rb.transform.position += (Vector3)(rb.velocity * Time.deltaTime));
			var colliders = Active<Collider2D>();
			var touching = new HashSet<(Collider2D, Collider2D)>();
			foreach(var a in colliders) foreach(var b in colliders) {
				if(a == b || !a.Overlaps(b.transform.position, b.size) || !touching.Add((a, b)) || _touching.Contains((a, b))) continue;
				bool trigger = a.isTrigger || b.isTrigger;
				// Contacts fire without any Rigidbody2D and nothing blocks movement, whereas Unity
				// needs a body and keeps solid colliders apart.
				foreach(var m in a.gameObject._components.OfType<MonoBehaviour>()) call(m, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? b : new Collision2D { collider = b });
			}
			_touching = touching;
			Active<MonoBehaviour>().ForEach(b => call(b, "LateUpdate"));
		}
	}
}

namespace UnityEngine.SceneManagement {
	public record struct Scene(int buildIndex);

	public static class SceneManager {
		public static void LoadScene(int sceneBuildIndex) => Engine._pending = sceneBuildIndex;
		public static Scene GetActiveScene() => new(Engine._active);
	}
}
