// Stand-in for the parts of the Unity engine that src/ uses: maths, transforms, plain physics,
// input set by the host, UI texts and sliders, and scene loading.
namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 up => new(0, 1, 0);
		public static Vector3 forward => new(0, 0, 1);
		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
		public static Vector3 operator -(Vector3 a) => a * -1;
		public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	// Held as Euler angles in degrees, turned as Unity turns them: z, then x, then y.
	public struct Quaternion
	{
		internal Vector3 euler;

		public static Quaternion identity => default;
		public static Quaternion Euler(float x, float y, float z) => new() { euler = new(x, y, z) };
		public static Quaternion LookRotation(Vector3 forward) => forward.magnitude == 0 ? identity : Euler(-MathF.Asin(forward.y / forward.magnitude) * 180 / MathF.PI, MathF.Atan2(forward.x, forward.z) * 180 / MathF.PI, 0);

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			var (sx, cx) = MathF.SinCos(q.euler.x * MathF.PI / 180);
			var (sy, cy) = MathF.SinCos(q.euler.y * MathF.PI / 180);
			var (sz, cz) = MathF.SinCos(q.euler.z * MathF.PI / 180);
			var rolled = new Vector3(v.x * cz - v.y * sz, v.x * sz + v.y * cz, v.z);
			var pitched = new Vector3(rolled.x, rolled.y * cx - rolled.z * sx, rolled.y * sx + rolled.z * cx);
			return new Vector3(pitched.x * cy + pitched.z * sy, pitched.y, pitched.z * cy - pitched.x * sy);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation;
		public Vector3 eulerAngles { get => rotation.euler; set => rotation.euler = value; }
		public Vector3 forward => TransformDirection(Vector3.forward);
		public Vector3 right => TransformDirection(new Vector3(1, 0, 0));
		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
	}

	// Plain physics: mass 1, no gravity and no collisions; the frame loop moves each body by its velocity.
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
		public float drag;
		public RigidbodyConstraints constraints;
		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
		public void AddForce(Vector3 force) => velocity += force * Time.deltaTime;
		public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z));
	}

	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezeRotationX = 1, FreezeRotationZ = 2 }

	public class Collider : Component
	{
		public Rigidbody attachedRigidbody => GetComponent<Rigidbody>();
	}

	public class CharacterController : Collider { }

	public class WheelCollider : Collider
	{
		public float steerAngle;
		public float motorTorque;
	}

	public class Camera : Behaviour { }

	public class AudioListener : Behaviour { }

	public class TextMesh : Component
	{
		public string text = "";
		public Color color;
	}

	public static class Mathf
	{
		public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

		// A critically damped spring, solved exactly over one frame; it comes within a tenth of the gap in smoothTime.
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
		{
			float rate = 4 / smoothTime, gap = current - target, push = (currentVelocity + rate * gap) * Time.deltaTime, decay = MathF.Exp(-rate * Time.deltaTime);
			currentVelocity = (currentVelocity - rate * push) * decay;
			return target + (gap + push) * decay;
		}
	}

	public static class Random
	{
		static System.Random generator = new();
		public static int Range(int min, int max) => generator.Next(min, max);
	}

	public static class Time
	{
		internal static int frame;
		/// <summary>
		/// Fixed at 0.02 seconds for every frame, unlike Unity, where deltaTime is the measured
		/// length of the last frame.
		/// </summary>
		public static float deltaTime => 0.02f;
		public static float time => frame * deltaTime;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> values = new();
		public static void SetInt(string key, int value) => values[key] = value;
		/// <summary>
		/// Values live only in memory for the run, unlike Unity, which saves PlayerPrefs to disk.
		/// </summary>
		public static int GetInt(string key) => values.GetValueOrDefault(key);
	}

	public static class Resources
	{
		static Dictionary<string, GameObject> prefabs = new();
		public static Object Load(string path) => prefabs.GetValueOrDefault(path);

		// For the host: registers a prefab, which leaves the scene and takes no part in frames.
		public static GameObject Add(string path, GameObject prefab)
		{
			Engine.objects.Remove(prefab);
			return prefabs[path] = prefab;
		}
	}

	public enum KeyCode { A, D, I, J, K, L, S, Space, V, W }

	// The host says what is held before each frame: key names, "Mouse0", and the mouse's movement.
	public static class Input
	{
		public static HashSet<string> held = new(StringComparer.OrdinalIgnoreCase);
		internal static HashSet<string> previous = new();
		public static float mouseX, mouseY;

		public static bool anyKey => held.Count > 0;
		public static bool GetKey(KeyCode key) => GetKey(key.ToString());
		public static bool GetKey(string name) => held.Contains(name);
		public static bool GetKeyDown(KeyCode key) => GetKeyDown(key.ToString());
		public static bool GetKeyDown(string name) => GetKey(name) && !previous.Contains(name);
		public static bool GetMouseButton(int button) => GetKey("Mouse" + button);
		/// <summary>
		/// Axes jump straight to -1, 0 or 1 from the held keys, and an axis name not listed gives
		/// 0; Unity's default axes ramp toward the value, and Unity throws for an axis that is not
		/// set up.
		/// </summary>
		public static float GetAxis(string axisName) => axisName switch
		{
			"Horizontal" => Axis("d", "a"),
			"Vertical" => Axis("w", "s"),
			"Mouse X" => mouseX,
			"Mouse Y" => mouseY,
			_ => 0
		};

		static float Axis(string plus, string minus) => (GetKey(plus) ? 1 : 0) - (GetKey(minus) ? 1 : 0);
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Slider : Behaviour
	{
		public float maxValue;
		public float value;
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// For the host: builds each scene by its index, as Unity loads it.
		public static Dictionary<int, Action> scenes = new();
		internal static int next = -1;
		public static void LoadScene(int sceneBuildIndex) => next = sceneBuildIndex;
	}
}
