// Stand-in for the Unity engine: a plain engine with no renderer, holding only the members that
// src/ calls and the frame loop that the example host steps.
using System.Collections;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		static bool Dead(Object o) => (object)o == null || o.destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : (object)a == b;
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => base.Equals(o);
		public override int GetHashCode() => base.GetHashCode();

		public static GameObject Instantiate(GameObject original) => Instantiate(original, original.transform.position, original.transform.rotation);
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
		{
			// Fields are copied shallowly: only references to the original or its components are
			// redirected to the copy, so arrays and other objects stay shared with the original,
			// whereas Unity copies serialized arrays.
			var copy = (GameObject)original.MemberwiseClone();
			var map = new Dictionary<object, object> { [original] = copy };
			copy.name = original.name + "(Clone)";
			copy.components = original.components.Select(c => (Component)(map[c] = c.MemberwiseClone())).ToList();
			foreach (var o in copy.components.Append<object>(copy))
			{
				for (var type = o.GetType(); type != null; type = type.BaseType)
				{
					foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (field.GetValue(o) is object value && map.TryGetValue(value, out var mapped))
						{
							field.SetValue(o, mapped);
						}
					}
				}
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.objects.Add(copy);
			Engine.pending.AddRange(copy.components);
			Engine.Wake();
			return copy;
		}

		public static void Destroy(Object obj, float t = 0)
		{
			if (t > 0)
			{
				Engine.timed.Add((obj, Time.time + t));
				return;
			}
			if (obj == null)
			{
				return;
			}
			if (obj is GameObject g)
			{
				Engine.objects.Remove(g);
				// Destruction takes effect at once here, whereas Unity defers it to the end of the
				// current frame.
				g.components.ForEach(c => c.destroyed = true);
			}
			if (obj is Component component)
			{
				component.gameObject.components.Remove(component);
			}
			obj.destroyed = true;
		}

		public static void DontDestroyOnLoad(GameObject target) => target.kept = true;
		public static T[] FindObjectsOfType<T>() where T : Component => Engine.objects.SelectMany(g => g.components.OfType<T>()).ToArray();
		public static T FindObjectOfType<T>() where T : Component => FindObjectsOfType<T>().FirstOrDefault();
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new();
		internal bool kept;

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			transform = AddComponent<Transform>();
		}

		public bool CompareTag(string tag) => this.tag == tag;
		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.tag == tag).ToArray();

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			Engine.pending.Add(component);
			if (!Engine.loading)
			{
				Engine.Wake();
			}
			return component;
		}

		public void SendMessage(string methodName, object value)
		{
			// A message that no component handles is dropped silently here, whereas Unity by
			// default logs an error when there is no receiver.
			foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
			{
				Engine.Call(behaviour, methodName, value);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine, null);
		public void StartCoroutine(string methodName) => Engine.Run(this, (IEnumerator)Engine.Method(this, methodName).Invoke(this, null), methodName);
		public void StopCoroutine(string methodName) => Engine.routines.RemoveAll(r => r.owner == this && r.name == methodName);
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	// The frame loop that the host steps, as Unity runs it.
	public static class Engine
	{
		public static int scene;
		internal static List<GameObject> objects = new();
		internal static List<Component> pending = new();
		internal static bool loading;
		internal static List<(Object obj, float time)> timed = new();
		internal static List<Routine> routines = new();

		public static void Reset()
		{
			objects.ToList().ForEach(g => Object.Destroy(g));
			timed.Clear();
			routines.Clear();
			PlayerPrefs.values.Clear();
			Input.held.Clear();
			Input.previous.Clear();
			Time.frame = 0;
			SceneManager.next = -1;
			Photon.Pun.PhotonNetwork.IsConnected = Photon.Pun.PhotonNetwork.IsMasterClient = true;
		}

		public static void Load(int index)
		{
			objects.Where(g => !g.kept).ToList().ForEach(g => Object.Destroy(g));
			scene = index;
			loading = true;
			SceneManager.scenes[index]();
			loading = false;
			Wake();
		}

		public static void Frame()
		{
			Time.frame++;
			foreach (var behaviour in Behaviours().Where(b => !b.started))
			{
				behaviour.started = true;
				Call(behaviour, "Start");
			}
			Call("FixedUpdate");
			foreach (var body in Object.FindObjectsOfType<Rigidbody>())
			{
				// Bodies move by velocity and linear drag alone here; gravity, collisions and
				// triggers are not simulated as they are in Unity's physics.
				body.transform.position += body.velocity * Time.deltaTime;
				body.velocity *= 1 - body.drag * Time.deltaTime;
			}
			Call("Update");
			foreach (var routine in routines.ToList())
			{
				if (routine.owner.destroyed)
				{
					routines.Remove(routine);
				}
				else if (Time.time >= routine.until)
				{
					Step(routine);
				}
			}
			Call("LateUpdate");
			foreach (var doomed in timed.Where(d => d.time <= Time.time).ToList())
			{
				timed.Remove(doomed);
				Object.Destroy(doomed.obj);
			}
			Input.previous = new HashSet<string>(Input.held, Input.held.Comparer);
			if (SceneManager.next >= 0)
			{
				var index = SceneManager.next;
				SceneManager.next = -1;
				Load(index);
			}
		}

		static IEnumerable<MonoBehaviour> Behaviours() => objects.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()).Where(b => b.enabled && !b.destroyed);

		static void Call(string message)
		{
			foreach (var behaviour in Behaviours().Where(b => b.started))
			{
				Call(behaviour, message);
			}
		}

		internal static void Call(object target, string message, params object[] args) => Method(target, message)?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
		internal static MethodInfo Method(object target, string name) => target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

		internal static void Wake()
		{
			var components = pending.ToList();
			pending.Clear();
			foreach (var component in components.Where(c => objects.Contains(c.gameObject)))
			{
				Call(component, "Awake");
				// OnEnable is called here even for a disabled component, which Unity does not do.
				Call(component, "OnEnable");
			}
		}

		internal static void Run(MonoBehaviour owner, IEnumerator body, string name)
		{
			var routine = new Routine { owner = owner, name = name, body = body };
			routines.Add(routine);
			Step(routine);
		}

		static void Step(Routine routine)
		{
			if (!routine.body.MoveNext())
			{
				routines.Remove(routine);
			}
			else
			{
				routine.until = routine.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
			}
		}
	}

	class Routine
	{
		internal MonoBehaviour owner;
		internal string name;
		internal IEnumerator body;
		internal float until;
	}
}
