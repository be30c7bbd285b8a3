// Stand-in for Unity's engine (UnityEngine): renderers, materials, textures, text, colliders, camera, audio and assets. Plain working replacement, not Unity's code.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material mMaterial;
		bool own;

		/// This renderer's own copy, made on first get.
		public Material material
		{
			get { if (!own) { mMaterial = mMaterial == null ? new Material() : new Material(mMaterial); own = true; } return mMaterial; }
			set { mMaterial = value; own = true; }
		}
		public Material sharedMaterial { get { return mMaterial; } set { mMaterial = value; own = false; } }
		/// World box: centred on the transform, sized by its lossy scale.
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.Abs(transform.lossyScale)); } }
		internal override void Cloned() { own = false; }
	}

	public class Material : Object
	{
		public Texture mainTexture { get; set; }
		public Color color { get; set; } = Color.white;
		public Material() { }
		public Material(Material source) { name = source.name; mainTexture = source.mainTexture; color = source.color; }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Font : Object
	{
		public Material material { get; set; } = new Material();
	}

	public class TextMesh : Component
	{
		public string text { get; set; }
		public Font font { get; set; }
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset(string text) { this.text = text; }
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public abstract Bounds bounds { get; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
		public Vector3 center { get; set; }
		/// centre and size in local space, scaled by the lossy scale around transform.position.
		public override Bounds bounds
		{
			get { return new Bounds(transform.TransformPoint(center), Vector3.Abs(Vector3.Scale(size, transform.lossyScale))); }
		}
	}

	/// Orthographic: the viewport (rect of the screen) shows 2*orthographicSize world units in
	/// height, centred on the camera's position.
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 1f;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		public static Camera main
		{
			get { GameObject go = GameObject.FindGameObjectWithTag("MainCamera"); return go == null ? null : go.camera; }
		}

		/// <summary>
		/// Pixels per world unit for an orthographic view only; unlike Unity, whose cameras can
		/// also project in perspective, this stub has no perspective projection.
		/// </summary>
		float unit { get { return rect.height * Screen.height / (2f * orthographicSize); } }
		Vector2 middle { get { return new Vector2((rect.x + rect.width / 2f) * Screen.width, (rect.y + rect.height / 2f) * Screen.height); } }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(middle.x + (p.x - c.x) * unit, middle.y + (p.y - c.y) * unit, p.z - c.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - middle.x) / unit, c.y + (p.y - middle.y) / unit, c.z + p.z);
		}
		public Ray ScreenPointToRay(Vector3 p) { return new Ray { origin = ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)) }; }
	}

	public class AudioSource : Behaviour
	{
		bool playing;
		double started;
		float offset;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }

		/// Playing until the clip's length has passed (at pitch speed) on the frame clock.
		public void Play()
		{
			playing = true;
			started = Engine.time;
			// Only logs the clip's name to Engine.Log; no sound is made, and Unity writes no such
			// log line.
			if (clip != null) Engine.Log.WriteLine("[audio] play " + clip.name);
		}
		public void Stop() { playing = false; offset = 0f; }
		public float time
		{
			get { return playing ? offset + (float)(Engine.time - started) * pitch : offset; }
			set { offset = value; started = Engine.time; }
		}
		public bool isPlaying { get { return playing && clip != null && (loop || time < clip.length); } }
		internal override void Cloned() { playing = false; }
	}

	public class AudioClip : Object
	{
		public float length { get; internal set; }
		public int channels { get; internal set; } = 1;
		public int frequency { get; internal set; } = 44100;
		public int samples { get { return (int)(length * frequency); } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, channels = channels, frequency = frequency, length = (float)lengthSamples / frequency };
		}
		/// Silence.
		public bool GetData(float[] data, int offsetSamples) { Array.Clear(data, 0, data.Length); return true; }
	}
}
