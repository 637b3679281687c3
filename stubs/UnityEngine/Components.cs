// Stand-in for the Unity engine's built-in components and assets (camera, renderer, material,
// rigidbody, colliders and raycasts, animation, audio, particles, GUI). Nothing is drawn: values
// are kept for the code to read, and what a person would hear or read is printed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// An orthographic camera maps one unit to orthographicSize * 2 / Screen.height pixels.
	public class Camera : Behaviour
	{
		/// <summary>
		/// Unity's camera starts as a perspective camera with an orthographic size of 5. This stub
		/// starts orthographic, with a size of 480.
		/// </summary>
		public bool orthographic = true;
		public float orthographicSize = 480;
		public int cullingMask = -1;

		float UnitsPerPixel { get { return orthographicSize * 2 / Screen.height; } }

		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 origin = transform.position + transform.right * ((p.x - Screen.width / 2f) * UnitsPerPixel) + transform.up * ((p.y - Screen.height / 2f) * UnitsPerPixel);
			return new Ray(origin, transform.forward);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p) { return ScreenPointToRay(p).GetPoint(p.z); }

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 d = w - transform.position;
			return new Vector3(Vector3.Dot(d, transform.right) / UnitsPerPixel + Screen.width / 2f, Vector3.Dot(d, transform.up) / UnitsPerPixel + Screen.height / 2f, Vector3.Dot(d, transform.forward));
		}

		public float GetScreenWidth() { return Screen.width; }
		public float GetScreenHeight() { return Screen.height; }
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }

	public class Material : Object
	{
		public Texture mainTexture;
		Dictionary<string, Color> mColors = new Dictionary<string, Color>();
		Dictionary<string, Vector2> mOffsets = new Dictionary<string, Vector2>(), mScales = new Dictionary<string, Vector2>();

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetColor(string property, Color value) { mColors[property] = value; }
		public Color GetColor(string property) { Color c; return mColors.TryGetValue(property, out c) ? c : Color.white; }
		public void SetTextureOffset(string property, Vector2 offset) { mOffsets[property] = offset; }
		public void SetTextureScale(string property, Vector2 scale) { mScales[property] = scale; }

		internal override Object CloneAsset()
		{
			Material m = (Material)base.CloneAsset();
			m.mColors = new Dictionary<string, Color>(mColors);
			m.mOffsets = new Dictionary<string, Vector2>(mOffsets);
			m.mScales = new Dictionary<string, Vector2>(mScales);
			return m;
		}
	}

	public class Renderer : Behaviour
	{
		public Material sharedMaterial = new Material();
		[NonSerialized] bool mInstanced;

		// Each renderer gets its own copy of the material on first use, as in Unity.
		public Material material
		{
			get {
				if (!mInstanced) { sharedMaterial = (Material)sharedMaterial.CloneAsset(); mInstanced = true; }
				return sharedMaterial;
			}
			set { sharedMaterial = value; mInstanced = true; }
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float drag;
		public bool isKinematic;
		[NonSerialized] Vector3 mForce;

		public Rigidbody() { Engine.sBodies.Add(this); }

		public void AddForce(Vector3 force) { mForce += force; }
		public void AddForce(float x, float y, float z) { mForce += new Vector3(x, y, z); }

		/// <summary>
		/// Unity steps rigidbodies on the fixed timestep and resolves collisions. This stub moves a
		/// body once per frame by that frame's deltaTime, with no collisions and no mass, so a
		/// force acts as a plain acceleration.
		/// </summary>
		internal void Integrate(float dt)
		{
			if (isKinematic || gameObject.isAsset || !gameObject.activeInHierarchy) { mForce = Vector3.zero; return; }
			velocity += (mForce + Physics.gravity) * dt;
			velocity *= Mathf.Clamp01(1 - drag * dt);
			mForce = Vector3.zero;
			transform.position += velocity * dt;
		}
	}

	public class Collider : Behaviour { }

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		// Distance along the ray to the box, or -1 when it misses.
		internal float Intersect(Ray ray)
		{
			Quaternion inv = Quaternion.Inverse(transform.rotation);
			Vector3 scale = transform.lossyScale;
			Vector3 o = inv * (ray.origin - transform.TransformPoint(center));
			Vector3 d = inv * ray.direction;
			Vector3 half = new Vector3(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y), Mathf.Abs(size.z * scale.z)) * 0.5f;
			float near = float.MinValue, far = float.MaxValue;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { half.x, half.y, half.z };
			for (int i = 0; i < 3; i++) {
				if (Mathf.Abs(ds[i]) < 1e-8f) {
					if (Mathf.Abs(os[i]) > hs[i]) return -1;
					continue;
				}
				float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
			}
			if (near > far || far < 0) return -1;
			return Mathf.Max(near, 0);
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		// The nearest active box collider that the ray crosses within the distance and the mask.
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			float best = float.MaxValue;
			foreach (GameObject go in Engine.SceneObjects()) {
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				// Only enabled BoxColliders are tested here, while Unity's raycast hits every kind
				// of collider.
				foreach (Component c in go.components) {
					BoxCollider box = c as BoxCollider;
					if (box == null || !box.enabled) continue;
					float d = box.Intersect(ray);
					if (d >= 0 && d <= distance && d < best) {
						best = d;
						hit = new RaycastHit { collider = box };
					}
				}
			}
			return hit.collider != null;
		}
	}

	public struct LayerMask
	{
		public int value;
		static readonly List<string> sNames = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "", "", "" };

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

		// Each new name takes the next free user layer.
		public static int NameToLayer(string layerName)
		{
			// Unity returns -1 for a name that has no layer. This stub adds the name and hands out
			// a new index instead.
			int index = sNames.IndexOf(layerName);
			if (index < 0) { sNames.Add(layerName); index = sNames.Count - 1; }
			return index;
		}
	}

	public class AnimationClip : Object
	{
		public float length;
	}

	// A clip plays for its length; a clip with no length ends at once.
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public List<AnimationClip> clips = new List<AnimationClip>();
		[NonSerialized] AnimationClip mPlaying;
		[NonSerialized] float mRemaining;

		public Animation() { Engine.sAnimations.Add(this); }

		public void AddClip(AnimationClip clip, string newName)
		{
			clip.name = newName;
			clips.Add(clip);
			if (this.clip == null) this.clip = clip;
		}

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string animation)
		{
			mPlaying = clips.Find(c => c.name == animation);
			mRemaining = mPlaying != null ? mPlaying.length : 0;
			return mPlaying != null;
		}
		public void Stop() { mPlaying = null; mRemaining = 0; }
		public bool isPlaying { get { return mPlaying != null && mRemaining > 0; } }
		public bool IsPlaying(string name) { return isPlaying && mPlaying.name == name; }

		internal void Advance(float dt)
		{
			if (gameObject.activeInHierarchy) mRemaining -= dt;
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1, time;
		public bool loop;

		/// <summary>
		/// Unlike Unity, the source's volume, pitch and loop settings are not used. Only the
		/// listener's pause and volume decide whether the clip's name is printed.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { AudioListener.Hear(clip); }
		public void Play() { AudioListener.Hear(clip); }
	}

	public static class AudioListener
	{
		static bool sPause;
		public static float volume = 1;
		public static bool pause
		{
			get { return sPause; }
			set {
				if (value != sPause) Engine.Print(value ? "[audio] paused" : "[audio] resumed");
				sPause = value;
			}
		}

		internal static void Hear(AudioClip clip)
		{
			if (clip != null && !sPause && volume > 0) Engine.Print("[sound] " + clip.name);
		}
	}

	// Particles live maxEnergy seconds; a one-shot emitter emits once.
	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public bool oneShot;
		public float maxEnergy = 1;
		public Vector3 rndVelocity;
		/// <summary>
		/// Emits nothing in this stub, whereas Unity's legacy emitter spawns particles.
		/// </summary>
		public void Emit() { }
	}

	// With autodestruct, the object goes once its emitter has stopped and its last particles died.
	public class ParticleAnimator : Component
	{
		public float sizeGrow;
		public bool autodestruct;
		[NonSerialized] float mIdle;

		public ParticleAnimator() { Engine.sAnimators.Add(this); }

		internal void Advance(float dt)
		{
			ParticleEmitter e = particleEmitter;
			if (!autodestruct || e == null || !gameObject.activeInHierarchy) return;
			mIdle = e.emit && !e.oneShot ? 0 : mIdle + dt;
			if (mIdle >= e.maxEnergy) Object.Destroy(gameObject);
		}
	}

	public class GUITexture : Behaviour
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Texture texture;
		public Rect pixelInset;
	}

	// OnGUI buttons and labels; the player presses a button by its label.
	public static class GUI
	{
		static string sPressed;
		public static List<string> Labels = new List<string>();

		// The button with this label reads as pressed during the next frame.
		public static void Click(string label) { sPressed = label; }

		public static bool Button(Rect position, string text)
		{
			Labels.Add("[" + text + "]");
			// The rect is ignored, so every button drawn with the clicked label reads true for
			// that frame. Unity reports a click only inside the button's own rect.
			return text == sPressed;
		}

		public static void Label(Rect position, string text) { Labels.Add(text); }

		internal static void EndFrame() { sPressed = null; }

		internal static void BeginFrame() { Labels.Clear(); }
	}
}
