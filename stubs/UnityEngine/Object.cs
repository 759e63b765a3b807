// Stand-in for the Unity engine (UnityEngine): objects, components, MonoBehaviour messages,
// coroutines and the frame loop, as far as the game's scripts use them. It is not the engine:
// the start drives it with Engine.Frame and builds its scenes in code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		/// <summary>
		/// Destroyed objects compare equal to null, as in Unity.
		/// </summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Object o && this == o;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Destroy takes effect at once here: the object is marked destroyed and removed before the
		/// call returns. Unity instead destroys it after the current Update loop. No OnDestroy
		/// message is sent here either, while Unity sends one to each destroyed behaviour.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj is GameObject go)
				Engine.Destroy(go);
			else if (obj is Component c && !c.destroyed)
			{
				if (c is MonoBehaviour mb)
					Engine.Disable(mb);
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
		}

		/// <summary>
		/// The components of that type on active objects.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
		}

		/// <summary>
		/// This marks the root of the target's hierarchy. Unity applies DontDestroyOnLoad only to
		/// root objects.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			Transform t = (target as GameObject)?.transform ?? ((Component)target).transform;
			while (t.parent != null)
				t = t.parent;
			t.gameObject.keepOnLoad = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keepOnLoad;
		private bool _activeSelf = true;

		public GameObject(string name)
		{
			this.name = name;
			// Every object gets a RectTransform here. In Unity, a plain new GameObject gets a
			// Transform.
			transform = new RectTransform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public Transform transform { get; }

		public bool activeSelf
		{
			get { return _activeSelf; }
		}

		public bool activeInHierarchy
		{
			get { return _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			if (!Engine.loading && activeInHierarchy && component is MonoBehaviour mb)
				Engine.Enable(mb);
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>()
		{
			return components.OfType<T>().ToArray();
		}

		public void SetActive(bool value)
		{
			bool wasActive = activeInHierarchy;
			_activeSelf = value;
			if (!Engine.loading && wasActive != activeInHierarchy)
				Engine.SetActive(this, activeInHierarchy);
		}

		/// <summary>
		/// Calls the method of that name on every component, private ones too.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			// A method that no component has is skipped silently here. With its default options,
			// Unity logs an error when nothing receives the message.
			foreach (Component c in components.ToList())
			{
				MethodInfo m = Engine.FindMethod(c.GetType(), methodName);
				if (m != null)
					m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component
	{
		private readonly List<Transform> _children = new List<Transform>();
		private Transform _parent;

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;

		public Transform parent
		{
			get { return _parent; }
			set
			{
				_parent?._children.Remove(this);
				_parent = value;
				_parent?._children.Add(this);
			}
		}

		public int childCount
		{
			get { return _children.Count; }
		}

		public Transform GetChild(int index)
		{
			return _children[index];
		}

		public Transform FindChild(string childName)
		{
			return _children.FirstOrDefault(c => c.name == childName);
		}

		/// <summary>
		/// This adds axis times angle to the Euler angles. Unity composes a rotation instead.
		/// </summary>
		public void Rotate(Vector3 axis, float angle)
		{
			localEulerAngles = localEulerAngles + axis * angle;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}

	public class MonoBehaviour : Component
	{
		internal bool awake, enabledNow, started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return StartCoroutine(routine, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName);
			return StartCoroutine((IEnumerator)m.Invoke(this, new[] { value }), methodName);
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in coroutines.Where(c => c.methodName == methodName).ToList())
				c.Stop();
		}

		private Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			Coroutine coroutine = new Coroutine(this, routine, methodName);
			if (!gameObject.activeInHierarchy)
			{
				Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				coroutine.Stop();
				return coroutine;
			}
			coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	/// <summary>
	/// A running coroutine; waits on what it yields, one step a frame at most.
	/// </summary>
	public sealed class Coroutine : YieldInstruction
	{
		private readonly MonoBehaviour _owner;
		private readonly IEnumerator _routine;
		private object _current;
		private float _resumeAt;
		private int _lastFrame = -1;
		internal readonly string methodName;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			_owner = owner;
			_routine = routine;
			this.methodName = methodName;
		}

		internal void Stop()
		{
			done = true;
			_owner.coroutines.Remove(this);
		}

		internal void Step()
		{
			if (done || _lastFrame == Engine.frameCount || Engine.time < _resumeAt
				|| (_current is Coroutine c && !c.done) || (_current is AsyncOperation op && !op.isDone))
				return;
			_lastFrame = Engine.frameCount;
			bool running = false;
			try
			{
				running = _routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.Log(e);
			}
			if (!running)
			{
				Stop();
				return;
			}
			_current = _routine.Current;
			// WaitForEndOfFrame is treated like null here and resumes on a later frame, since a
			// coroutine takes at most one step a frame. Unity resumes it at the end of the same
			// frame.
			_resumeAt = _current is WaitForSeconds w ? Engine.time + w.seconds : 0;
		}
	}

	/// <summary>
	/// The frame loop of the stand-in: messages, coroutines and scene loads.
	/// </summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
		internal static bool loading;
		internal static float time;
		internal static int frameCount;
		internal static string sceneToLoad;
		internal static AsyncOperation loadOperation;

		/// <summary>
		/// Runs one frame: a pending scene load, Start, Update, then the coroutines.
		/// </summary>
		public static void Frame(float deltaTime)
		{
			Time.deltaTime = Time.unscaledDeltaTime = deltaTime;
			time += deltaTime;
			frameCount++;

			if (sceneToLoad != null)
			{
				string sceneName = sceneToLoad;
				sceneToLoad = null;
				foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.keepOnLoad).ToList())
					Destroy(go);
				loading = true;
				scenes[sceneName]();
				loading = false;
				foreach (MonoBehaviour mb in Behaviours(false))
					Enable(mb);
				loadOperation.isDone = true;
			}

			foreach (MonoBehaviour mb in Behaviours(true))
			{
				if (!mb.started && mb.enabledNow)
				{
					mb.started = true;
					Send(mb, "Start");
				}
			}
			foreach (MonoBehaviour mb in Behaviours(true))
			{
				if (mb.enabledNow)
					Send(mb, "Update");
			}
			foreach (MonoBehaviour mb in Behaviours(true))
			{
				foreach (Coroutine c in mb.coroutines.ToList())
					c.Step();
			}
		}

		/// <summary>
		/// Destroys every object and forgets what is pending, for a new start.
		/// </summary>
		public static void Reset()
		{
			sceneToLoad = null;
			foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToList())
				Destroy(go);
		}

		internal static List<MonoBehaviour> Behaviours(bool enabledNow)
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>())
				.Where(mb => mb.enabledNow == enabledNow).ToList();
		}

		internal static void Enable(MonoBehaviour mb)
		{
			if (!mb.awake)
			{
				mb.awake = true;
				Send(mb, "Awake");
			}
			if (mb.destroyed || mb.enabledNow)
				return;
			mb.enabledNow = true;
			Send(mb, "OnEnable");
		}

		internal static void Disable(MonoBehaviour mb)
		{
			foreach (Coroutine c in mb.coroutines.ToList())
				c.Stop();
			if (!mb.enabledNow)
				return;
			mb.enabledNow = false;
			Send(mb, "OnDisable");
		}

		internal static void SetActive(GameObject go, bool active)
		{
			foreach (GameObject o in Subtree(go).Where(o => o.activeInHierarchy == active).ToList())
			{
				foreach (MonoBehaviour mb in o.components.OfType<MonoBehaviour>().ToList())
				{
					if (active)
						Enable(mb);
					else
						Disable(mb);
				}
			}
		}

		internal static void Destroy(GameObject go)
		{
			if (go.destroyed)
				return;
			List<GameObject> subtree = Subtree(go).ToList();
			if (go.activeInHierarchy)
				SetActive(go, false);
			foreach (GameObject o in subtree)
			{
				o.destroyed = true;
				o.components.ForEach(c => c.destroyed = true);
				objects.Remove(o);
			}
			go.transform.parent = null;
		}

		internal static IEnumerable<GameObject> Subtree(GameObject go)
		{
			yield return go;
			for (int i = 0; i < go.transform.childCount; i++)
				foreach (GameObject o in Subtree(go.transform.GetChild(i).gameObject))
					yield return o;
		}

		internal static MethodInfo FindMethod(Type type, string methodName)
		{
			if (!_methods.TryGetValue((type, methodName), out MethodInfo m))
			{
				for (Type t = type; m == null && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == methodName);
				_methods[(type, methodName)] = m;
			}
			return m;
		}

		private static void Send(MonoBehaviour mb, string message)
		{
			MethodInfo m = FindMethod(mb.GetType(), message);
			if (m != null && m.GetParameters().Length == 0)
			{
				try
				{
					m.Invoke(mb, null);
				}
				catch (TargetInvocationException e)
				{
					// As in Unity, an exception is logged and the frame goes on.
					Debug.Log(e.InnerException);
				}
			}
		}
	}
}
