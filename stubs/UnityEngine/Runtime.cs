// Stand-in for Unity's runtime services: Time, Input, Screen, Application, Debug, Resources and
// TextAsset, AsyncOperation and WWW; Host is the engine's own start, the frame loop fed by typed
// commands (see README), with Unity's SynchronizationContext on the main thread during a frame.
// As in Unity, Application.persistentDataPath throws on any other thread.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime, unscaledDeltaTime, time, realtimeSinceStartup, fixedTime;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;
		internal static float fixedAccumulated;
	}

	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32 }

	public static class Input
	{
		internal static Vector3 mouse;
		internal static bool down, held, up;
		internal static KeyCode key;
		public static Vector3 mousePosition { get { return mouse; } }
		/// <summary>
		/// Only button 0 is ever pressed in this stub, so buttons 1 and 2 always read false, unlike
		/// Unity, which reports the right and middle mouse buttons too.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetKeyDown(KeyCode k) { return k != KeyCode.None && key == k; }
	}

	public static class SleepTimeout { public const int NeverSleep = -1; }

	public static class Screen
	{
		public static int width = 1280, height = 720;
		public static int sleepTimeout;
	}

	public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public static class Application
	{
		/// <summary>
		/// The platform is fixed at Android here, whatever machine runs the code, unlike Unity,
		/// which reports the platform the player is actually running on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string persistentDataPath
		{
			get
			{
				if (Host.mainThread != null && Thread.CurrentThread != Host.mainThread) throw new UnityException("get_persistentDataPath can only be called from the main thread.");
				string dir = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(AppContext.BaseDirectory, "persistent");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
		/// <summary>
		/// Nothing is opened; the URL is only printed to the host's output, unlike Unity, which
		/// hands it to the system browser.
		/// </summary>
		public static void OpenURL(string url) { Host.Say("URL opened: " + url); }
		/// <summary>
		/// Quit only sets a flag that stops the host's frame and command loops, unlike Unity, which
		/// closes the player.
		/// </summary>
		public static void Quit() { Host.quitting = true; }
	}

	public class UnityException : Exception { public UnityException(string message) : base(message) { } }

	public static class Debug
	{
		/// <summary>Set to print Debug.Log; errors always go to standard error.</summary>
		public static bool verbose = Environment.GetEnvironmentVariable("UNITY_LOG") == "1";
		/// <summary>
		/// Plain messages are printed only when verbose is set, unlike Unity, which always writes
		/// Debug.Log to its console and log.
		/// </summary>
		public static void Log(object message) { if (verbose) Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("error: " + message); }
		/// <summary>
		/// Besides printing, the exception is kept in the host's error list.
		/// </summary>
		public static void LogException(Exception e) { Host.errors.Add(e); Console.Error.WriteLine("exception: " + e); }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type)
		{
			if (registered.TryGetValue(path, out Object o)) return type.IsInstanceOfType(o) ? o : null;
			if (type == typeof(TextAsset) || type == typeof(Object))
			{
				string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
				string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
				if (file != null) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
			}
			// Any path gives a blank Sprite, Texture2D or AudioClip, even one with no asset behind
			// it, unlike Unity, which returns null when nothing is found at the path.
			if (type == typeof(Sprite)) return new Sprite { name = path };
			if (type == typeof(Texture2D)) return new Texture2D(1, 1) { name = path };
			if (type == typeof(AudioClip)) return new AudioClip { name = path };
			return null;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation = true;
	}

	/// <summary>No network here: every download ends at once with an error.</summary>
	public class WWW : IEnumerator, IDisposable
	{
		public WWW(string url) { this.url = url; }
		public string url;
		public string error { get { return "no network: " + url; } }
		public Texture2D texture { get { return new Texture2D(1, 1); } }
		public bool isDone { get { return true; } }
		object IEnumerator.Current { get { return null; } }
		bool IEnumerator.MoveNext() { return false; }
		void IEnumerator.Reset() { }
		public void Dispose() { }
	}

	/// <summary>The engine's start: scenes, prefabs, resources and the frame loop driven by typed commands.</summary>
	public static class Host
	{
		public const float FrameTime = 0.02f;
		internal static readonly List<Exception> errors = new List<Exception>();
		internal static bool quitting;
		public static TextWriter output = Console.Out;

		/// <summary>Clears the engine, for a new start in the same process.</summary>
		public static void Reset()
		{
			mainThread = Thread.CurrentThread;
			Engine.Reset();
			errors.Clear();
			Resources.registered.Clear();
			SceneManager.Reset();
			Time.time = Time.realtimeSinceStartup = Time.fixedTime = Time.fixedAccumulated = 0;
			Time.timeScale = 1;
			Input.down = Input.held = Input.up = false;
			Input.key = KeyCode.None;
			quitting = false;
			Random.InitState(Environment.TickCount);
		}

		public static IReadOnlyList<Exception> Errors { get { return errors; } }
		public static bool Quit { get { return quitting; } }

		/// <summary>Marks an object as a prefab asset: outside the scene, it gets no messages until copied.</summary>
		public static GameObject Prefab(GameObject go)
		{
			Engine.roots.Remove(go);
			foreach (GameObject g in Engine.Tree(go)) g.dormant = true;
			return go;
		}

		/// <summary>Makes an object loadable with Resources.Load(path).</summary>
		public static void RegisterResource(string path, Object obj) { Resources.registered[path] = obj; }

		internal static void Say(string line) { output.WriteLine(line); }

		static readonly System.Collections.Concurrent.ConcurrentQueue<Action> posted = new System.Collections.Concurrent.ConcurrentQueue<Action>();
		/// <summary>Runs an action from another thread on the game's next frame.</summary>
		internal static void Post(Action action) { posted.Enqueue(action); }
		internal static void RunPosted() { while (posted.TryDequeue(out Action a)) a(); }
		/// <summary>The thread that runs the frames.</summary>
		internal static Thread mainThread;
		/// <summary>Unity's SynchronizationContext: a post runs on the game's next frame.</summary>
		sealed class MainThreadContext : SynchronizationContext
		{
			public override void Post(SendOrPostCallback d, object state) { Host.Post(() => d(state)); }
		}
		static readonly MainThreadContext context = new MainThreadContext();

		public static void Frames(float seconds)
		{
			int n = Math.Max(1, (int)Math.Round(seconds / FrameTime));
			for (int i = 0; i < n && !quitting; i++) Frame();
		}

		public static void Frame()
		{
			mainThread = Thread.CurrentThread;
			SynchronizationContext outer = SynchronizationContext.Current;
			SynchronizationContext.SetSynchronizationContext(context);
			try { Engine.Frame(FrameTime); }
			finally { SynchronizationContext.SetSynchronizationContext(outer); }
			Input.down = Input.up = false;
			Input.key = KeyCode.None;
		}

		public static void Tap(float x, float y)
		{
			Input.mouse = new Vector3(x, y);
			Input.down = Input.held = true;
			Frame();
			Input.held = false;
			Input.up = true;
			Frame();
		}

		public static void Swipe(float x1, float y1, float x2, float y2)
		{
			const int steps = 5;
			Input.mouse = new Vector3(x1, y1);
			Input.down = Input.held = true;
			Frame();
			for (int i = 1; i < steps; i++) { Input.mouse = Vector3.Lerp(new Vector3(x1, y1), new Vector3(x2, y2), (float)i / steps); Frame(); }
			Input.mouse = new Vector3(x2, y2);
			Input.held = false;
			Input.up = true;
			Frame();
		}

		public static void Key(KeyCode key) { Input.key = key; Frame(); }

		static IEnumerable<GameObject> Live() { return Engine.roots.ToList().SelectMany(r => Engine.Tree(r, true)).Where(g => g.live); }

		/// <summary>What a Button's OnClick does: calls a method on the component of an active object that has it.</summary>
		public static object Click(string objectName, string method, string arg = null)
		{
			var found = Live().Where(g => objectName == null || g.name == objectName || g.path.EndsWith("/" + objectName))
				.SelectMany(g => g.components.OfType<MonoBehaviour>())
				.Select(c => (c, m: c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(m => m.Name == method && m.GetParameters().Length == (arg == null ? 0 : 1))))
				.Where(x => x.m != null).ToList();
			if (found.Count == 0) throw new InvalidOperationException("no active object has " + method + (objectName == null ? "" : " on " + objectName));
			if (found.Select(x => x.c.gameObject).Distinct().Count() > 1)
				throw new InvalidOperationException(method + " is on " + string.Join(", ", found.Select(x => x.c.gameObject.path).Distinct()) + ": name the object");
			var (target, mi) = found[0];
			object[] args = arg == null ? null : new[] { Parse(arg, mi.GetParameters()[0].ParameterType) };
			try { return mi.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}

		/// <summary>What typing does: sets the text of the active InputField.</summary>
		public static void Type(string text)
		{
			Live().SelectMany(g => g.components.OfType<UI.InputField>()).Single(f => f.enabled).text = text;
		}

		static object Parse(string arg, Type t)
		{
			if (t.IsEnum) return int.TryParse(arg, out int i) ? Enum.ToObject(t, i) : Enum.Parse(t, arg);
			return Convert.ChangeType(arg, t, CultureInfo.InvariantCulture);
		}

		/// <summary>The screen as text: each active panel under the canvas, then every active Text, InputField and TextMesh that shows something.</summary>
		public static string Show()
		{
			StringWriter w = new StringWriter();
			foreach (GameObject root in Engine.roots.Where(r => r.live && r.GetComponent<Canvas>() != null))
				foreach (Transform panel in root.transform.children.Where(p => p.gameObject.live))
					w.WriteLine("panel " + panel.name);
			foreach (GameObject g in Live())
				foreach (Component c in g.components)
				{
					if (c is UI.Text t && t.enabled && t.text != "") w.WriteLine(g.path + ": " + t.text + (t.color != Color.white ? " (" + ColorUtility.ToHtmlStringRGB(t.color) + ")" : ""));
					if (c is UI.InputField f && f.enabled && f.text != "") w.WriteLine(g.path + ": " + f.text);
					if (c is TextMesh tm && tm.text != "") w.WriteLine(g.path + ": " + tm.text);
				}
			return w.ToString();
		}

		/// <summary>Reads commands, one a line, until quit or the end of input.</summary>
		public static void Run(TextReader input)
		{
			string line;
			while (!quitting && (line = input.ReadLine()) != null)
			{
				string[] a = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (a.Length == 0 || a[0].StartsWith("#")) continue;
				try
				{
					switch (a[0])
					{
					case "wait": Frames(F(a[1])); break;
					case "click":
						bool named = a.Length == 4 || (a.Length == 3 && !int.TryParse(a[2], out _));
						Click(named ? a[1] : null, named ? a[2] : a[1], a.Length > (named ? 3 : 2) ? a[named ? 3 : 2] : null);
						Frame();
						break;
					case "tap": Tap(F(a[1]), F(a[2])); break;
					case "swipe": Swipe(F(a[1]), F(a[2]), F(a[3]), F(a[4])); break;
					case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), a[1])); break;
					case "type": Type(line.Trim().Substring(4).Trim()); Frame(); break;
					case "seed": Random.InitState(int.Parse(a[1])); break;
					case "show": output.Write(Show()); output.WriteLine("--"); break;
					case "quit": quitting = true; break;
					default: output.WriteLine("unknown command: " + a[0]); break;
					}
				}
				catch (Exception e) when (!(e is OutOfMemoryException))
				{
					output.WriteLine("error: " + e.Message);
				}
			}
		}

		static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
	}
}
