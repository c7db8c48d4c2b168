// Stand-in for the Unity engine's runtime services: Time (simulated), Input (set by the host),
// Screen, Application, SystemInfo, Debug, the device's vibrator (iPhoneUtils), WWW (a real HTTP GET, sent in the background)
// and the Java bridge (a Java class name resolves to the C# class of that full name in stubs/).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Reflection;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsEditor, WindowsPlayer, WindowsWebPlayer, IPhonePlayer, Android }
	public enum KeyCode { None, Space, Escape, Menu }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	public static class Time
	{
		static float frameDelta;
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
		public static float deltaTime { get { return Engine.inFixedStep ? fixedDeltaTime : frameDelta; } }
		public static float time { get; private set; }
		/// <summary>
		/// This is the same as time here and is never reset. Unity resets it when a level loads.
		/// </summary>
		public static float timeSinceLevelLoad { get { return time; } }
		public static float realtimeSinceStartup { get; private set; }
		public static float unscaledDeltaTime { get; private set; }

		internal static void Reset() { frameDelta = time = realtimeSinceStartup = unscaledDeltaTime = 0; timeScale = 1; fixedDeltaTime = 0.02f; }
		internal static void Advance(float step)
		{
			frameDelta = step * timeScale;
			unscaledDeltaTime = step;
			time += frameDelta;
			realtimeSinceStartup += step;
		}
	}

	// The pointer is one finger on a phone and the mouse elsewhere; positions from the host are GUI
	// coordinates (origin top left), Input gives them in screen coordinates (origin bottom left).
	public static class Input
	{
		static Queue<KeyValuePair<int, Vector2>> pointerEvents = new Queue<KeyValuePair<int, Vector2>>();
		static HashSet<string> keysNext = new HashSet<string>(), keys = new HashSet<string>();
		internal static Vector2 pointer, pressedAt, delta;
		internal static bool down, pressed, released, moved;
		public static Vector3 acceleration { get; internal set; }

		internal static void Reset()
		{
			pointerEvents.Clear(); keysNext.Clear(); keys.Clear();
			down = pressed = released = moved = false;
			acceleration = Vector3.zero;
		}
		internal static void Queue(int kind, Vector2 guiPosition) { pointerEvents.Enqueue(new KeyValuePair<int, Vector2>(kind, guiPosition)); }
		internal static void QueueKey(string name) { keysNext.Add(name); }

		internal static void NextFrame()
		{
			pressed = released = moved = false;
			delta = Vector2.zero;
			keys = keysNext;
			keysNext = new HashSet<string>();
			if (pointerEvents.Count == 0) return;
			KeyValuePair<int, Vector2> e = pointerEvents.Dequeue();
			delta = e.Value - pointer;
			if (e.Key == 0) { down = pressed = true; pressedAt = e.Value; delta = Vector2.zero; }
			else if (e.Key == 1) moved = true;
			else { down = false; released = true; }
			pointer = e.Value;
		}

		static Vector2 ToScreen(Vector2 gui) { return new Vector2(gui.x, Screen.height - gui.y); }
		public static Vector3 mousePosition { get { return ToScreen(pointer); } }
		/// <summary>
		/// Only button 0 can ever be held here. Unity also reports the other mouse buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && down; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && pressed; }
		public static bool GetButtonDown(string button) { return button == "Fire1" && pressed; }

		static bool touchScreen { get { return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer; } }
		public static int touchCount { get { return touchScreen && (down || released) ? 1 : 0; } }
		public static Touch[] touches { get { return touchCount == 0 ? new Touch[0] : new Touch[] { GetTouch(0) }; } }
		public static Touch GetTouch(int index)
		{
			return new Touch {
				position = ToScreen(pointer), deltaPosition = new Vector2(delta.x, -delta.y),
				phase = pressed ? TouchPhase.Began : released ? TouchPhase.Ended : moved ? TouchPhase.Moved : TouchPhase.Stationary
			};
		}

		public static bool GetKey(KeyCode key) { return keys.Contains(key.ToString().ToLower()); }
		public static bool GetKeyDown(string name) { return keys.Contains(name); }
	}

	public static class Screen
	{
		public static int width { get; internal set; }
		public static int height { get; internal set; }
	}

	public static class Application
	{
		public static RuntimePlatform platform { get; internal set; }
		internal static bool quitRequested;
		public static void Quit() { quitRequested = true; }
		/// <summary>
		/// The address is only reported to the host, not opened as Unity would open it.
		/// </summary>
		public static void OpenURL(string url) { Engine.Say("open " + url); }
	}

	public static class SystemInfo
	{
		public static string deviceName { get { return Environment.MachineName; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Say("log " + message); }
		/// <summary>
		/// The message is wrapped in an exception and recorded in Engine.errors. Unity only logs
		/// the message.
		/// </summary>
		public static void LogError(object message) { LogException(new Exception(message.ToString())); }
		public static void LogException(Exception e)
		{
			Engine.errors.Add(e);
			Engine.Say("error " + e);
		}
	}

	// The device's own vibrator: it says what it is asked.
	public static class iPhoneUtils
	{
		public static void Vibrate() { Engine.Say("vibrate (standard)"); }
	}

	// An HTTP GET of the address, really sent, in the background.
	public class WWW
	{
		static readonly HttpClient client = new HttpClient();

		public WWW(string url)
		{
			Engine.Say("www GET " + url);
			client.GetAsync(url);
		}
	}

	public class AndroidJavaObject : IDisposable
	{
		/// <summary>
		/// The class name and arguments are ignored and no Java object is created, unlike Unity.
		/// </summary>
		public AndroidJavaObject(string className, params object[] args) { }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		readonly Type type;
		public AndroidJavaClass(string className) : base(className)
		{
			type = typeof(AndroidJavaClass).Assembly.GetType(className, true);
		}
		public T GetStatic<T>(string fieldName)
		{
			FieldInfo f = type.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
			return (T)(f != null ? f.GetValue(null) : type.GetProperty(fieldName).GetValue(null));
		}
		public void CallStatic(string methodName, params object[] args)
		{
			foreach (MethodInfo m in type.GetMethods(BindingFlags.Public | BindingFlags.Static))
				if (m.Name == methodName && m.GetParameters().Length == args.Length) { m.Invoke(null, args); return; }
			throw new MissingMethodException(type.FullName, methodName);
		}
	}
}
