// Stand-in for the Unity engine's player loop: scenes, messages, coroutines and frames, driven by the program that hosts it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 30f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Action> nextFrame = new List<Action>();
		static readonly List<KeyValuePair<string, Action>> buildList = new List<KeyValuePair<string, Action>>();
		static bool loading;
		static int? pendingLevel;
		internal static int loadedLevel;
		public static bool QuitRequested { get; set; }

		/// <summary>The live objects, in the order they were made.</summary>
		public static IEnumerable<GameObject> Objects
		{
			get { return objects.Where(o => o.activeInHierarchy).ToList(); }
		}

		public static void AddScene(string name, Action setUp)
		{
			if (SceneIndex(name) < 0)
				buildList.Add(new KeyValuePair<string, Action>(name, setUp));
		}

		internal static int SceneIndex(string name)
		{
			return buildList.FindIndex(s => s.Key == name);
		}

		internal static void RequestLoad(int index)
		{
			pendingLevel = index;
		}

		/// <summary>Loads a scene: every object not kept is destroyed, the set-up runs, then Awake and OnEnable.</summary>
		public static void LoadScene(string name)
		{
			int index = SceneIndex(name);
			if (index < 0)
				throw new ArgumentException("no scene named " + name);
			foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.keptOnLoad).ToList())
				DestroyObject(go);
			loadedLevel = index;
			GUI.drawn.Clear();
			int first = objects.Count;
			loading = true;
			buildList[index].Value();
			loading = false;
			foreach (GameObject go in objects.Skip(first).ToList())
				Wake(go);
		}

		/// <summary>Runs an action at the next frame, as a phone's service answers.</summary>
		public static void NextFrame(Action action)
		{
			nextFrame.Add(action);
		}

		/// <summary>One frame: time, Start, Update, answers, coroutines, OnGUI, then a requested level load.</summary>
		public static void Frame()
		{
			// Time advances by a fixed 1/30 second per frame here, where Unity's Time.time follows
			// real elapsed time.
			Time.time += FrameTime;
			Time.deltaTime = FrameTime;
			foreach (MonoBehaviour b in Live())
			{
				if (!b.started && Alive(b))
				{
					b.started = true;
					Call(b, "Start");
				}
			}
			foreach (MonoBehaviour b in Live())
				if (b.started && Alive(b))
					Call(b, "Update");
			List<Action> answers = nextFrame.ToList();
			nextFrame.Clear();
			foreach (Action answer in answers)
				Guard(answer);
			foreach (Coroutine c in coroutines.ToList())
				Resume(c);
			coroutines.RemoveAll(c => c.finished);
			GUI.drawn.Clear();
			foreach (MonoBehaviour b in Live())
				if (Alive(b))
					Call(b, "OnGUI");
			Input.EndFrame();
			if (pendingLevel.HasValue)
			{
				int level = pendingLevel.Value;
				pendingLevel = null;
				LoadScene(buildList[level].Key);
			}
		}

		static List<MonoBehaviour> Live()
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		}

		static bool Alive(MonoBehaviour b)
		{
			return b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;
		}

		internal static void Wake(GameObject go)
		{
			if (loading || !go.activeInHierarchy)
				return;
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
			{
				if (b.awoken || go.destroyed)
					continue;
				b.awoken = true;
				Call(b, "Awake");
				if (!go.destroyed)
					Call(b, "OnEnable");
			}
			foreach (Transform child in go.transform.children.ToList())
				Wake(child.gameObject);
		}

		/// <summary>Calls a message by name, private ones too; an exception is logged and the game goes on, as in Unity.</summary>
		static void Call(MonoBehaviour b, string message)
		{
			MethodInfo method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (method != null)
				Guard(() => method.Invoke(b, null));
		}

		static void Guard(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Exception inner = e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e;
				Debug.Log(inner.GetType().Name + ": " + inner.Message);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			var c = new Coroutine(owner, routine, methodName);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Resume(Coroutine c)
		{
			if (c.finished)
				return;
			if (c.owner.destroyed || c.owner.gameObject.destroyed)
			{
				c.finished = true;
				return;
			}
			if (!c.owner.gameObject.activeInHierarchy)
				return;
			if (c.waitingFor is WaitForSeconds && Time.time < c.resumeAt)
				return;
			Step(c);
		}

		static void Step(Coroutine c)
		{
			bool more = false;
			Guard(() => more = c.routine.MoveNext());
			if (!more)
			{
				c.finished = true;
				return;
			}
			c.waitingFor = c.routine.Current;
			if (c.waitingFor is WaitForSeconds wait)
				c.resumeAt = Time.time + wait.seconds - 0.001f;
		}

		internal static void DestroyObject(GameObject go)
		{
			if (go.destroyed)
				return;
			foreach (Transform child in go.transform.children.ToList())
				DestroyObject(child.gameObject);
			// OnDisable is the only message sent on destruction here; Unity would also call
			// OnDestroy on each awoken behaviour.
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>())
				if (b.awoken)
					Call(b, "OnDisable");
			go.destroyed = true;
			foreach (Component c in go.components)
				c.destroyed = true;
			go.transform.parent = null;
			objects.Remove(go);
			foreach (Coroutine c in coroutines.Where(c => c.owner.gameObject == go))
				c.finished = true;
		}

		/// <summary>Copies a whole hierarchy and its components; references inside it point at the copies.</summary>
		internal static GameObject Clone(GameObject source, Vector3 position)
		{
			var map = new Dictionary<object, object>();
			bool wasLoading = loading;
			loading = true;
			GameObject copy = CloneTree(source, null, map);
			loading = wasLoading;
			foreach (KeyValuePair<object, object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
				CopyFields(pair.Key, pair.Value, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			Wake(copy);
			return copy;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			var copy = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
			copy.transform.position = source.transform.position;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.parent = parent;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components.Skip(1))
			{
				Component cc = copy.AddComponent(c.GetType());
				cc.name = c.name;
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children)
				CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour))
					continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(from);
					if (value != null && map.TryGetValue(value, out object mapped))
						value = mapped;
					f.SetValue(to, value);
				}
			}
		}
	}
}
