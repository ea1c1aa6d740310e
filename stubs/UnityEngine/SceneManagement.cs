// Engine stand-in: scenes of the build list, built by their set-up code when loaded.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1
	}

	public struct Scene
	{
		readonly SceneData data;

		internal Scene(SceneData data)
		{
			this.data = data;
		}

		internal SceneData Data
		{
			get { return data; }
		}

		public string name
		{
			get { return data?.name; }
		}

		public string path
		{
			get { return data?.path; }
		}

		public int buildIndex
		{
			get { return data == null ? -1 : data.buildIndex; }
		}

		public bool isLoaded
		{
			get { return data != null && data.isLoaded; }
		}

		public int handle
		{
			get { return data == null ? 0 : data.handle; }
		}

		public static bool operator ==(Scene a, Scene b) { return a.data == b.data; }
		public static bool operator !=(Scene a, Scene b) { return a.data != b.data; }
		public override bool Equals(object other) { return other is Scene && (Scene)other == this; }
		public override int GetHashCode() { return handle; }
	}

	public static class SceneManager
	{
		internal static readonly List<SceneData> buildList = new List<SceneData>();

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		public static int sceneCountInBuildSettings
		{
			get { return buildList.Count; }
		}

		public static Scene GetActiveScene()
		{
			return new Scene(Runtime.activeScene);
		}

		public static bool SetActiveScene(Scene scene)
		{
			if (scene.Data == null || !scene.Data.isLoaded || !Runtime.loadedScenes.Contains(scene.Data))
				return false;
			Runtime.activeScene = scene.Data;
			return true;
		}

		public static Scene GetSceneByName(string name)
		{
			return new Scene(Runtime.loadedScenes.FirstOrDefault(s => s.name == name || s.path == name));
		}

		static SceneData Find(string sceneName)
		{
			SceneData entry = buildList.FirstOrDefault(s => s.name == sceneName || s.path == sceneName);
			if (entry == null)
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
			return entry;
		}

		static SceneData Find(int sceneBuildIndex)
		{
			if (sceneBuildIndex >= 0 && sceneBuildIndex < buildList.Count)
				return buildList[sceneBuildIndex];
			Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings.");
			return null;
		}

		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			Queue(Find(sceneName), mode);
		}

		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
		{
			Queue(Find(sceneBuildIndex), mode);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			return Queue(Find(sceneName), mode);
		}

		public static AsyncOperation UnloadSceneAsync(Scene scene)
		{
			return Unload(scene.Data);
		}

		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			return Unload(Runtime.loadedScenes.FirstOrDefault(s => s.name == sceneName || s.path == sceneName));
		}

		static AsyncOperation Unload(SceneData scene)
		{
			if (scene == null || !scene.isLoaded)
			{
				Debug.LogError("Scene to unload is invalid");
				return null;
			}
			// Nothing stops the last loaded scene from being unloaded here, which leaves no active
			// scene, unlike Unity, which refuses to unload the last loaded scene.
			var op = new AsyncOperation();
			Runtime.AtEndOfFrame(() =>
			{
				UnloadNow(scene);
				op.activated = true;
			});
			return op;
		}

		static void UnloadNow(SceneData scene)
		{
			foreach (GameObject root in scene.roots.ToArray())
				Runtime.DestroyNow(root);
			scene.isLoaded = false;
			Runtime.loadedScenes.Remove(scene);
			if (Runtime.activeScene == scene)
				Runtime.activeScene = Runtime.loadedScenes.FirstOrDefault();
		}

		static AsyncOperation Queue(SceneData entry, LoadSceneMode mode)
		{
			if (entry == null)
				return null;
			var op = new AsyncOperation();
			op.onActivate = () => LoadNow(entry, mode);
			Runtime.AtEndOfFrame(() => Activate(op));
			return op;
		}

		static void Activate(AsyncOperation op)
		{
			if (!op.allowSceneActivation)
			{
				Runtime.AtEndOfFrame(() => Activate(op));
				return;
			}
			op.onActivate();
			op.activated = true;
		}

		/// <summary>
		/// Builds the scene from its set-up with callbacks held back, as a scene file is read
		/// whole, then wakes its objects and reports the load.
		/// </summary>
		internal static Scene LoadNow(SceneData entry, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				foreach (SceneData loaded in Runtime.loadedScenes.ToArray())
					UnloadNow(loaded);
			}
			var scene = new SceneData { name = entry.name, path = entry.path, buildIndex = entry.buildIndex, isLoaded = true };
			Runtime.loadedScenes.Add(scene);
			if (mode == LoadSceneMode.Single || Runtime.activeScene == null)
				Runtime.activeScene = scene;
			SceneData previous = Runtime.loadingScene;
			Runtime.loadingScene = scene;
			try
			{
				Runtime.deferDepth++;
				try
				{
					entry.setup?.Invoke();
				}
				finally
				{
					Runtime.deferDepth--;
				}
				foreach (GameObject root in scene.roots.ToArray())
					Runtime.Sync(root);
			}
			finally
			{
				Runtime.loadingScene = previous;
			}
			sceneLoaded?.Invoke(new Scene(scene), mode);
			return new Scene(scene);
		}
	}

	public static class SceneUtility
	{
		public static string GetScenePathByBuildIndex(int buildIndex)
		{
			return (buildIndex >= 0 && buildIndex < SceneManager.buildList.Count) ? SceneManager.buildList[buildIndex].path : string.Empty;
		}
	}
}
