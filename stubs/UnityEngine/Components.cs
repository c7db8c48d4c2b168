// Stand-in for the Unity engine's built-in components and assets that the game reaches: renderers,
// meshes, materials, textures, fonts, audio, lights, particles and the camera. Nothing is rendered
// or heard: they keep their state so the host can print the frame, and audio plays for its length.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height)
		{
			this.width = width; this.height = height;
			pixels = new Color[width * height];
		}
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] block = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++) block[j * blockWidth + i] = pixels[(y + j) * width + x + i];
			return block;
		}
		public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }
		/// <summary>
		/// Apply does nothing here, since this stub keeps no GPU copy; in Unity it uploads the
		/// pixels set before it to the graphics card.
		/// </summary>
		public void Apply() { }
	}

	public class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Every name gives a new shader here, even a name that matches no shader; Unity's
		/// Shader.Find returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			name = source.name; shader = source.shader; color = source.color;
			textures = new Dictionary<string, Texture>(source.textures);
		}
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetTexture(string property, Texture texture) { textures[property] = texture; }
		public Texture GetTexture(string property)
		{
			Texture t;
			return textures.TryGetValue(property, out t) ? t : null;
		}
		// The shader decides the properties: every one has a colour and a main texture, bumped ones a normal map.
		public bool HasProperty(string property)
		{
			return property == "_Color" || property == "_MainTex" || (property == "_BumpMap" && shader.name.Contains("Bumped"));
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector2[] uv = new Vector2[0];
		/// <summary>
		/// Both do nothing in this stub, which keeps no bounds or normals; Unity computes them from
		/// the vertices and triangles.
		/// </summary>
		public void RecalculateBounds() { }
		public void RecalculateNormals() { }
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material shared;
		bool instanced;
		public Material sharedMaterial { get { return shared; } set { shared = value; instanced = false; } }
		// The first read makes the renderer its own copy of the shared material, as the engine does.
		public Material material
		{
			get
			{
				if (!instanced && shared != null) { shared = new Material(shared); instanced = true; }
				return shared;
			}
			set { shared = value; instanced = true; }
		}
		internal override void Cloned() { instanced = false; }
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>
		/// Reading mesh gives the shared mesh itself here, so changing it changes every filter that
		/// shares it; Unity's mesh getter first gives the filter its own copy.
		/// </summary>
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop;
		bool playing;
		float started;

		public bool isPlaying
		{
			get { return playing && clip != null && (loop || Time.realtimeSinceStartup - started < clip.length / Math.Max(0.01f, Math.Abs(pitch))); }
		}
		public float time
		{
			get { return clip == null ? 0 : (Time.realtimeSinceStartup - started) % clip.length; }
			set { started = Time.realtimeSinceStartup - value; }
		}
		public void Play()
		{
			playing = true;
			started = Time.realtimeSinceStartup;
			if (clip != null) Engine.Say("sound " + clip.name + " volume " + volume.ToString("0.##"));
		}
		public void Stop() { playing = false; }
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public Color startColor = Color.white;
		public float emissionRate = 10;
		/// <summary>
		/// Play and Stop do nothing here and no particles are emitted; in Unity they start and stop
		/// the system.
		/// </summary>
		public void Play() { }
		public void Stop() { }
	}

	public class ParticleSystemRenderer : Renderer { }

	public class ParticleEmitter : Component
	{
		public bool emit;
	}

	public class ParticleAnimator : Component
	{
		public Color[] colorAnimation = { Color.white, Color.white, Color.white, Color.white, Color.white };
	}

	// A top-down orthographic camera: screen x runs along the camera's right, screen y along its up.
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}
		public static Camera mainCamera { get { return main; } }

		float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

		public Ray ScreenPointToRay(Vector3 screen)
		{
			float x = (screen.x / Screen.width * 2 - 1) * HalfWidth, y = (screen.y / Screen.height * 2 - 1) * orthographicSize;
			return new Ray(transform.position + transform.right * x + transform.up * y, transform.forward);
		}

		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 d = world - transform.position;
			return new Vector3((Vector3.Dot(d, transform.right) / HalfWidth + 1) / 2 * Screen.width,
			                   (Vector3.Dot(d, transform.up) / orthographicSize + 1) / 2 * Screen.height,
			                   Vector3.Dot(d, transform.forward));
		}
	}

	public static class Graphics
	{
		public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Material material, int layer)
		{
			if (mesh == null) throw new ArgumentNullException("mesh");
			Engine.meshDraws.Add(new MeshDraw { mesh = mesh, position = position, material = material });
		}
		public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer)
		{
			// Only the matrix's translation is kept here, as the point it maps the origin to;
			// Unity also draws with the matrix's rotation and scale. The layer is ignored in both
			// overloads.
			DrawMesh(mesh, matrix.MultiplyPoint(Vector3.zero), Quaternion.identity, material, layer);
		}
	}
}
