// Stand-in for the Unity engine: the engine's own work (not Unity API) - levels, assets, the frame loop,
// waking, messages, coroutines, input - driven by the host program (the example and the tests).
//
// Host API:
//   void AddLevel(string name, Action build)   registers a level built in code; build index = order of adding.
//                                              Application.LoadLevel(name|index) destroys the scene (not
//                                              DontDestroyOnLoad objects), runs build, then wakes what it made;
//                                              LoadLevelAsync does that at the start of the next frame.
//   void AddResource(string path, Object obj)  makes obj (with its hierarchy) an asset for Resources.Load(path)
//                                              and LoadAll(folder, type): never woken, updated or found; kept
//                                              over level loads. Instantiate it to get a live copy.
//   void Frame(float dt = 1/60f)               one frame: pending level load; wake objects made outside a frame
//                                              (Awake, OnEnable); Time advances (deltaTime = dt * timeScale);
//                                              Physics; Start for new behaviours; Update; coroutines; queued
//                                              Destroys take effect (before rendering, as the engine does);
//                                              OnGUI, then Destroys it queued; this frame's key presses expire.
//   void Run(float seconds, float dt = 1/60f)  frames until that much unscaled time has passed.
//   void SetAcceleration(Vector3 a)            Input.acceleration.
//   void SetMouse(Vector3 position, bool button0)  Input.mousePosition and button 0 held; GetMouseButtonDown/Up
//                                              compare with the previous frame.
//   void SetTouches(params Touch[] touches)    Input.touches until changed.
//   void PressKey(string name)                 Input.GetKeyDown(name) is true during the next frame only.
//   void SetScreen(int width, int height)      Screen.width/height (480x320 after Reset).
//   bool QuitRequested                         Application.Quit was called.
//   List<string> OpenedUrls                    the URLs passed to Application.OpenURL.
//   string LoadedLevelName                     the level loaded last.
//   void Reset()                               clears the whole world for a new test: every object (also
//                                              DontDestroyOnLoad ones), levels, assets, PlayerPrefs, time, input,
//                                              screen, records, GUI/physics state.
// Objects made (or activated, or enabled) by host code outside a frame wake at the next frame's start (or when
// a level build returns), so the host can set their fields first, as a scene load does; inside a frame they
// wake at once. Destroy takes effect at the end of the frame (of the next one, when called by host code).
// Exceptions thrown by game code are not caught: they leave Frame to the caller.
// (GuiTexts and ClickGui(text) are in HostGui.cs.)
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();        // scene and asset objects, by creation
		internal static readonly List<GameObject> pending = new List<GameObject>();        // to wake at the next chance
		internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly List<KeyValuePair<string, Action>> levels = new List<KeyValuePair<string, Action>>();
		internal static int? pendingLevel;
		static bool immediate;   // new objects wake at once (inside a frame, outside a level build)
		static int frame;

		public static bool QuitRequested { get; internal set; }
		public static List<string> OpenedUrls { get; } = new List<string>();
		public static string LoadedLevelName { get; private set; }

		public static void AddLevel(string name, Action build) { levels.Add(new KeyValuePair<string, Action>(name, build)); }

		public static void AddResource(string path, Object obj)
		{
			resources[path] = obj;
			if (obj is GameObject go)
				foreach (GameObject g in All(go))
					g.isAsset = true;
		}

		public static void SetAcceleration(Vector3 acceleration) { Input.acceleration = acceleration; }

		public static void SetMouse(Vector3 position, bool button0)
		{
			Input.mousePosition = position;
			Input.mouse = button0;
		}

		public static void SetTouches(params Touch[] touches) { Input.touchList = (Touch[])touches.Clone(); }
		public static void PressKey(string name) { Input.keysPressed.Add(name); }

		public static void SetScreen(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		public static void Run(float seconds, float dt = 1f / 60f)
		{
			for (double t = 0; t < seconds - dt * 0.001; t += dt)
				Frame(dt);
		}

		public static void Frame(float dt = 1f / 60f)
		{
			bool was = immediate;
			immediate = true;
			try
			{
				frame++;
				if (pendingLevel != null)
				{
					int level = pendingLevel.Value;
					pendingLevel = null;
					LoadLevel(level);
				}
				WakePending();
				Input.keysDown.AddRange(Input.keysPressed);
				Input.keysPressed.Clear();
				Time.deltaTime = dt * Time.timeScale;
				Time.time += Time.deltaTime;
				Time.realtimeSinceStartup += dt;
				Physics.Step(Time.deltaTime);
				foreach (MonoBehaviour b in Live<MonoBehaviour>())
				{
					if (!b.started && IsLive(b))
					{
						b.started = true;
						if (Call(b, "Start") is IEnumerator routine)
							b.StartCoroutine(routine);
					}
				}
				foreach (MonoBehaviour b in Live<MonoBehaviour>())
					if (b.started && IsLive(b))
						Call(b, "Update");
				foreach (Coroutine c in coroutines.ToArray())
				{
					if (c.done || c.frame == frame)
						continue;
					if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
						c.done = true;
					else if (Ready(c))
						Advance(c);
				}
				coroutines.RemoveAll(c => c.done);
				DestroyDue();
				GUI.BeginFrame();
				foreach (MonoBehaviour b in Live<MonoBehaviour>())
					if (b.started && IsLive(b))
						Call(b, "OnGUI");
				DestroyDue();
				Input.keysDown.Clear();
				Input.mouseLastFrame = Input.mouse;
			}
			finally
			{
				immediate = was;
			}
		}

		static void DestroyDue()
		{
			List<KeyValuePair<Object, float>> due = destroyQueue.FindAll(d => d.Value <= Time.time);
			destroyQueue.RemoveAll(d => d.Value <= Time.time);
			foreach (KeyValuePair<Object, float> d in due)
				DestroyNow(d.Key);
		}

		public static void Reset()
		{
			// Scene objects go as a level load takes them (OnDisable, OnDestroy); assets are dropped.
			foreach (GameObject go in objects.ToArray())
				if (!go.isAsset && go.transform.parent == null)
					DestroyNow(go);
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			objects.Clear();
			pending.Clear();
			destroyQueue.Clear();
			coroutines.Clear();
			resources.Clear();
			levels.Clear();
			pendingLevel = null;
			immediate = false;
			frame = 0;
			LoadedLevelName = null;
			QuitRequested = false;
			OpenedUrls.Clear();
			PlayerPrefs.values.Clear();
			Time.timeScale = 1f;
			Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0f;
			Input.acceleration = Input.mousePosition = Vector3.zero;
			Input.mouse = Input.mouseLastFrame = false;
			Input.touchList = new Touch[0];
			Input.keysPressed.Clear();
			Input.keysDown.Clear();
			SetScreen(480, 320);
			Screen.sleepTimeout = -2;
			GUI.ResetState();
		}

		// Components of type T on scene objects that are active in the hierarchy (and enabled, for Behaviours).
		internal static IEnumerable<T> Live<T>() where T : Component
		{
			var found = new List<T>();
			foreach (GameObject go in objects)
				if (!go.isAsset && go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is T t && (!(c is Behaviour b) || b.isEnabled))
							found.Add(t);
			return found;
		}

		static bool IsLive(MonoBehaviour b) { return !b.destroyed && b.isEnabled && !b.gameObject.isAsset && b.gameObject.activeInHierarchy; }

		// ---- levels

		internal static int LevelIndex(string name) { return levels.FindIndex(l => l.Key == name); }

		internal static void LoadLevel(int index)
		{
			if (index < 0 || index >= levels.Count)
			{
				Debug.LogError("Level " + index + " couldn't be loaded: not added with Host.AddLevel");
				return;
			}
			foreach (GameObject go in objects.ToArray())
				if (!go.isAsset && !go.keepOnLoad && go.transform.parent == null)
					DestroyNow(go);
			LoadedLevelName = levels[index].Key;
			bool was = immediate;
			immediate = false;
			levels[index].Value();
			immediate = was;
			WakePending();
		}

		// ---- object life

		// The object and all its descendants.
		static List<GameObject> All(GameObject go)
		{
			var list = new List<GameObject> { go };
			for (int i = 0; i < list.Count; i++)
				foreach (Transform child in list[i].transform.children)
					list.Add(child.gameObject);
			return list;
		}

		// The object and the descendants that are active below it, parents first.
		internal static List<GameObject> Subtree(GameObject go)
		{
			var list = new List<GameObject> { go };
			for (int i = 0; i < list.Count; i++)
				foreach (Transform child in list[i].transform.children)
					if (child.gameObject.activeSelf)
						list.Add(child.gameObject);
			return list;
		}

		// Awake on every script not yet woken, then OnEnable on every enabled behaviour, in the active part of the hierarchy.
		internal static void Wake(GameObject go)
		{
			if (go.isAsset || go.destroyed || !go.activeInHierarchy)
				return;
			if (!immediate)
			{
				pending.Add(go);
				return;
			}
			List<GameObject> list = Subtree(go);
			foreach (GameObject g in list)
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour b && !b.awoken && !b.destroyed && g.activeInHierarchy)
					{
						b.awoken = true;
						Call(b, "Awake");
					}
			foreach (GameObject g in list)
				foreach (Component c in g.components.ToArray())
					if (c is Behaviour b && b.isEnabled && !b.enableCalled && !b.destroyed && g.activeInHierarchy)
					{
						b.enableCalled = true;
						if (b is MonoBehaviour m)
							Call(m, "OnEnable");
					}
		}

		static void WakePending()
		{
			bool was = immediate;
			immediate = true;
			while (pending.Count > 0)
			{
				GameObject[] list = pending.ToArray();
				pending.Clear();
				foreach (GameObject go in list)
					Wake(go.transform.root.gameObject);
			}
			immediate = was;
		}

		// After SetActive or a new parent: wake what became active, or disable what became inactive.
		internal static void ActiveChanged(GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (now && !was)
				Wake(go);
			else if (was && !now)
			{
				List<GameObject> list = Subtree(go);
				DisableAll(list);
				foreach (Coroutine c in coroutines)
					if (list.Contains(c.owner.gameObject))
						c.done = true;
			}
		}

		static void DisableAll(List<GameObject> list)
		{
			foreach (GameObject g in list)
				foreach (Component c in g.components.ToArray())
					if (c is Behaviour b)
						Disable(b);
		}

		internal static void Disable(Behaviour b)
		{
			if (!b.enableCalled)
				return;
			b.enableCalled = false;
			if (b is MonoBehaviour m)
				Call(m, "OnDisable");
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			if (obj is GameObject go)
			{
				List<GameObject> list = All(go);
				DisableAll(list);
				foreach (GameObject g in list)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour m && m.awoken)
							Call(m, "OnDestroy");
				go.transform.parentTransform?.children.Remove(go.transform);
				foreach (GameObject g in list)
				{
					g.destroyed = true;
					foreach (Component c in g.components)
						c.destroyed = true;
				}
				objects.RemoveAll(g => g.destroyed);
			}
			else if (obj is Transform)
				Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject");
			else if (obj is Component c)
			{
				if (c is Behaviour b)
					Disable(b);
				if (c is MonoBehaviour m && m.awoken)
					Call(m, "OnDestroy");
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
			else
				obj.destroyed = true;
		}

		// ---- reflection: lifecycle methods and messages (any visibility, declared on the script's classes)

		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		static MethodInfo Method(Type type, string name, int parameters)
		{
			if (methods.TryGetValue((type, name, parameters), out MethodInfo m))
				return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (candidate.Name == name && candidate.GetParameters().Length == parameters && !candidate.ContainsGenericParameters)
					{
						m = candidate;
						break;
					}
			return methods[(type, name, parameters)] = m;
		}

		static object Call(MonoBehaviour b, string name)
		{
			MethodInfo m = Method(b.GetType(), name, 0);
			return m == null ? null : m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		// A method with one parameter when a value is given (numbers converted to its type), else one without;
		// one without also takes a value. False when the script has no such method, or when it only has one
		// that needs a value and none is given.
		static bool TryInvoke(MonoBehaviour target, string name, object value, out object result)
		{
			MethodInfo none = Method(target.GetType(), name, 0), one = Method(target.GetType(), name, 1);
			MethodInfo m = value != null ? one ?? none : none;
			result = null;
			if (value == null && none == null && one != null)
				Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + ": no value given, but it takes one");
			if (m == null)
				return false;
			object[] args = null;
			if (m == one)
			{
				Type p = one.GetParameters()[0].ParameterType;
				args = new[] { p.IsInstanceOfType(value) ? value : Convert.ChangeType(value, p) };
			}
			result = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			return true;
		}

		// StartCoroutine(methodName, value): the method's result.
		internal static object Invoke(MonoBehaviour target, string name, object value)
		{
			if (TryInvoke(target, name, value, out object result))
				return result;
			Debug.LogError("Coroutine '" + name + "' couldn't be started: no such method on " + target.GetType().Name);
			return null;
		}

		// To every script on the active target objects; an IEnumerator result runs as a coroutine of that script.
		internal static void Send(List<GameObject> targets, string name, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject go in targets)
			{
				if (go.destroyed || !go.activeInHierarchy)
					continue;
				foreach (Component c in go.components.ToArray())
				{
					if (c is MonoBehaviour b && !b.destroyed && TryInvoke(b, name, value, out object result))
					{
						received = true;
						if (result is IEnumerator routine)
							b.StartCoroutine(routine);
					}
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// ---- coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null)
				return null;
			if (owner.gameObject.isAsset || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, name = name };
			c.stack.Push(routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static bool Ready(Coroutine c)
		{
			if (c.wait is WaitForSeconds)
				return Time.time >= c.until;
			if (c.wait is Coroutine other)
				return other.done;
			if (c.wait is WWW www)
				return www.isDone;
			return true;
		}

		// Runs steps until one yields something to wait for; a yielded IEnumerator runs nested at once.
		static void Advance(Coroutine c)
		{
			c.frame = frame;
			while (!c.done)
			{
				IEnumerator e = c.stack.Peek();
				if (!e.MoveNext())
				{
					c.stack.Pop();
					c.done = c.stack.Count == 0;
					continue;
				}
				c.wait = e.Current;
				if (c.wait is IEnumerator nested)
				{
					c.stack.Push(nested);
					continue;
				}
				if (c.wait is WaitForSeconds w)
					c.until = Time.time + w.seconds;
				return;
			}
		}
	}
}
