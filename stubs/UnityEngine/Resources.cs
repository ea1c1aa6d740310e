// Engine stand-in: Resources read from the Resources folder beside the assemblies. A
// ScriptableObject is <path>.json, a GameObject is a prefab from the start code, and any other
// asset is a blank placeholder named after its file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		internal static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
		internal static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object found;
			if (cache.TryGetValue((path, systemTypeInstance), out found) && found != null)
				return found;
			found = Create(path, systemTypeInstance);
			if (found != null)
			{
				found.resourcePath = path;
				cache[(path, systemTypeInstance)] = found;
			}
			return found;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			string folder = Path.Combine(root, path);
			if (!Directory.Exists(folder))
				return new T[0];
			return Directory.GetFiles(folder, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
				.Select(f => Path.GetRelativePath(root, f).Replace('\\', '/'))
				.Select(f => f.Substring(0, f.Length - Path.GetExtension(f).Length)).Distinct()
				.Select(p => Load<T>(p)).Where(o => o != null).ToArray();
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// Frees nothing and returns an operation that is already done, unlike Unity, which
			// unloads unreferenced assets over the following frames.
			return new AsyncOperation { activated = true };
		}

		static readonly Dictionary<string, Type> placeholderTypes = new Dictionary<string, Type>
		{
			{ ".png", typeof(Sprite) }, { ".jpg", typeof(Sprite) }, { ".wav", typeof(AudioClip) }, { ".ogg", typeof(AudioClip) },
			{ ".mp3", typeof(AudioClip) }, { ".mat", typeof(Material) }, { ".mesh", typeof(Mesh) }, { ".fbx", typeof(Mesh) },
			{ ".anim", typeof(AnimationClip) },
		};

		static Object Create(string path, Type type)
		{
			if (path == null)
				return null;
			string name = Path.GetFileName(path);
			if (typeof(GameObject).IsAssignableFrom(type))
			{
				Func<GameObject> build;
				if (!prefabs.TryGetValue(path, out build))
					return null;
				Runtime.assetMode = true;
				try
				{
					GameObject prefab = build();
					prefab.name = name;
					return prefab;
				}
				finally
				{
					Runtime.assetMode = false;
				}
			}
			string json = Path.Combine(root, path + ".json");
			if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
			{
				if (!File.Exists(json))
					return null;
				ScriptableObject so = ScriptableObject.CreateInstance(type);
				so.name = name;
				so.resourcePath = path;
				JsonUtility.FromJsonOverwrite(File.ReadAllText(json), so);
				return so;
			}
			string folder = Path.GetDirectoryName(Path.Combine(root, path));
			string file = Directory.Exists(folder) ? Directory.GetFiles(folder, name + ".*").Where(f => !f.EndsWith(".json")).OrderBy(f => f).FirstOrDefault() : null;
			if (file == null)
				return null;
			Type made;
			if (type == typeof(Object) || type.IsAbstract)
			{
				if (!placeholderTypes.TryGetValue(Path.GetExtension(file).ToLowerInvariant(), out made) || !type.IsAssignableFrom(made))
					return null;
			}
			else if (type == typeof(Texture))
				made = typeof(Texture2D);
			else
				made = type;
			// The asset is a blank instance with only its name set, and the file's content is
			// never read, unlike Unity, which loads the asset's data.
			var asset = (Object)Activator.CreateInstance(made, true);
			asset.name = name;
			return asset;
		}
	}
}
