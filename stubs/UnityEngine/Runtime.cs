// Stand-in for the Unity engine (UnityEngine): time, application, input, screen and log, whose
// state the start and the tests set. Not the engine; see README.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		/// <summary>0 stops scaled time: Time.time, Invoke and WaitForSeconds.</summary>
		public static float timeScale { get; set; }
		internal static void Reset() { time = deltaTime = realtimeSinceStartup = 0; frameCount = 0; timeScale = 1; }
		internal static void Advance(float inRealDelta)
		{
			deltaTime = inRealDelta * timeScale;
			time += deltaTime;
			realtimeSinceStartup += inRealDelta;
			frameCount++;
		}
		static Time() { Reset(); }
	}

	public class Debug
	{
		/// <summary>Every line logged since the last Engine.Reset, for the tests.</summary>
		public static List<string> history = new List<string>();
		public static void Log(object message) { Write("" + message); }
		public static void LogError(object message) { Write("Error: " + message); }
		public static void LogError(object message, Object context) { Write("Error: " + message + " (" + (context == null ? "null" : context.name) + ")"); }
		static void Write(string line) { history.Add(line); Console.WriteLine(line); }
	}

	public class Application
	{
		public static string persistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "savedata");
		public static string loadedLevelName { get; internal set; }
		public static bool isPlaying { get { return true; } }
		/// <summary>Set by Quit: the start ends its run.</summary>
		public static bool quitRequested { get; private set; }
		public static List<string> openedURLs = new List<string>();

		internal static void Reset() { quitRequested = false; openedURLs.Clear(); loadedLevelName = null; }

		/// <summary>Loads at the end of the frame, as Unity does; Engine.scenes builds it.</summary>
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }

		/// <summary>
		/// Records and logs the address instead of opening it.
		/// </summary>
		public static void OpenURL(string url) { openedURLs.Add(url); Debug.Log("OpenURL: " + url); }

		public static void Quit()
		{
			if (quitRequested) return;
			Engine.Broadcast("OnApplicationQuit");
			quitRequested = true;
		}

		/// <summary>Writes a blank PNG image of the screen's size, a relative name under persistentDataPath as on the phones: nothing is drawn here.</summary>
		public static void CaptureScreenshot(string filename)
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true))
			{
				byte[] row = new byte[1 + Screen.width * 3];
				for (int y = 0; y < Screen.height; ++y) z.Write(row, 0, row.Length);
			}
			using (BinaryWriter w = new BinaryWriter(File.Create(Path.Combine(persistentDataPath, filename))))
			{
				w.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
				byte[] header = new byte[13];
				BigEndian(header, 0, Screen.width);
				BigEndian(header, 4, Screen.height);
				header[8] = 8; header[9] = 2;
				Chunk(w, "IHDR", header);
				Chunk(w, "IDAT", raw.ToArray());
				Chunk(w, "IEND", new byte[0]);
			}
			Debug.Log("Screenshot: " + filename);
		}

		static void BigEndian(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

		static void Chunk(BinaryWriter w, string type, byte[] data)
		{
			byte[] head = new byte[8];
			BigEndian(head, 0, data.Length);
			for (int i = 0; i < 4; ++i) head[4 + i] = (byte)type[i];
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; ++i)
			{
				crc ^= i < 8 ? head[i] : data[i - 8];
				for (int k = 0; k < 8; ++k) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			byte[] tail = new byte[4];
			BigEndian(tail, 0, (int)~crc);
			w.Write(head); w.Write(data); w.Write(tail);
		}
	}

	/// <summary>Keys, buttons and axes by name, and one pointer (finger 0 / mouse), set by the start and the tests.</summary>
	public class Input
	{
		static HashSet<string> held = new HashSet<string>(), heldBefore = new HashSet<string>(), down = new HashSet<string>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static bool pointer, pointerBefore, pointerDown, pointerUp;
		public static Vector3 mousePosition { get; private set; }

		internal static void Reset() { held.Clear(); heldBefore.Clear(); down.Clear(); axes.Clear(); pointer = pointerBefore = pointerDown = pointerUp = false; }

		public static void SetKey(string name, bool isHeld) { if (isHeld) held.Add(name); else held.Remove(name); }
		public static void SetAxis(string name, float value) { axes[name] = value; }
		public static void SetPointer(Vector2 position, bool isDown) { mousePosition = position; pointer = isDown; }

		internal static void BeginFrame()
		{
			down = new HashSet<string>(held); down.ExceptWith(heldBefore);
			heldBefore = new HashSet<string>(held);
			pointerDown = pointer && !pointerBefore;
			pointerUp = !pointer && pointerBefore;
			pointerBefore = pointer;
		}

		public static bool GetKey(string name) { return held.Contains(name); }
		public static bool GetKeyDown(string name) { return down.Contains(name); }
		/// <summary>
		/// Reads the key of the same name, unlike Unity, which maps buttons through its input
		/// settings.
		/// </summary>
		public static bool GetButton(string buttonName) { return GetKey(buttonName); }
		public static bool GetButtonDown(string buttonName) { return GetKeyDown(buttonName); }
		/// <summary>
		/// Returns the value as set, with no smoothing, unlike Unity's GetAxis.
		/// </summary>
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }
		/// <summary>
		/// Only button 0 exists here, while Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && pointer; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && pointerDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && pointerUp; }
	}

	public class Screen
	{
		public static int width { get; private set; }
		public static int height { get; private set; }
		public static int sleepTimeout { get; set; }
		/// <summary>
		/// Fixed at 960 by 640 with no way to change them, unlike Unity, which reports the real
		/// screen.
		/// </summary>
		static Screen() { width = 960; height = 640; }
	}

	public class SleepTimeout { public const int NeverSleep = -1; }

	public class SystemInfo { public static bool supportsImageEffects { get { return true; } } }

	public class Social
	{
		/// <summary>
		/// Logs a line instead of showing any platform UI.
		/// </summary>
		public static void ShowLeaderboardUI() { Debug.Log("Social: leaderboard UI"); }
		public static void ShowAchievementsUI() { Debug.Log("Social: achievements UI"); }
	}
}
