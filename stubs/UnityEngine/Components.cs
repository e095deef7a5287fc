// Stand-in for Unity 3's built-in components. Nothing is rendered or heard: the camera is one plain
// top-down orthographic projection (screen x = world x, screen y = world z), colliders are boxes,
// GUI calls are recorded, clips and particles only count time.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		static List<Camera> all = new List<Camera>();
		public float orthographicSize = 5f;

		public Camera() { all.Add(this); }

		/// <summary>The first enabled camera of an active object tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				all.RemoveAll(c => c.destroyed);
				foreach (Camera c in all)
					if (c.m_enabled && c.gameObject != null && !c.gameObject.isPrefab && c.gameObject.m_active && c.gameObject.tag == "MainCamera")
						return c;
				return null;
			}
		}

		float PixelsPerUnit { get { return Screen.height / 2f / orthographicSize; } }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 cam = transform.position;
			return new Vector3((p.x - cam.x) * PixelsPerUnit + Screen.width / 2f, (p.z - cam.z) * PixelsPerUnit + Screen.height / 2f, cam.y - p.y);
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 s = WorldToScreenPoint(p);
			return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			Vector3 cam = transform.position;
			return new Vector3(cam.x + (s.x - Screen.width / 2f) / PixelsPerUnit, cam.y - s.z, cam.z + (s.y - Screen.height / 2f) / PixelsPerUnit);
		}

		public Ray ScreenPointToRay(Vector3 s)
		{
			// The ray starts level with the camera, since a z of 0 maps to the camera's height,
			// whereas Unity starts it on the near clip plane.
			Vector3 origin = ScreenToWorldPoint(new Vector3(s.x, s.y, 0));
			return new Ray(origin, Vector3.down);
		}

		public float GetScreenWidth() { return Screen.width; }
		public float GetScreenHeight() { return Screen.height; }
	}

	public class Collider : Component
	{
		internal static List<Collider> all = new List<Collider>();
		public bool enabled = true;

		public Collider() { all.Add(this); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.MaxValue); }

		/// <summary>The nearest enabled box collider of an active scene object along the ray.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			Collider.all.RemoveAll(c => c.destroyed);
			float best = distance;
			bool hit = false;
			foreach (Collider c in Collider.all)
			{
				BoxCollider box = c as BoxCollider;
				if (box == null || !box.enabled || box.gameObject.isPrefab || !box.gameObject.m_active)
					continue;
				float t;
				// Boxes are axis-aligned and sized by size alone, ignoring the object's rotation
				// and scale, which Unity applies.
				if (Intersect(ray, box.transform.position + box.center, box.size * 0.5f, out t) && t <= best)
				{
					best = t;
					hit = true;
					hitInfo = new RaycastHit { point = ray.GetPoint(t), distance = t, collider = box };
				}
			}
			return hit;
		}

		static bool Intersect(Ray ray, Vector3 center, Vector3 half, out float t)
		{
			// With tMin starting at 0, a ray that begins inside a box hits it at distance 0,
			// whereas Unity does not report colliders the ray starts inside.
			float tMin = 0, tMax = float.MaxValue;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
			float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { center.x - half.x, center.y - half.y, center.z - half.z };
			float[] hi = { center.x + half.x, center.y + half.y, center.z + half.z };
			t = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < lo[i] || o[i] > hi[i])
						return false;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				tMin = Math.Max(tMin, Math.Min(t1, t2));
				tMax = Math.Min(tMax, Math.Max(t1, t2));
				if (tMin > tMax)
					return false;
			}
			t = tMin;
			return true;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float drag;

		public void AddForce(Vector3 force) { velocity += force * Time.fixedDeltaTime; }

		/// <summary>
		/// No gravity is applied here, unlike Unity, where useGravity is on by default.
		/// </summary>
		internal void FixedStep()
		{
			transform.position += velocity * Time.fixedDeltaTime;
			velocity *= Mathf.Max(0, 1 - drag * Time.fixedDeltaTime);
		}
	}

	public class Texture : Object
	{
		public int width, height;
	}

	/// <summary>Blank placeholder art: a size and pixels, never drawn.</summary>
	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
		public void Apply() { }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
	}

	public class Font : Object
	{
		public Material material = new Material();

		public Font() { }
		public Font(string name) { this.name = name; }
	}

	public class Mesh : Object
	{
		public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
		public void RecalculateBounds() { }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		[NonSerialized] Mesh instance;

		/// <summary>Like Unity, the first read makes this filter's own copy, named "... Instance".</summary>
		public Mesh mesh
		{
			get
			{
				if (instance == null)
				{
					instance = new Mesh { name = (sharedMesh == null ? "" : sharedMesh.name) + " Instance" };
					if (sharedMesh != null)
						instance.bounds = sharedMesh.bounds;
				}
				return instance;
			}
			set { instance = value; }
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		[NonSerialized] Material instance;

		public Material material
		{
			get
			{
				if (instance == null)
					instance = new Material { color = sharedMaterial == null ? Color.white : sharedMaterial.color, mainTexture = sharedMaterial == null ? null : sharedMaterial.mainTexture };
				return instance;
			}
			set { instance = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);

		public bool HitTest(Vector3 screenPosition)
		{
			// Only pixelInset is tested, whereas Unity also offsets it by the transform's position
			// on screen.
			return m_enabled && gameObject.m_active && pixelInset.Contains(screenPosition);
		}
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public Font font;
		public Material material;
		public Vector2 pixelOffset;

		/// <summary>A rough text size: 10 pixels a character, one 20-pixel line.</summary>
		public Rect GetScreenRect() { return new Rect(pixelOffset.x, pixelOffset.y, (text ?? "").Length * 10, 20); }
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public Font font;
		public bool wordWrap;
		public TextAnchor alignment;
		public GUIStyleState normal = new GUIStyleState();
	}

	/// <summary>Immediate-mode GUI: what is drawn this frame is recorded for the start to print.</summary>
	public static class GUI
	{
		public static int depth;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		static List<string> texts = new List<string>();

		/// <summary>The texts drawn by Label, TextField and Box in the last OnGUI pass.</summary>
		public static IList<string> drawnTexts { get { return texts.AsReadOnly(); } }
		public static int drawnTextures { get; private set; }

		internal static void BeginFrame()
		{
			texts.Clear();
			drawnTextures = 0;
		}

		internal static void Reset()
		{
			BeginFrame();
			depth = 0;
			matrix = Matrix4x4.identity;
		}

		static void Record(string text)
		{
			if (!string.IsNullOrEmpty(text))
				texts.Add(text);
		}

		public static void Label(Rect position, string text) { Record(text); }
		public static void Label(Rect position, string text, GUIStyle style) { Record(text); }
		public static void Box(Rect position, string text) { Record(text); }

		public static string TextField(Rect position, string text, GUIStyle style)
		{
			Record(text);
			// The text comes back unchanged because no keys are read, whereas Unity returns the
			// edited string.
			return text;
		}

		public static void DrawTexture(Rect position, Texture image) { drawnTextures++; }
	}

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public class AudioClip : Object
	{
		public float length;

		/// <summary>A placeholder clip: a name and a length, no samples.</summary>
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public AudioRolloffMode rolloffMode;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		[NonSerialized] bool playing;
		[NonSerialized] float playTime;

		public bool isPlaying { get { return playing; } }

		public void Play()
		{
			playing = clip != null;
			playTime = 0;
		}

		public void Stop() { playing = false; }

		internal override void EngineUpdate()
		{
			if (!playing || loop)
				return;
			playTime += Time.deltaTime;
			if (playTime >= clip.length)
				playing = false;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			// Only logs the clip name, whereas Unity creates a temporary object that plays the
			// clip.
			Debug.Log("play sound: " + clip.name);
		}
	}

	public class AnimationClip : Object
	{
		public float length;

		public AnimationClip() { }

		/// <summary>A placeholder clip: a name and a length, no curves.</summary>
		public AnimationClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float time;
		public float speed = 1f;
		public bool enabled;
		public float length { get { return clip.length; } }
	}

	/// <summary>Plays one clip at a time for its length in game time.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		[NonSerialized] List<AnimationState> states = new List<AnimationState>();

		public AnimationState this[string name]
		{
			get { return states.Find(s => s.name == name); }
		}

		public bool isPlaying { get { return states.Exists(s => s.enabled); } }

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.enabled;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null)
				return;
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { name = newName, clip = clip });
		}

		public bool Play() { return clip != null && Play(clip.name); }

		public bool Play(string name)
		{
			AnimationState state = this[name];
			if (state == null)
			{
				Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!");
				return false;
			}
			Stop();
			state.enabled = true;
			state.time = 0;
			return true;
		}

		public void Stop()
		{
			// Each state keeps its time, whereas Unity's Stop also rewinds to the start; Play is
			// what resets it to 0 here.
			foreach (AnimationState s in states)
				s.enabled = false;
		}

		/// <summary>
		/// Does nothing, whereas Unity applies the current animation state to the object.
		/// </summary>
		public void Sample() { }

		internal override void EngineUpdate()
		{
			if (!m_enabled)
				return;
			foreach (AnimationState s in states)
			{
				if (!s.enabled)
					continue;
				s.time += Time.deltaTime * s.speed;
				if (s.time >= s.length)
					s.enabled = false;
			}
		}

		internal void CopyClips(Animation src)
		{
			foreach (AnimationState s in src.states)
				states.Add(new AnimationState { name = s.name, clip = s.clip });
		}

		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }
	}

	/// <summary>Counts live particles, each for startLifetime seconds of game time.</summary>
	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public float emissionRate = 10f;
		public float startLifetime = 1f;
		[NonSerialized] List<float> ages = new List<float>();
		[NonSerialized] float toEmit;

		public void Emit(int count)
		{
			for (int i = 0; i < count; i++)
				ages.Add(0);
		}

		public void Clear() { ages.Clear(); }

		/// <summary>
		/// Counts live particles only, whereas Unity's IsAlive is also true while the system still
		/// emits.
		/// </summary>
		public bool IsAlive() { return ages.Count > 0; }

		internal override void EngineUpdate()
		{
			for (int i = ages.Count - 1; i >= 0; i--)
			{
				ages[i] += Time.deltaTime;
				if (ages[i] >= startLifetime)
					ages.RemoveAt(i);
			}
			if (!enableEmission)
				return;
			toEmit += emissionRate * Time.deltaTime;
			int n = (int)toEmit;
			toEmit -= n;
			Emit(n);
		}
	}
}
