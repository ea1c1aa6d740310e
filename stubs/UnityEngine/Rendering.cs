// Engine stand-in: cameras, lights, materials, meshes and renderers as state only; nothing renders.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Shader : Object
	{
	}

	public class Texture : Object
	{
		public virtual int width { get { return 0; } }
		public virtual int height { get { return 0; } }
	}

	public class Texture2D : Texture
	{
		[NonSerialized] readonly Color[] pixels;
		[NonSerialized] readonly int w, h;

		public Texture2D() : this(0, 0) { }

		public Texture2D(int width, int height)
		{
			w = width;
			h = height;
			pixels = new Color[width * height];
		}

		public override int width { get { return w; } }
		public override int height { get { return h; } }

		public void SetPixel(int x, int y, Color color)
		{
			pixels[y * w + x] = color;
		}

		public void Apply()
		{
		}
	}

	public sealed class RenderTexture : Texture
	{
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; internal set; }
	}

	public class Material : Object
	{
		[NonSerialized] readonly Dictionary<string, object> properties = new Dictionary<string, object>();

		public Material(Shader shader)
		{
			name = string.Empty;
		}

		public Material(Material source)
		{
			name = source.name;
			properties = new Dictionary<string, object>(source.properties);
		}

		Material() : this((Shader)null) { }

		public void SetFloat(string name, float value) { properties[name] = value; }
		/// <summary>
		/// A property that was never set gives 0 here. Unity returns the shader's default for that
		/// property, and logs an error when the shader has no such property.
		/// </summary>
		public float GetFloat(string name) { object v; return properties.TryGetValue(name, out v) && v is float f ? f : 0; }
		public void SetTexture(string name, Texture value) { properties[name] = value; }

		/// <summary>
		/// The textures and the non-zero numbers set on the material, for the screen print.
		/// </summary>
		internal string Describe()
		{
			return string.Concat(properties.OrderBy(p => p.Key, StringComparer.Ordinal)
				.Where(p => p.Value is Texture || (p.Value is float f && Math.Round(f, 2) != 0))
				.Select(p => " " + p.Key + "=" + (p.Value is Texture t ? t.resourcePath ?? t.name : ((float)p.Value).ToString("0.##"))));
		}
	}

	public sealed class Mesh : Object
	{
		/// <summary>
		/// Never filled, so every mesh here has no blend shapes: blendShapeCount is 0 and
		/// GetBlendShapeIndex gives -1 for any name, unlike Unity, which reads the mesh's own
		/// shapes.
		/// </summary>
		[NonSerialized] readonly List<string> blendShapes = new List<string>();

		public int blendShapeCount
		{
			get { return blendShapes.Count; }
		}

		public int GetBlendShapeIndex(string blendShapeName)
		{
			return blendShapes.IndexOf(blendShapeName);
		}
	}

	public sealed class Camera : Behaviour
	{
		public static Camera[] allCameras
		{
			get { return Runtime.FindObjectsOfType(typeof(Camera)).Cast<Camera>().Where(c => c.enabled).ToArray(); }
		}
	}

	public sealed class Light : Behaviour
	{
		public Color color = Color.white;
	}

	public static class RenderSettings
	{
		public static Color ambientSkyColor { get; set; } = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];

		public Material sharedMaterial
		{
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set { sharedMaterials = new[] { value }; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		[NonSerialized] readonly Dictionary<int, float> weights = new Dictionary<int, float>();

		public void SetBlendShapeWeight(int index, float value) { weights[index] = value; }
	}

	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	public sealed class TextMesh : Component
	{
		public string text;
	}

	public sealed class ParticleSystem : Component
	{
		[NonSerialized] bool playing;

		public bool isPlaying
		{
			get { return playing; }
		}

		public void Play()
		{
			playing = true;
		}

		public void Stop()
		{
			playing = false;
		}
	}

	/// <summary>
	/// Each frame every enabled camera "renders": its enabled image effects get OnRenderImage, and
	/// the materials they blit with are kept for the screen print.
	/// </summary>
	public static class Graphics
	{
		internal static readonly List<(Camera camera, Material material)> rendered = new List<(Camera, Material)>();
		static Camera rendering;

		internal static void Render()
		{
			rendered.Clear();
			foreach (Camera camera in Camera.allCameras)
			{
				rendering = camera;
				foreach (MonoBehaviour effect in camera.GetComponents<MonoBehaviour>().Where(b => b.isActiveAndEnabled && b.started))
				{
					MethodInfo method = effect.GetType().GetMethod("OnRenderImage", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(RenderTexture), typeof(RenderTexture) }, null);
					if (method == null)
						continue;
					try
					{
						method.Invoke(effect, new object[] { null, null });
					}
					catch (TargetInvocationException e)
					{
						Debug.LogException(e.InnerException ?? e);
					}
				}
			}
			rendering = null;
		}

		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
			if (rendering != null && mat != null)
				rendered.Add((rendering, mat));
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; }

		public static void DrawWireSphere(Vector3 center, float radius)
		{
		}
	}
}
