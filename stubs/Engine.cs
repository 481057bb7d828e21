// Stand-in for the Unity 4 engine (UnityEngine), its runtime: the frame loop, Time, Input, GUI,
// Application, Resources, Physics.Linecast and Debug, with only the members the game's scripts call.
// Engine and the members marked "host" are the engine's own side, called by the example and the
// tests, never by the scripts.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public static class Engine {
		/// <summary>
		/// Host: every GameObject in the scene, children included.
		/// </summary>
		public static readonly List<GameObject> Objects = new List<GameObject>();
		internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		internal static bool loadLevel;
		static float fixedSteps;

		/// <summary>
		/// Host: each frame advances the time, starts new scripts, calls FixedUpdate once for each
		/// fixed step that the frame's time completes, then Update and OnGUI on active ones, then
		/// carries out destroys and a level load and clears the frame's input.
		/// </summary>
		public static void RunFrames(int frames) {
			for(int i = 0; i < frames; i++) {
				Time.time += Time.deltaTime;
				Time.frameCount++;
				CallAll("Start");
				for(fixedSteps += Time.deltaTime; fixedSteps >= Time.fixedDeltaTime; fixedSteps -= Time.fixedDeltaTime) {
					CallAll("FixedUpdate");
				}
				CallAll("Update");
				GUI.Labels.Clear();
				CallAll("OnGUI");
				foreach(KeyValuePair<Object, float> due in destroys.FindAll(d => d.Value <= Time.time)) {
					destroys.Remove(due);
					if(due.Key is GameObject gameObject) {
						gameObject.Remove();
					}
					due.Key.destroyed = true;
				}
				if(loadLevel) {
					Clear();
				}
				Input.keysUp.Clear();
				GUI.clicked = false;
			}
		}

		/// <summary>
		/// Host: empties the scene, as loading a level does, and clears the input.
		/// </summary>
		public static void Reset() {
			Clear();
			Input.keysUp.Clear();
			Input.buttons.Clear();
			Input.axes.Clear();
		}

		static void Clear() {
			foreach(GameObject gameObject in Objects.ToArray()) {
				gameObject.Remove();
			}
			destroys.Clear();
			loadLevel = false;
		}

		/// <summary>
		/// Start once on each new script of an active object, the other methods on started ones.
		/// </summary>
		static void CallAll(string methodName) {
			foreach(GameObject gameObject in Objects.ToArray()) {
				foreach(Component component in gameObject.components.ToArray()) {
					if(component is MonoBehaviour behaviour && behaviour.enabled && !behaviour.destroyed && gameObject.activeInHierarchy
						&& behaviour.started == (methodName != "Start")) {
						behaviour.started = true;
						behaviour.Call(methodName);
					}
				}
			}
		}
	}

	public static class Time {
		public static float time;
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount;

		/// <summary>
		/// Host: the real seconds one frame lasts.
		/// </summary>
		public static float frameSeconds = 0.02f;

		public static float deltaTime { get { return frameSeconds * timeScale; } }
	}

	public static class Debug {
		public static void Log(object message) { System.Console.WriteLine(message); }
	}

	public enum KeyCode { Return, Escape, Alpha1, Alpha2 }

	public static class Input {
		internal static HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		internal static HashSet<string> buttons = new HashSet<string>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();

		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
		public static bool GetButton(string buttonName) { return buttons.Contains(buttonName); }

		public static float GetAxis(string axisName) {
			axes.TryGetValue(axisName, out float value);
			return value;
		}

		/// <summary>
		/// Host: GetKeyUp is true for this key during the next frame.
		/// </summary>
		public static void ReleaseKey(KeyCode key) { keysUp.Add(key); }

		/// <summary>
		/// Host: GetButton is true while the button is held.
		/// </summary>
		public static void HoldButton(string buttonName, bool held) {
			if(held) {
				buttons.Add(buttonName);
			} else {
				buttons.Remove(buttonName);
			}
		}

		/// <summary>
		/// Host: the axis keeps this value until set again.
		/// </summary>
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
	}

	public static class GUI {
		/// <summary>
		/// Host: the labels of the boxes and buttons drawn in the last frame.
		/// </summary>
		public static readonly List<string> Labels = new List<string>();
		internal static bool clicked;
		static float clickX, clickY;

		/// <summary>
		/// Host: a click at this screen point during the next frame.
		/// </summary>
		public static void Click(float x, float y) {
			clicked = true;
			clickX = x;
			clickY = y;
		}

		public static void Box(Rect position, string text) { Labels.Add(text); }

		public static bool Button(Rect position, string text) {
			Labels.Add(text);
			return clicked && position.Contains(clickX, clickY);
		}
	}

	/// <summary>
	/// The levels themselves are editor data: loading one empties the scene at the end of the frame.
	/// </summary>
	public static class Application {
		public static int loadedLevel;

		/// <summary>
		/// Host: Quit was called.
		/// </summary>
		public static bool quitCalled;

		public static void LoadLevel(int index) {
			loadedLevel = index;
			Debug.Log("LoadLevel " + index);
			Engine.loadLevel = true;
		}

		public static void Quit() {
			Debug.Log("Quit");
			quitCalled = true;
		}
	}

	/// <summary>
	/// Reads Resources/NAME.prefab beside the build: a line "tag T" and a line per component type;
	/// lines starting with # are comments.
	/// </summary>
	public static class Resources {
		static Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();

		/// <summary>
		/// The file is read once; later loads return the same template.
		/// </summary>
		public static Object Load(string path) {
			if(loaded.TryGetValue(path, out GameObject template)) {
				return template;
			}
			template = loaded[path] = new GameObject(path, false);
			foreach(string line in File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "Resources", path + ".prefab"))) {
				if(line.StartsWith("tag ")) {
					template.tag = line.Substring(4);
				} else if(line != "" && !line.StartsWith("#")) {
					template.Add((Component)System.Activator.CreateInstance(FindType(line)));
				}
			}
			return template;
		}

		static System.Type FindType(string typeName) {
			foreach(System.Reflection.Assembly assembly in System.AppDomain.CurrentDomain.GetAssemblies()) {
				System.Type type = assembly.GetType(typeName) ?? assembly.GetType("UnityEngine." + typeName);
				if(type != null && type.IsSubclassOf(typeof(Component))) {
					return type;
				}
			}
			throw new System.TypeLoadException(typeName);
		}
	}

	public static class Physics {
		/// <summary>
		/// True where the segment crosses the box (position plus or minus half the localScale) of an
		/// active object with a Collider, leaving out a box that holds the start. Every object is on
		/// the Default layer, bit 1 of the mask.
		/// </summary>
		public static bool Linecast(Vector3 start, Vector3 end, int layerMask) {
			if((layerMask & 1) == 0) {
				return false;
			}
			foreach(GameObject gameObject in Engine.Objects) {
				if(!gameObject.activeInHierarchy || !gameObject.GetComponent<Collider>()) {
					continue;
				}
				Vector3 centre = gameObject.transform.position;
				Vector3 half = gameObject.transform.localScale / 2;
				float enter = 0, exit = 1;
				bool startInside = true;
				for(int axis = 0; axis < 3; axis++) {
					float from = start[axis], delta = end[axis] - from;
					float low = centre[axis] - half[axis], high = centre[axis] + half[axis];
					startInside &= from >= low && from <= high;
					if(delta == 0) {
						exit = from < low || from > high ? -1 : exit;
					} else {
						float t1 = (low - from) / delta, t2 = (high - from) / delta;
						enter = Mathf.Max(enter, Mathf.Min(t1, t2));
						exit = Mathf.Min(exit, Mathf.Max(t1, t2));
					}
				}
				if(!startInside && enter <= exit) {
					return true;
				}
			}
			return false;
		}
	}
}
