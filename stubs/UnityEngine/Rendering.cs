// Stand-in for the Unity engine's rendering, plain: nothing is drawn. Cameras keep their settings
// and matrices and count their renders, materials keep the properties set on them, meshes keep
// their data (refusing indices a 16-bit index format can't hold), command buffers record their commands, particle systems hold the particles the host
// sets. The host's render pass (Player.Step) calls OnWillRenderObject, OnPreRender and
// OnPostRender per enabled camera.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, DefaultHDR = 9, RFloat = 14 }
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }
	public enum FilterMode { Point, Bilinear, Trilinear }

	public class Camera : Behaviour
	{
		Matrix4x4? m_worldToCamera, m_projection;
		readonly Dictionary<CameraEvent, List<CommandBuffer>> m_commandBuffers = new Dictionary<CameraEvent, List<CommandBuffer>>();

		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
		public static Camera current { get; internal set; }

		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; }
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float fieldOfView { get; set; } = 60f;
		public float orthographicSize { get; set; } = 5f;
		/// <summary>
		/// Worked out once, from the screen size at the moment the camera is made; Unity keeps
		/// computing it from the camera's pixel rectangle until a value is set.
		/// </summary>
		public float aspect { get; set; } = (float)Screen.width / Screen.height;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public RenderTexture targetTexture { get; set; }
		public bool allowHDR { get; set; }
		public int renderCount { get; private set; }
		public Dictionary<Shader, string> replacementShaders { get; } = new Dictionary<Shader, string>();

		/// <summary>Camera space looks down -z; set values stay until reset.</summary>
		public Matrix4x4 worldToCameraMatrix
		{
			get => m_worldToCamera ?? Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * transform.worldToLocalMatrix;
			set => m_worldToCamera = value;
		}
		public Matrix4x4 projectionMatrix
		{
			get => m_projection ?? (orthographic ? Matrix4x4.Ortho(-orthographicSize * aspect, orthographicSize * aspect, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane) : Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane));
			set => m_projection = value;
		}

		/// <summary>The projection with its near plane moved onto the camera-space clip plane.</summary>
		public Matrix4x4 CalculateObliqueMatrix(Vector4 clipPlane)
		{
			Matrix4x4 projection = projectionMatrix;
			Vector4 q = projection.inverse * new Vector4(Mathf.Sign(clipPlane.x), Mathf.Sign(clipPlane.y), 1f, 1f);
			Vector4 c = clipPlane * (2f / Vector4.Dot(clipPlane, q));
			projection[2] = c.x - projection[3];
			projection[6] = c.y - projection[7];
			projection[10] = c.z - projection[11];
			projection[14] = c.w - projection[15];
			return projection;
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Matrix4x4 inverse = (projectionMatrix * worldToCameraMatrix).inverse;
			float x = 2f * position.x / Screen.width - 1f, y = 2f * position.y / Screen.height - 1f;
			Vector3 near = inverse.MultiplyPoint(new Vector3(x, y, -1f)), far = inverse.MultiplyPoint(new Vector3(x, y, 1f));
			return new Ray(near, far - near);
		}

		/// <summary>
		/// Only counts renders: nothing is drawn and no messages are sent, whereas a manual Render
		/// in Unity runs the camera's render callbacks, such as OnPreRender and OnPostRender.
		/// </summary>
		public void Render() { renderCount++; }
		public void SetReplacementShader(Shader shader, string replacementTag) { replacementShaders[shader] = replacementTag; }
		public void AddCommandBuffer(CameraEvent evt, CommandBuffer buffer)
		{
			if (!m_commandBuffers.TryGetValue(evt, out List<CommandBuffer> list)) m_commandBuffers[evt] = list = new List<CommandBuffer>();
			list.Add(buffer);
		}
		public void RemoveCommandBuffer(CameraEvent evt, CommandBuffer buffer) { if (m_commandBuffers.TryGetValue(evt, out List<CommandBuffer> list)) list.Remove(buffer); }
		public CommandBuffer[] GetCommandBuffers(CameraEvent evt) => m_commandBuffers.TryGetValue(evt, out List<CommandBuffer> list) ? list.ToArray() : new CommandBuffer[0];
	}

	public class Renderer : Behaviour
	{
		public Material sharedMaterial { get; set; }
		/// <summary>
		/// Returns the shared material itself; Unity's material getter makes and returns a copy for
		/// this renderer on first use.
		/// </summary>
		public Material material { get => sharedMaterial; set => sharedMaterial = value; }
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
		/// <summary>
		/// Returns the shared mesh itself; Unity's mesh getter copies the shared mesh for this
		/// filter on first use.
		/// </summary>
		public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
	}

	public class Mesh : Object
	{
		readonly Dictionary<int, Vector2[]> m_uvs = new Dictionary<int, Vector2[]>();
		public Vector3[] vertices { get; private set; } = new Vector3[0];
		public Vector3[] normals { get; private set; } = new Vector3[0];
		public int[] triangles { get; private set; } = new int[0];
		public Bounds bounds { get; set; }
		public IndexFormat indexFormat { get; set; }
		public Vector2[] uv => GetUVs(0);
		Vector2[] GetUVs(int channel) => m_uvs.TryGetValue(channel, out Vector2[] uvs) ? uvs : new Vector2[0];

		public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; triangles = new int[0]; m_uvs.Clear(); }
		public void SetVertices(List<Vector3> values) => vertices = values.ToArray();
		public void SetNormals(List<Vector3> values) => normals = values.ToArray();
		public void SetUVs(int channel, List<Vector2> values) => m_uvs[channel] = values.ToArray();
		/// <summary>A 16-bit index buffer holds no index above 65535: such triangles are refused with an error.</summary>
		public void SetTriangles(List<int> values, int submesh)
		{
			if (indexFormat == IndexFormat.UInt16 && values.Exists(i => i > ushort.MaxValue)) { Debug.LogError("Mesh.SetTriangles: an index is above 65535 with a 16-bit index format."); return; }
			// The submesh argument is ignored and the whole triangle list is replaced, whereas
			// Unity sets the triangles of the given submesh only.
			triangles = values.ToArray();
		}
		public void RecalculateBounds()
		{
			Bounds b = new Bounds(vertices.Length > 0 ? vertices[0] : Vector3.zero, Vector3.zero);
			foreach (Vector3 v in vertices) b.Encapsulate(v);
			bounds = b;
		}
		/// <summary>
		/// Does nothing, while Unity computes tangents from the vertices, normals and UVs.
		/// </summary>
		public void RecalculateTangents() { }
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, int> s_ids = new Dictionary<string, int>();
		static readonly HashSet<string> s_keywords = new HashSet<string>();
		public Shader(string name, int renderQueue = 2000) { this.name = name; this.renderQueue = renderQueue; }
		public int renderQueue { get; }
		public static int PropertyToID(string name) => s_ids.TryGetValue(name, out int id) ? id : s_ids[name] = s_ids.Count + 1;
		public static void EnableKeyword(string keyword) => s_keywords.Add(keyword);
		public static void DisableKeyword(string keyword) => s_keywords.Remove(keyword);
		public static bool IsKeywordEnabled(string keyword) => s_keywords.Contains(keyword);
	}

	public class Material : Object
	{
		readonly Dictionary<int, object> m_properties = new Dictionary<int, object>();
		readonly Dictionary<string, string> m_tags = new Dictionary<string, string>();
		public Material(Shader shader) { this.shader = shader; }
		public Shader shader { get; set; }
		public void SetOverrideTag(string tag, string value) => m_tags[tag] = value;
		/// <summary>
		/// Only tags set through SetOverrideTag are found, and searchFallbacks is ignored; Unity
		/// also reads the tags of the shader itself.
		/// </summary>
		public string GetTag(string tag, bool searchFallbacks) => m_tags.TryGetValue(tag, out string value) ? value : "";
		public void SetInt(int id, int value) => m_properties[id] = value;
		public int GetInt(int id) => m_properties.TryGetValue(id, out object v) ? (int)v : 0;
		public void SetVectorArray(int id, Vector4[] values) => m_properties[id] = values.ToArray();
		public Vector4[] GetVectorArray(int id) => m_properties.TryGetValue(id, out object v) ? (Vector4[])v : null;
		public void SetTexture(string name, Texture value) => m_properties[Shader.PropertyToID(name)] = value;
		public Texture GetTexture(string name) => m_properties.TryGetValue(Shader.PropertyToID(name), out object v) ? (Texture)v : null;
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { this.width = width; this.height = height; this.format = format; }
		public RenderTextureFormat format { get; }
		public bool isPowerOfTwo { get; set; }
	}

	/// <summary>Pixels read from the screen, which the stand-in leaves black.</summary>
	public class Texture2D : Texture
	{
		Color32[] m_pixels;
		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width; this.height = height; this.format = format;
			m_pixels = new Color32[width * height];
		}
		public TextureFormat format { get; }
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height && destY + y < height; y++)
				for (int x = 0; x < (int)source.width && destX + x < width; x++)
					m_pixels[(destY + y) * width + destX + x] = new Color32(0, 0, 0, 255);
		}
		public Color32[] GetPixels32() => (Color32[])m_pixels.Clone();
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		/// <summary>Encoded by StbImageWriteSharp, top row first.</summary>
		public byte[] EncodeToJPG(int quality)
		{
			byte[] rgb = new byte[width * height * 3];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					Color32 c = m_pixels[(height - 1 - y) * width + x];
					int i = (y * width + x) * 3;
					rgb[i] = c.r; rgb[i + 1] = c.g; rgb[i + 2] = c.b;
				}
			using (var stream = new System.IO.MemoryStream())
			{
				new StbImageWriteSharp.ImageWriter().WriteJpg(rgb, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlue, stream, quality);
				return stream.ToArray();
			}
		}
	}

	public struct GradientColorKey
	{
		public Color color;
		public float time;
		public GradientColorKey(Color color, float time) { this.color = color; this.time = time; }
	}

	/// <summary>Colours blended linearly between keys; alpha is kept at 1.</summary>
	public class Gradient
	{
		public GradientColorKey[] colorKeys { get; set; } = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
		public Color Evaluate(float time)
		{
			GradientColorKey[] keys = colorKeys;
			if (time <= keys[0].time) return keys[0].color;
			for (int i = 1; i < keys.Length; i++)
			{
				if (time <= keys[i].time) return Color.Lerp(keys[i - 1].color, keys[i].color, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
			}
			return keys[keys.Length - 1].color;
		}
	}

	public static class GL
	{
		public static bool invertCulling { get; set; }
	}

	public class Skybox : Behaviour
	{
		public Material material { get; set; }
	}

	public class FlareLayer : Behaviour { }

	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position { get; set; }
			public float remainingLifetime { get; set; }
			public Color32 startColor { get; set; }
		}

		Particle[] m_particles = new Particle[0];
		public int particleCount => m_particles.Length;
		/// <summary>The host sets the live particles.</summary>
		public void SetParticles(Particle[] particles, int size) => m_particles = particles.Take(size).ToArray();
		public int GetParticles(Particle[] particles)
		{
			int count = Mathf.Min(particles.Length, m_particles.Length);
			System.Array.Copy(m_particles, particles, count);
			return count;
		}
	}

	public static class GUILayout
	{
		/// <summary>
		/// Lays out and draws nothing, while Unity places a label in the current layout.
		/// </summary>
		public static void Label(string text) { }
	}
}

