// Stand-in for Unity's rendering types (renderers, materials, textures, camera, light): they keep what is set, draw nothing.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum HideFlags { HideAndDontSave = 13 }
	public enum FilterMode { Point, Bilinear }
	public enum TextureFormat { RGB24 = 3, ARGB32 = 5 }
	public enum RenderTextureFormat { ARGB32 = 0 }

	public class Renderer : Component
	{
		Material[] _materials;
		public bool enabled { get; set; } = true;
		public bool castShadows { get; set; } = true;
		/// <summary>
		/// Unlike Unity, which gives the renderer its own copy of the material on first read, this
		/// returns materials[0] itself, so material and sharedMaterial are one object.
		/// </summary>
		public Material material { get => materials[0]; set => materials = new[] { value }; }
		public Material sharedMaterial { get => material; set => material = value; }
		public Material[] materials { get => _materials ??= new[] { new Material((Shader)null) }; set => _materials = value; }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class LineRenderer : Renderer
	{
		readonly Dictionary<int, Vector3> points = new Dictionary<int, Vector3>();
		public void SetPosition(int index, Vector3 position) => points[index] = position;
	}
	public class TrailRenderer : Renderer { }

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
	}
	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; } = new Mesh();
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Vector4> globals = new Dictionary<string, Vector4>();
		/// <summary>
		/// Any name yields a new shader, where Unity returns null for a shader it can't find.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
		public static void SetGlobalVector(string propertyName, Vector4 vec) => globals[propertyName] = vec;
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; }
		public Material(string contents) : this(new Shader()) { }
		public Material(Material source) { shader = source.shader; renderQueue = source.renderQueue; props = new Dictionary<string, object>(source.props); }
		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;
		public void SetColor(string name, Color c) => props[name] = c;
		public void SetFloat(string name, float value) => props[name] = value;
		public void SetTexture(string name, Texture t) => props[name] = t;
		public void SetTextureOffset(string name, Vector2 offset) => props[name + "_ST"] = offset;
		public Texture GetTexture(string name) => props.TryGetValue(name, out object v) ? v as Texture : null;
	}

	public class Texture : Object
	{
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
	}
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) { }
	}
	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { }
		public void Release() { }
	}

	public class Camera : Behaviour
	{
		public static Camera main => FindObjectsOfType(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
		public RenderTexture targetTexture { get; set; }
		public float orthographicSize { get; set; } = 5f;
		/// <summary>
		/// Unlike Unity, the screen point is ignored: the ray starts at the camera and runs along
		/// its forward axis.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position, transform.forward);
		public Vector3 WorldToViewportPoint(Vector3 position) => position;
		public Vector3 ViewportToWorldPoint(Vector3 position) => position;
	}

	public class Light : Behaviour
	{
		public float intensity { get; set; } = 1f;
	}
}
