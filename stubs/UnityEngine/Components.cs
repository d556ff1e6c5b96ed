// Stand-in for Unity's built-in components and assets: Canvas, Sprite, Texture2D, SpriteRenderer,
// TextMesh, LineRenderer, ParticleSystem, AudioSource, AudioClip (silent), Camera and Animator,
// whose clips are blank placeholders with a length and AnimationEvents.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>Marks the root whose children the host's show command lists as panels.</summary>
	public class Canvas : Behaviour { }

	public class Texture2D : Object
	{
		[SerializeField] int m_Width, m_Height;
		[SerializeField] Color[] m_Pixels;
		public Texture2D(int width, int height)
		{
			m_Width = width;
			m_Height = height;
			m_Pixels = Enumerable.Repeat(Color.white, width * height).ToArray();
		}
		public int width { get { return m_Width; } }
		public int height { get { return m_Height; } }
		int Index(int x, int y) { return Mathf.Clamp(y, 0, m_Height - 1) * m_Width + Mathf.Clamp(x, 0, m_Width - 1); }
		public Color GetPixel(int x, int y) { return m_Pixels[Index(x, y)]; }
		public void SetPixel(int x, int y, Color c) { m_Pixels[Index(x, y)] = c; }
		public Color[] GetPixels() { return (Color[])m_Pixels.Clone(); }
		public void Apply() { }
	}

	/// <summary>Blank art: a sprite is a name and a texture.</summary>
	public class Sprite : Object
	{
		Texture2D _texture;
		public Texture2D texture { get { return _texture ?? (_texture = new Texture2D(64, 64) { name = name }); } }
		public Rect rect { get { return new Rect(0, 0, texture.width, texture.height); } }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { _texture = texture, name = texture.name }; }
	}

	public class SpriteRenderer : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
		/// <summary>The world size of the blank sprite.</summary>
		public Vector2 size = Vector2.one;
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(size, transform.lossyScale)); } }
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class LineRenderer : Behaviour
	{
		[SerializeField] Vector3[] m_Positions = new Vector3[0];
		public int positionCount { get { return m_Positions.Length; } set { Array.Resize(ref m_Positions, value); } }
		public void SetPosition(int index, Vector3 p) { m_Positions[index] = p; }
		public Vector3 GetPosition(int index) { return m_Positions[index]; }
		public void SetPositions(Vector3[] positions) { for (int i = 0; i < positions.Length && i < m_Positions.Length; i++) m_Positions[i] = positions[i]; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class AudioClip : Object
	{
		public float length;
	}

	/// <summary>Silent: remembers what it was told to play.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { }
	}

	public enum TransparencySortMode { Default, Perspective, Orthographic }

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public TransparencySortMode transparencySortMode;
		public static Camera main { get { return Engine.behaviours.OfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled); } }
		/// <summary>Orthographic: the camera's view of 2 orthographicSize units high fills the screen.</summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			float unit = Screen.height / (2 * orthographicSize);
			Vector3 d = p - transform.position;
			return new Vector3(Screen.width / 2f + d.x * unit, Screen.height / 2f + d.y * unit, d.z);
		}
	}

	[Serializable]
	public class AnimationEvent
	{
		public float time;
		public string functionName = "";
		public int intParameter;
		public AnimationEvent() { }
		public AnimationEvent(float time, string functionName) { this.time = time; this.functionName = functionName; }
	}

	/// <summary>A blank clip: a length, events, and what starts it (an int parameter's value, or activation).</summary>
	[Serializable]
	public class AnimationClip
	{
		public string name = "";
		public float length = 1;
		public bool loop;
		/// <summary>The int parameter and value that start this clip; an empty parameter plays it when the animator is enabled.</summary>
		public string parameter = "";
		public int value;
		public List<AnimationEvent> events = new List<AnimationEvent>();
	}

	/// <summary>Int parameters start clips; a playing clip sends its events to its GameObject as it passes them.</summary>
	public class Animator : Behaviour
	{
		public List<AnimationClip> clips = new List<AnimationClip>();
		public float speed = 1;
		[SerializeField] List<string> m_Names = new List<string>();
		[SerializeField] List<int> m_Values = new List<int>();
		AnimationClip playing;
		float clipTime;

		public string currentClip { get { return playing == null ? null : playing.name; } }

		public int GetInteger(string name) { int i = m_Names.IndexOf(name); return i < 0 ? 0 : m_Values[i]; }
		public void SetInteger(string name, int value)
		{
			int i = m_Names.IndexOf(name);
			if (i < 0) { m_Names.Add(name); m_Values.Add(value); } else m_Values[i] = value;
			AnimationClip c = clips.FirstOrDefault(x => x.parameter == name && x.value == value);
			if (c != null && c != playing) Play(c);
		}

		bool frozen;

		/// <summary>Activation starts the clip of the current parameters; re-enabling the component alone goes on where it was frozen.</summary>
		void OnEnable()
		{
			if (frozen) { frozen = false; return; }
			Play(clips.FirstOrDefault(x => x.parameter == "" || x.value == GetInteger(x.parameter)));
		}

		/// <summary>Disabling the component while its object stays active freezes the clip; deactivating the object clears it.</summary>
		void OnDisable() { frozen = gameObject.activeInHierarchy; }

		void Play(AnimationClip c) { playing = c; clipTime = 0; }

		internal void Advance(float dt)
		{
			if (playing == null) return;
			AnimationClip c = playing;
			float from = clipTime, to = clipTime + dt * speed;
			clipTime = to;
			foreach (AnimationEvent e in c.events.ToList())
				if (e.time >= from && (e.time < to || (to >= c.length && e.time <= c.length)) && playing == c && gameObject.live)
					gameObject.SendMessage(e.functionName, e.intParameter);
			if (playing == c && clipTime >= c.length) { if (c.loop) clipTime -= c.length; else playing = null; }
		}
	}
}