namespace UnityEngine.Rendering
{
	public enum IndexFormat { UInt16, UInt32 }
	public enum CameraEvent { BeforeDepthTexture, AfterDepthTexture, BeforeForwardOpaque = 4, AfterForwardOpaque = 5, AfterSkybox = 10 }
	public enum BuiltinRenderTextureType { CurrentActive = 1, ResolvedDepth = 19 }

	public struct RenderTargetIdentifier
	{
		readonly string m_name;
		RenderTargetIdentifier(string name) { m_name = name; }
		public static implicit operator RenderTargetIdentifier(int nameID) => new RenderTargetIdentifier("#" + nameID);
		public static implicit operator RenderTargetIdentifier(BuiltinRenderTextureType type) => new RenderTargetIdentifier(type.ToString());
		public override string ToString() => m_name;
	}

	/// <summary>Records its commands as text, one line each.</summary>
	public class CommandBuffer
	{
		public string name { get; set; }
		public List<string> commands { get; } = new List<string>();
		public void GetTemporaryRT(int nameID, int width, int height, int depthBuffer, FilterMode filter) => commands.Add($"GetTemporaryRT #{nameID} {width}x{height}");
		public void GetTemporaryRT(int nameID, int width, int height, int depthBuffer, FilterMode filter, RenderTextureFormat format) => commands.Add($"GetTemporaryRT #{nameID} {width}x{height} {format}");
		public void ReleaseTemporaryRT(int nameID) => commands.Add($"ReleaseTemporaryRT #{nameID}");
		public void Blit(RenderTargetIdentifier source, RenderTargetIdentifier dest) => commands.Add($"Blit {source} {dest}");
		public void Blit(RenderTargetIdentifier source, RenderTargetIdentifier dest, Material mat, int pass) => commands.Add($"Blit {source} {dest} {mat?.name} pass {pass}");
		public void SetGlobalVector(string name, Vector4 value) => commands.Add($"SetGlobalVector {name} {value}");
		public void SetGlobalTexture(int nameID, RenderTargetIdentifier value) => commands.Add($"SetGlobalTexture #{nameID} {value}");
	}
}
