// Stand-in for the Unity engine's player loop. Not part of Unity's API: the host program and the tests
// drive it. It keeps the scene's objects, runs the script messages in the engine's order on a
// simulated clock, feeds the host's taps, drags, keys and tilt to Input, and keeps the last frame
// (GUI items, visible objects, meshes drawn) so the host can print it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		static List<KeyValuePair<Action, float>> posted = new List<KeyValuePair<Action, float>>();
		static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static bool loading;
		internal static bool inFixedStep;
		static float fixedTime;

		public static TextWriter output = Console.Out;
		public static List<Exception> errors = new List<Exception>();
		public static float frameTime = 1f / 30f;
		public static int frameCount { get; private set; }
		public static bool quitting { get; private set; }
		public static List<GUIItem> guiItems = new List<GUIItem>();
		public static List<MeshDraw> meshDraws = new List<MeshDraw>();

		public static void Say(string line) { output.WriteLine(line); }

		// A new, empty world: no objects, the clock at zero, no input, the stand-ins' state reloaded.
		public static void Reset(RuntimePlatform platform = RuntimePlatform.Android, int width = 480, int height = 800)
		{
			objects.Clear(); posted.Clear(); destroys.Clear(); errors.Clear();
			guiItems.Clear(); meshDraws.Clear();
			frameCount = 0; fixedTime = 0; quitting = Application.quitRequested = false;
			Application.platform = platform;
			Screen.width = width; Screen.height = height;
			Time.Reset(); Input.Reset(); Physics.Reset();
			// A fixed seed makes every reset draw the same random numbers; Unity seeds its
			// generator differently each time the player starts.
			Random.seed = 1;
			GoogleIAB.Reset();
			PlayerPrefs.PlayerPrefs.Reload();
		}

		// Builds a scene as the engine loads one: fields are set before any Awake or OnEnable runs.
		public static void LoadScene(Action build)
		{
			loading = true;
			try { build(); } finally { loading = false; }
			foreach (GameObject go in new List<GameObject>(objects)) Awaken(go);
		}

		/// <summary>
		/// Each frame advances the clock by the fixed frameTime, while Unity's frame times vary. No
		/// LateUpdate is called after Update, unlike Unity.
		/// </summary>
		public static void Frame()
		{
			frameCount++;
			foreach (KeyValuePair<Action, float> answer in posted.ToArray())
				if (answer.Value <= Time.realtimeSinceStartup) { posted.Remove(answer); Guard(answer.Key); }
			Input.NextFrame();
			Time.Advance(frameTime);
			meshDraws.Clear();
			while (fixedTime + Time.fixedDeltaTime <= Time.time)
			{
				fixedTime += Time.fixedDeltaTime;
				inFixedStep = true;
				CallAll("FixedUpdate");
				Physics.Step();
				inFixedStep = false;
			}
			if (Input.GetMouseButtonDown(0)) Physics.MouseDown();
			CallAll("Update");
			ProcessDestroys();
			GUI.BeginFrame();
			// OnGUI runs once a frame here; Unity calls it several times a frame, once for each
			// GUI event, layout and repaint included.
			CallAll("OnGUI");
			ProcessDestroys();
			if (Application.quitRequested) Quit();
		}

		public static void Frames(int n) { for (int i = 0; i < n && !quitting; i++) Frame(); }

		public static void Press(float x, float y) { Input.Queue(0, new Vector2(x, y)); Frame(); }
		public static void Move(float x, float y) { Input.Queue(1, new Vector2(x, y)); Frame(); }
		public static void Release() { Input.Queue(2, Input.pointer); Frame(); }
		public static void Tap(float x, float y) { Press(x, y); Release(); }

		// A finger pressed at the first point, moved through the others, then lifted.
		public static void Drag(params Vector2[] points)
		{
			Press(points[0].x, points[0].y);
			MoveThrough(new ArraySegment<Vector2>(points, 1, points.Length - 1).ToArray());
			Release();
		}

		// The finger moved from where it is through the points, a few pixels a frame.
		public static void MoveThrough(params Vector2[] points)
		{
			foreach (Vector2 to in points)
			{
				Vector2 from = Input.pointer, step = to - from;
				int steps = Math.Max(1, (int)(step.magnitude / 8f));
				for (int s = 1; s <= steps; s++) Move(from.x + step.x * s / steps, from.y + step.y * s / steps);
			}
		}

		public static void Key(string name) { Input.QueueKey(name.ToLower()); Frame(); }

		public static void Tilt(Vector3 acceleration) { Input.acceleration = acceleration; }

		// The host stops, or the game called Application.Quit.
		public static void Quit()
		{
			if (quitting) return;
			quitting = true;
			CallAll("OnApplicationQuit");
		}

		// An answer of a plug-in, delivered at the start of a frame once the delay has passed.
		internal static void Post(Action answer, float delay = 0) { posted.Add(new KeyValuePair<Action, float>(answer, Time.realtimeSinceStartup + delay)); }

		internal static void Register(GameObject go)
		{
			go.inScene = true;
			objects.Add(go);
		}

		// Takes a prefab out of the scene: it stays an asset that Instantiate copies.
		public static void MakePrefab(GameObject go)
		{
			foreach (GameObject g in go.Tree()) { g.inScene = false; objects.Remove(g); }
		}

		static void Awaken(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in new List<Component>(go.components))
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.awoken || mb.destroyed) continue;
				mb.awoken = true;
				Call(mb, "Awake");
				if (mb.enabled && go.activeInHierarchy) Call(mb, "OnEnable");
			}
		}

		internal static void ComponentAdded(Component c)
		{
			if (!loading) Awaken(c.gameObject);
		}

		internal static void ActiveChanged(GameObject go, bool before)
		{
			bool after = go.activeInHierarchy;
			if (loading || before == after) return;
			List<MonoBehaviour> awake = new List<MonoBehaviour>();
			foreach (Component c in go.components) { MonoBehaviour mb = c as MonoBehaviour; if (mb != null && mb.awoken && mb.enabled) awake.Add(mb); }
			if (after) Awaken(go);
			foreach (MonoBehaviour mb in awake) Call(mb, after ? "OnEnable" : "OnDisable");
		}

		static void CallAll(string method)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.activeInHierarchy || go.destroyed) continue;
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || !mb.enabled || mb.destroyed || !mb.awoken || !go.activeInHierarchy) continue;
					if (!mb.started && method != "OnApplicationQuit") { mb.started = true; Call(mb, "Start"); }
					if (Find(mb.GetType(), method, null) == null) continue;
					if (method == "OnGUI") GUI.ResetState();
					Call(mb, method);
				}
			}
		}

		internal static bool Call(Component c, string method, object arg = null)
		{
			MethodInfo m = Find(c.GetType(), method, arg);
			if (m == null) return false;
			Guard(() => m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { arg }));
			return true;
		}

		static void Guard(Action a)
		{
			try { a(); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (Exception e) { Debug.LogException(e); }
		}

		static MethodInfo Find(Type type, string name, object arg)
		{
			string key = type.FullName + "." + name + "/" + (arg == null ? "" : arg.GetType().FullName);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name) continue;
					ParameterInfo[] p = m.GetParameters();
					if (p.Length == 1 && arg != null && p[0].ParameterType.IsInstanceOfType(arg)) { found = m; break; }
					if (p.Length == 0 && found == null) found = m;
				}
			methods[key] = found;
			return found;
		}

		// SendMessage: every script on the object with a method of that name; false when none has one.
		internal static bool Send(GameObject go, string method, object arg)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) received |= Call(c, method, arg);
			return received;
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		static void ProcessDestroys()
		{
			foreach (KeyValuePair<Object, float> d in destroys.ToArray())
			{
				if (d.Value > Time.time) continue;
				destroys.Remove(d);
				if (d.Key) DestroyNow(d.Key);
			}
		}

		static void DestroyNow(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go != null)
			{
				List<GameObject> tree = go.Tree();
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray()) DestroyComponent(c);
				foreach (GameObject g in tree) { g.destroyed = true; objects.Remove(g); }
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			}
			else if (obj is Component) DestroyComponent((Component)obj);
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.awoken)
			{
				if (mb.enabled && c.gameObject.activeInHierarchy) Call(mb, "OnDisable");
				Call(mb, "OnDestroy");
			}
			c.destroyed = true;
			if (!(c is Transform)) c.gameObject.components.Remove(c);
		}

		// Instantiate: the object and its children with their components; references inside the copy
		// point at the copy's own parts, as the engine's copy does.
		internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = CloneTree(original, null, map);
			root.name = original.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			root.transform.position = position;
			root.transform.rotation = rotation;
			List<GameObject> tree = root.Tree();
			foreach (GameObject g in tree) Register(g);
			foreach (GameObject g in tree) Awaken(g);
			return root;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name, false);
			go.tag = src.tag; go.layer = src.layer; go.activeSelf = src.activeSelf;
			map[src] = go; map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			go.transform.SetParentLocal(parent);
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.children) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour)) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f) || !t.IsSubclassOf(typeof(MonoBehaviour))) f.SetValue(dst, Remap(f.GetValue(src), map));
			}
			dst.Cloned();
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			Object mapped;
			if (!ReferenceEquals(o, null)) return map.TryGetValue(o, out mapped) ? mapped : o;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length && copy.Rank == 1; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}

		// A script's copy holds only what the engine serializes; its other fields start as a new instance's.
		static bool Serialized(FieldInfo f)
		{
			return (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized;
		}

		// Fields the engine fills when it loads a scene are never null: strings, arrays, lists, styles
		// and serializable classes.
		internal static void FillSerializedDefaults(Component c)
		{
			if (!(c is MonoBehaviour)) return;
			for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!Serialized(f) || f.GetValue(c) != null) continue;
					Type ft = f.FieldType;
					if (ft == typeof(string)) f.SetValue(c, "");
					else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
					else if (ft.IsClass && !typeof(Object).IsAssignableFrom(ft) && ft.IsDefined(typeof(SerializableAttribute), false) && ft.GetConstructor(Type.EmptyTypes) != null)
						f.SetValue(c, Activator.CreateInstance(ft));
				}
		}

		// The last frame as a player would see it: GUI items, visible objects, meshes drawn, lights, sounds.
		public static void PrintFrame(TextWriter w)
		{
			w.WriteLine("frame " + frameCount + " (" + Screen.width + "x" + Screen.height + ")");
			foreach (GUIItem item in guiItems) w.WriteLine("  gui " + item);
			Camera cam = Camera.main;
			foreach (GameObject go in objects)
			{
				Renderer r = go.GetComponent<Renderer>();
				if (!go.activeInHierarchy || r == null || !r.enabled || r is ParticleSystemRenderer) continue;
				Material m = r.sharedMaterial;
				Vector3 angles = go.transform.eulerAngles, scale = go.transform.lossyScale;
				w.WriteLine("  object " + go.name + " at " + ScreenPlace(cam, go.transform.position) +
					(angles != Vector3.zero ? " rotation " + angles : "") + (scale != Vector3.one ? " scale " + scale : "") +
					(m != null && m.mainTexture != null ? " texture " + m.mainTexture.name : ""));
			}
			foreach (MeshDraw d in meshDraws) w.WriteLine("  mesh " + d.mesh.name + " (" + d.mesh.vertices.Length + " vertices) at " + ScreenPlace(cam, d.position) + " material " + (d.material != null ? d.material.name : ""));
			foreach (GameObject go in objects)
				foreach (Component c in go.components)
				{
					Light l = c as Light;
					AudioSource a = c as AudioSource;
					if (l != null && l.enabled && go.activeInHierarchy) w.WriteLine("  light " + go.name + " at " + ScreenPlace(cam, go.transform.position) + " direction " + go.transform.forward + " intensity " + l.intensity.ToString("0.##"));
					if (a != null && a.isPlaying) w.WriteLine("  sound " + a.clip.name + " on " + go.name + " volume " + a.volume.ToString("0.##"));
				}
		}

		public static Vector2 ScreenPlace(Camera cam, Vector3 world)
		{
			if (cam == null) return Vector2.zero;
			Vector3 s = cam.WorldToScreenPoint(world);
			return new Vector2(s.x, Screen.height - s.y);
		}
	}

	public class GUIItem
	{
		public string kind, text, image;
		public Rect rect;
		public bool disabled;
		public override string ToString()
		{
			return kind + " " + rect + (text != "" ? " \"" + text + "\"" : "") + (image != "" ? " " + image : "") + (disabled ? " disabled" : "");
		}
	}

	public class MeshDraw
	{
		public Mesh mesh;
		public Vector3 position;
		public Material material;
	}
}
