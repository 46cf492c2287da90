// Stand-in for the Unity player on the phone (UnityEngine): the frame driver for tests and the typed console, written for this game's scripts.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	public static class Player
	{
		const float FrameTime = 1f / 30;
		public static readonly List<string> Errors = new List<string>();
		public static bool QuitRequested;
		internal static TextWriter console = Console.Out;
		static Stopwatch clock;
		static double next;
		static volatile bool ended;

		// Empties the scene, timers, input, errors.
		public static void Reset()
		{
			Scene.Reset();
			Resources.assets.Clear();
			Time.time = 0;
			Time.deltaTime = 0;
			Time.timeScale = 1;
			Input.held = Input.up = false;
			Input.mousePosition = Input.acceleration = Vector3.zero;
			Errors.Clear();
			QuitRequested = false;
		}

		public static void Step() { Tick(); }

		// Frames covering that much time, ~2 ms of real time each so that socket answers can arrive.
		public static void Wait(float seconds)
		{
			for (int i = (int)Math.Ceiling(seconds / FrameTime - 0.001); i > 0; i--) {
				Tick();
				if (clock == null) {
					Thread.Sleep(2);
				}
			}
		}

		public static GameObject Find(string path) { return GameObject.Find(path); }

		// One frame; in Run, paced at 30 a second of real time.
		static void Tick()
		{
			Scene.Frame(FrameTime);
			if (clock != null) {
				next += FrameTime * 1000;
				double wait = next - clock.Elapsed.TotalMilliseconds;
				if (wait > 0) {
					Thread.Sleep((int)wait);
				} else if (wait < -500) {
					next = clock.Elapsed.TotalMilliseconds;
				}
			}
		}

		// Play's loop: frames go on while a background reader waits for typed (or piped) commands.
		public static void Run(TextReader input, TextWriter output)
		{
			ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
			ended = false;
			Thread reader = new Thread(() => {
				string l;
				while ((l = input.ReadLine()) != null) {
					lines.Enqueue(l);
				}
				ended = true;
			});
			reader.IsBackground = true;
			reader.Start();
			console = output;
			clock = Stopwatch.StartNew();
			next = 0;
			while (!QuitRequested) {
				string line;
				if (lines.TryDequeue(out line)) {
					Tick();
					output.Write(Command(line));
					output.Flush();
				} else if (ended) {
					if (lines.IsEmpty) {
						break;
					}
				} else {
					Tick();
				}
			}
			Broadcast("OnApplicationQuit");
			clock = null;
			console = Console.Out;
		}

		// Runs one console command and returns what it printed.
		public static string Command(string line)
		{
			List<string> a = Split(line);
			if (a.Count == 0) {
				return "";
			}
			StringBuilder o = new StringBuilder();
			try {
				Run(a, o);
			} catch (TargetInvocationException e) {
				Scene.Error(e.InnerException);
			} catch (FormatException e) {
				o.AppendLine(e.Message);
			}
			return o.ToString();
		}

		static void Run(List<string> a, StringBuilder o)
		{
			string cmd = a[0];
			bool onObject = a.Count > 1 && (cmd == "click" || cmd == "type" || cmd == "submit" || cmd == "select");
			GameObject g = onObject ? Find(a[1]) : null;
			if (cmd == "show") {
				GameObject cam = Find("Camera");
				if (cam != null) {
					foreach (Transform t in cam.transform) {
						Show(t, 0, o);
					}
				}
				foreach (AudioSource s in Object.FindObjectsOfType(typeof(AudioSource))) {
					if (s.enabled && s.loop && s.isPlaying && s.clip != null) {
						o.AppendLine("music: " + s.clip.name);
					}
				}
			} else if (cmd == "drag" && a.Count > 1) {
				List<Vector3> points = new List<Vector3>();
				for (int i = 1; i < a.Count; i++) {
					GameObject target = Find(a[i]);
					string[] xy = (target != null ? TouchPoint(target) ?? "" : a[i]).Split(',');
					float x, y;
					if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x) && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y)) {
						points.Add(new Vector3(x, y, 0));
					} else {
						o.AppendLine((target != null ? "no touch reaches: " : "no such object: ") + a[i]);
						return;
					}
				}
				for (int i = 0; i < points.Count; i++) {
					Input.mousePosition = points[i];
					Input.held = true;
					Tick();
				}
				Input.held = false;
				Input.up = true;
				Tick();
				Input.up = false;
			} else if (cmd == "tilt" && a.Count > 1) {
				Input.acceleration = new Vector3(0, 0, float.Parse(a[1], CultureInfo.InvariantCulture));
				Tick();
				Input.acceleration = Vector3.zero;
			} else if (cmd == "background") {
				// Only OnApplicationPause(false) is sent, while Unity's player sends true as the
				// app goes to the background and false when it comes back.
				Broadcast("OnApplicationPause", false, true);
			} else if (cmd == "wait" && a.Count > 1) {
				Wait(float.Parse(a[1], CultureInfo.InvariantCulture));
			} else if (cmd == "quit") {
				Application.Quit();
			} else if (onObject && g == null) {
				o.AppendLine("no such object: " + a[1]);
			} else if (cmd == "click") {
				if (Touchable(g) == null) {
					o.AppendLine("not touchable: " + a[1]);
					return;
				}
				g.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
				g.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
				g.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			} else if ((cmd == "type" || cmd == "select") && a.Count > 2) {
				Component c = Named(g, cmd == "type" ? "UIInput" : "UIPopupList");
				if (c == null) {
					o.AppendLine("no " + (cmd == "type" ? "UIInput" : "UIPopupList") + " on " + a[1]);
					return;
				}
				c.GetType().GetProperty("value").SetValue(c, string.Join(" ", a.GetRange(2, a.Count - 2)));
			} else if (cmd == "submit") {
				Component c = Named(g, "UIInput");
				if (c == null) {
					o.AppendLine("no UIInput on " + a[1]);
					return;
				}
				c.GetType().GetMethod("Submit").Invoke(c, null);
			} else {
				o.AppendLine("commands: show, click PATH, type PATH TEXT, submit PATH, select PATH VALUE, drag A B C ..., tilt Z, background, wait SECONDS, quit");
			}
		}

		// A message to every live script, as the player sends OnApplicationPause and OnApplicationQuit.
		static void Broadcast(string name, object arg = null, bool hasArg = false)
		{
			foreach (MonoBehaviour m in Object.FindObjectsOfType(typeof(MonoBehaviour))) {
				if (m.live) {
					Scene.Call(m, name, arg, hasArg);
				}
			}
		}

		// Words, with "double quotes" around one that holds spaces.
		static List<string> Split(string line)
		{
			List<string> words = new List<string>();
			StringBuilder w = null;
			bool quoted = false;
			foreach (char ch in line) {
				if (ch == '"') {
					quoted = !quoted;
					w = w ?? new StringBuilder();
				} else if (char.IsWhiteSpace(ch) && !quoted) {
					if (w != null) {
						words.Add(w.ToString());
					}
					w = null;
				} else {
					(w = w ?? new StringBuilder()).Append(ch);
				}
			}
			if (w != null) {
				words.Add(w.ToString());
			}
			return words;
		}

		static Collider2D Touchable(GameObject g)
		{
			foreach (Component c in g.components) {
				if (c is Collider2D && ((Collider2D)c).enabled) {
					return (Collider2D)c;
				}
			}
			return null;
		}

		static Component Named(GameObject g, string typeName)
		{
			foreach (Component c in g.components) {
				for (Type t = c.GetType(); t != null; t = t.BaseType) {
					if (t.Name == typeName) {
						return c;
					}
				}
			}
			return null;
		}

		// "x,y": a screen point in whole pixels, searched ring by ring out from the object's centre to the edge of its
		// collider (12 pixels at most), where a touch lands on that collider, i.e. Physics2D.Linecast there finds it
		// first, as the game's touches do; null when other colliders cover it there.
		public static string TouchPoint(GameObject g)
		{
			Collider2D col = Touchable(g);
			Camera cam = Camera.main;
			if (col == null || cam == null) {
				return null;
			}
			float extent = col.Radius();
			foreach (Vector2 corner in col.Corners() ?? new Vector2[0]) {
				extent = Math.Max(extent, Vector2.Distance(corner, col.center));
			}
			Vector3 c = cam.WorldToScreenPoint(col.center);
			int cx = (int)Math.Round(c.x), cy = (int)Math.Round(c.y);
			int reach = (int)Math.Min(12, Math.Ceiling(cam.WorldToScreenPoint(col.center + new Vector2(extent, 0)).x - c.x));
			for (int r = 0; r <= reach; r++) {
				for (int dx = -r; dx <= r; dx++) {
					for (int dy = -r; dy <= r; dy += Math.Abs(dx) == r ? 1 : 2 * r) {
						Vector3 w = cam.ScreenToWorldPoint(new Vector3(cx + dx, cy + dy, 0));
						if (Physics2D.Linecast(w, w).collider == col) {
							return (cx + dx) + "," + (cy + dy);
						}
					}
				}
			}
			return null;
		}

		static void Show(Transform t, int depth, StringBuilder o)
		{
			if (!t.go.active) {
				return;
			}
			o.Append(new string(' ', depth * 2)).Append(t.go.name);
			foreach (Component c in t.go.components) {
				string d = c.Describe();
				if (d != null) {
					o.Append("  ").Append(d);
				}
			}
			if (Touchable(t.go) != null) {
				string p = TouchPoint(t.go);
				o.Append(p != null ? "  @(" + p + ")" : "  covered");
			}
			o.AppendLine();
			foreach (Transform c in t.children) {
				Show(c, depth + 1, o);
			}
		}
	}
}
