// Engine stand-in: the player loop, scenes in memory, activation, destruction and cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal sealed class SceneData
	{
		static int nextHandle = 1;

		public readonly int handle = nextHandle++;
		public string name;
		public string path;
		public int buildIndex = -1;
		public Action setup;
		public bool isLoaded;
		public readonly List<GameObject> roots = new List<GameObject>();
	}

	internal static class Runtime
	{
		public static readonly List<SceneData> loadedScenes = new List<SceneData>();
		public static SceneData activeScene;
		public static SceneData loadingScene;
		public static int deferDepth;
		public static bool assetMode;
		public static bool quitRequested;
		public static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<Action> endOfFrame = new List<Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static SceneData ddolScene;

		public static void AddRoot(GameObject go)
		{
			if (assetMode)
			{
				go.isAsset = true;
				return;
			}
			SceneData scene = loadingScene ?? activeScene;
			if (scene == null)
			{
				scene = new SceneData { name = "Untitled", path = string.Empty, isLoaded = true };
				loadedScenes.Add(scene);
				activeScene = scene;
			}
			scene.roots.Add(go);
			go.rootScene = scene;
		}

		public static void Attach(GameObject go, Component component)
		{
			component.m_GameObject = go;
			go.components.Add(component);
			if (component is MonoBehaviour mb)
				behaviours.Add(mb);
		}

		public static void Reparent(Transform t, Transform parent)
		{
			GameObject go = t.gameObject;
			if (t.m_Parent != null)
				t.m_Parent.children.Remove(t);
			else if (go.rootScene != null)
				go.rootScene.roots.Remove(go);
			SceneData formerScene = t.root.gameObject.rootScene ?? go.rootScene;
			t.m_Parent = parent;
			if (parent != null)
			{
				parent.children.Add(t);
				go.isAsset = parent.gameObject.isAsset;
				go.rootScene = null;
			}
			else if (!go.isAsset)
			{
				go.rootScene = formerScene ?? loadingScene ?? activeScene;
				go.rootScene?.roots.Add(go);
			}
		}

		public static void MoveToDontDestroyOnLoad(GameObject root)
		{
			if (root.isAsset || root.rootScene == ddolScene)
				return;
			if (ddolScene == null)
				ddolScene = new SceneData { name = "DontDestroyOnLoad", path = string.Empty, isLoaded = true };
			root.rootScene?.roots.Remove(root);
			root.rootScene = ddolScene;
			ddolScene.roots.Add(root);
		}

		public static IEnumerable<SceneData> AllScenes()
		{
			return ddolScene == null ? loadedScenes.ToList() : loadedScenes.Concat(new[] { ddolScene }).ToList();
		}

		public static IEnumerable<GameObject> AllObjects()
		{
			foreach (SceneData scene in AllScenes())
			{
				foreach (GameObject root in scene.roots.ToArray())
				{
					foreach (Transform t in Walk(root.transform))
						yield return t.gameObject;
				}
			}
		}

		public static IEnumerable<Transform> Walk(Transform t)
		{
			yield return t;
			foreach (Transform child in t.children.ToArray())
			{
				foreach (Transform d in Walk(child))
					yield return d;
			}
		}

		public static string PathOf(Transform t)
		{
			return t.m_Parent == null ? t.name : PathOf(t.m_Parent) + "/" + t.name;
		}

		public static GameObject FindByPath(string path, bool includeInactive = false)
		{
			return AllObjects().FirstOrDefault(go => PathOf(go.transform) == path && (includeInactive || go.activeInHierarchy));
		}

		public static List<Object> FindObjectsOfType(Type type)
		{
			return AllObjects().Where(go => go.activeInHierarchy)
				.SelectMany(go => go.components).Where(c => !c.destroyed && type.IsInstanceOfType(c)).Cast<Object>().ToList();
		}

		/// <summary>
		/// Brings every behaviour under go in line with its object's activity: Awake once, OnEnable
		/// and OnDisable as it turns on and off; coroutines stop when the object goes inactive.
		/// </summary>
		public static void Sync(GameObject go)
		{
			if (deferDepth > 0 || go.isAsset || go.destroyed)
				return;
			foreach (Component c in go.components.ToArray())
			{
				if (c is Behaviour b)
					Sync(b);
			}
			foreach (Transform child in go.transform.children.ToArray())
				Sync(child.gameObject);
		}

		public static void Sync(Behaviour b)
		{
			GameObject go = b.gameObject;
			if (deferDepth > 0 || go.isAsset || b.destroyed)
				return;
			if (b is MonoBehaviour && !b.awoken && go.activeInHierarchy)
			{
				b.awoken = true;
				Invoke(b, "Awake");
			}
			bool on = go.activeInHierarchy && b.m_Enabled && !b.destroyed;
			if (on && !b.enableCalled)
			{
				b.enableCalled = true;
				Invoke(b, "OnEnable");
			}
			else if (!on && b.enableCalled)
			{
				b.enableCalled = false;
				Invoke(b, "OnDisable");
			}
			if (!go.activeInHierarchy && b is MonoBehaviour mb)
				Coroutines.StopAll(mb);
		}

		public static MethodInfo FindMethod(Type type, string name)
		{
			MethodInfo found;
			if (methods.TryGetValue((type, name), out found))
				return found;
			for (Type t = type; found == null && t != null && t != typeof(Behaviour); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
					.OrderBy(m => m.GetParameters().Length).FirstOrDefault();
			}
			methods[(type, name)] = found;
			return found;
		}

		/// <summary>
		/// Calls a message method if the behaviour has one; exceptions are logged and play goes on.
		/// An IEnumerator result runs as a coroutine, as Start may.
		/// </summary>
		public static bool Invoke(Behaviour b, string name, object arg = null)
		{
			MethodInfo m = FindMethod(b.GetType(), name);
			if (m == null)
				return false;
			try
			{
				object result = m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null);
				if (result is IEnumerator routine && b is MonoBehaviour mb)
					mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e);
			}
			return true;
		}

		public static void QueueDestroy(Object obj)
		{
			if (!destroyQueue.Contains(obj))
				destroyQueue.Add(obj);
		}

		public static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray())
					DestroyNow(child.gameObject);
				bool wasActive = go.activeInHierarchy;
				foreach (Component c in go.components.ToArray())
					DestroyComponent(c, wasActive);
				if (go.transform.m_Parent != null)
					go.transform.m_Parent.children.Remove(go.transform);
				go.rootScene?.roots.Remove(go);
				go.destroyed = true;
			}
			else if (obj is Component c)
			{
				if (!(c is Transform))
				{
					DestroyComponent(c, c.gameObject.activeInHierarchy);
					c.gameObject.components.Remove(c);
				}
			}
			else
			{
				obj.destroyed = true;
			}
		}

		static void DestroyComponent(Component c, bool wasActive)
		{
			if (c is Behaviour b)
			{
				if (b.enableCalled)
				{
					b.enableCalled = false;
					Invoke(b, "OnDisable");
				}
				if (b is MonoBehaviour mb)
				{
					Coroutines.StopAll(mb);
					if (mb.awoken)
						Invoke(mb, "OnDestroy");
					behaviours.Remove(mb);
				}
			}
			c.destroyed = true;
		}

		public static Object Instantiate(Object original, Transform parent, Vector3? position, Quaternion? rotation)
		{
			if (original is ScriptableObject so)
			{
				var copy = (ScriptableObject)Serialization.CloneObject(so, new Dictionary<object, object>());
				copy.name = so.name + "(Clone)";
				return copy;
			}
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone;
			deferDepth++;
			try
			{
				clone = CopyHierarchy(source, map);
				foreach (KeyValuePair<object, object> pair in map.ToArray())
				{
					if (pair.Key is Component from)
						Serialization.CopyFields(from, pair.Value, map);
				}
				clone.name = source.name + "(Clone)";
				if (parent != null)
					Reparent(clone.transform, parent);
				if (position.HasValue)
					clone.transform.position = position.Value;
				if (rotation.HasValue)
					clone.transform.rotation = rotation.Value;
			}
			finally
			{
				deferDepth--;
			}
			Sync(clone);
			return original is GameObject ? clone : (Object)map[original];
		}

		static GameObject CopyHierarchy(GameObject source, Dictionary<object, object> map)
		{
			var copy = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
			copy.m_Active = source.m_Active;
			copy.layer = source.layer;
			copy.tag = source.tag;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components.Skip(1))
			{
				if (c.destroyed)
					continue;
				var component = (Component)Activator.CreateInstance(c.GetType(), true);
				Attach(copy, component);
				map[c] = component;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childCopy = CopyHierarchy(child.gameObject, map);
				Reparent(childCopy.transform, copy.transform);
			}
			return copy;
		}

		public static void AtEndOfFrame(Action action)
		{
			endOfFrame.Add(action);
		}

		static void EachBehaviour(Func<MonoBehaviour, bool> when, string message)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (!b.destroyed && b.isActiveAndEnabled && when(b))
					Invoke(b, message);
			}
		}

		public static void SendToAll(string message, object arg)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (!b.destroyed && b.gameObject.activeInHierarchy)
					Invoke(b, message, arg);
			}
		}

		/// <summary>
		/// One frame: input, Start and Update, coroutines, animation, LateUpdate, OnGUI, then
		/// destroys and scene loads, then the clock moves on.
		/// </summary>
		public static void Frame()
		{
			Input.BeginFrame();
			NativePlugins.DeliverMessages();
			EventSystems.EventSystem.DispatchPointer();
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (!b.destroyed && b.isActiveAndEnabled && !b.started && !destroyQueue.Contains(b))
				{
					b.started = true;
					Invoke(b, "Start");
				}
			}
			// No FixedUpdate or physics step runs in this frame, unlike Unity, which calls
			// FixedUpdate before Update.
			EachBehaviour(b => b.started, "Update");
			Coroutines.Step();
			Animation.TickAll();
			EachBehaviour(b => b.started, "LateUpdate");
			Graphics.Render();
			GUI.BeginFrame();
			EachBehaviour(b => b.started, "OnGUI");
			GUI.EndFrame();
			AudioSource.TickAll();
			// Queued destroys happen here, after LateUpdate, rendering and OnGUI, whereas Unity
			// finishes them after the Update loop and before rendering.
			foreach (Object obj in destroyQueue.ToArray())
				DestroyNow(obj);
			destroyQueue.Clear();
			Action[] actions = endOfFrame.ToArray();
			endOfFrame.Clear();
			foreach (Action action in actions)
			{
				try
				{
					action();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
			Time.Advance();
		}
	}
}
