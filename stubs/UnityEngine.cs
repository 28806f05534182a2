// Stand-in for the Unity engine, which isn't rebuilt here: only what the scripts call, plus the
// frame loop and scene loading that Unity's player runs (see Engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;

		/// <summary>
		/// Only null converts to false here; Unity also gives false for a destroyed object.
		/// </summary>
		public static implicit operator bool(Object obj){
			return obj != null;
		}

		// Copies a GameObject with its components and children; copied fields keep what they held.
		public static Object Instantiate(Object original){
			// Only GameObjects can be copied here; Unity's Instantiate also copies a lone
			// component or asset.
			return Clone((GameObject)original, null);
		}

		static GameObject Clone(GameObject original, Transform parent){
			GameObject copy = new GameObject(original.name + "(Clone)");
			copy.tag = original.tag;
			copy.activeSelf = original.activeSelf;
			copy.transform.SetParent(parent);
			copy.transform.position = original.transform.position;
			copy.transform.rotation = original.transform.rotation;
			foreach (Component c in original.components) {
				if (c is Transform) continue;
				Component cc = (Component)c.MemberwiseClone();
				cc.gameObject = copy;
				MonoBehaviour mb = cc as MonoBehaviour;
				if (mb != null) mb.started = false;
				copy.components.Add(cc);
			}
			foreach (Transform child in original.transform.children) {
				Clone(child.gameObject, copy.transform);
			}
			return copy;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf = true;
		internal List<Component> components = new List<Component>();

		public GameObject(string name){
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value){
			// Only sets the flag; Unity also sends OnEnable or OnDisable to the object's
			// behaviours.
			activeSelf = value;
		}

		public T GetComponent<T>() where T : class {
			foreach (Component c in components) {
				if (c is T) return c as T;
			}
			return null;
		}

		/// <summary>
		/// No Awake or OnEnable is sent here; Unity sends them at once when the object is active.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() where T : class {
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public void StartCoroutine(IEnumerator routine){
			Engine.Resume(new Engine.Coroutine { routine = routine });
		}

		public static void print(object message){
			Console.WriteLine(message);
		}
	}

	public class Transform : Component {
		public Transform parent;
		internal List<Transform> children = new List<Transform>();
		Vector3 localPosition;
		Quaternion localRotation = new Quaternion(0, 0, 0, 1);

		// Keeps the world position and rotation, as Unity's SetParent does.
		public void SetParent(Transform newParent){
			Vector3 pos = position;
			Quaternion rot = rotation;
			if (parent != null) parent.children.Remove(this);
			parent = newParent;
			if (parent != null) parent.children.Add(this);
			position = pos;
			rotation = rot;
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index){
			return children[index];
		}

		public Vector3 position {
			// Parent scale is not applied; Unity's world position also scales by the parents'
			// scale.
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

		public void LookAt(Transform target){
			Vector3 d = target.position - position;
			float flat = (float)Math.Sqrt(d.x * d.x + d.z * d.z);
			if (flat < 1e-6f && Math.Abs(d.y) < 1e-6f) return;
			rotation = Quaternion.Euler((float)(-Math.Atan2(d.y, flat) * Mathf.Rad2Deg), (float)(Math.Atan2(d.x, d.z) * Mathf.Rad2Deg), 0);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z){
			this.x = x; this.y = y; this.z = z;
		}

		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		public static float Distance(Vector3 a, Vector3 b){
			Vector3 d = a - b;
			return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b){ return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b){ return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float f){ return new Vector3(a.x * f, a.y * f, a.z * f); }

		public override string ToString(){
			return string.Format("({0:0.0}, {1:0.0}, {2:0.0})", x, y, z);
		}
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w){
			this.x = x; this.y = y; this.z = z; this.w = w;
		}

		// Unity's order: around z, then x, then y, in degrees.
		public static Quaternion Euler(float x, float y, float z){
			return Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);
		}

		static Quaternion Axis(float ax, float ay, float az, float degrees){
			double h = degrees * Mathf.Deg2Rad / 2;
			float s = (float)Math.Sin(h);
			return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(h));
		}

		public static Quaternion Inverse(Quaternion q){
			return new Quaternion(-q.x, -q.y, -q.z, q.w);
		}

		public Vector3 eulerAngles {
			get {
				double sx = Math.Max(-1, Math.Min(1, 2 * (w * x - y * z)));
				double ex = Math.Asin(sx);
				double ey = Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
				double ez = Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
				return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
			}
		}

		static float Degrees(double radians){
			double d = radians * Mathf.Rad2Deg % 360;
			return (float)(d < 0 ? d + 360 : d);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b){
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v){
			Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
			return new Vector3(r.x, r.y, r.z);
		}
	}

	public static class Mathf {
		public const float Deg2Rad = (float)(Math.PI / 180);
		public const float Rad2Deg = (float)(180 / Math.PI);

		public static float Lerp(float a, float b, float t){
			return a + (b - a) * Math.Max(0, Math.Min(1, t));
		}

		public static float LerpAngle(float a, float b, float t){
			float delta = ((b - a) % 360 + 360) % 360;
			if (delta > 180) delta -= 360;
			return a + delta * Math.Max(0, Math.Min(1, t));
		}
	}

	public static class Time {
		public static float deltaTime;
		public static float time;
	}

	public enum KeyCode { Escape }

	public static class Input {
		internal static List<KeyCode> keysUp = new List<KeyCode>();

		public static bool GetKeyUp(KeyCode key){
			return keysUp.Contains(key);
		}
	}

	public enum RuntimePlatform { Android, LinuxPlayer }

	public static class Application {
		public static int targetFrameRate;
		public static RuntimePlatform platform;
		public static string bundleIdentifier;
		public static int loadedLevel;
		public static bool isQuitting;
		internal static int levelToLoad = -1;

		public static void Quit(){
			Console.WriteLine("Application.Quit: the game quits");
			isQuitting = true;
		}

		public static void LoadLevel(int index){
			Console.WriteLine("Application.LoadLevel: build index " + index);
			levelToLoad = index;
		}

		/// <summary>
		/// Only prints the URL; Unity opens it.
		/// </summary>
		public static void OpenURL(string url){
			Console.WriteLine("Application.OpenURL: " + url);
		}
	}

	public static class Random {
		static System.Random random = new System.Random();

		public static int Range(int min, int max){
			return random.Next(min, max);
		}
	}

	// Saved as key=value lines in the file at path, which the host sets.
	public static class PlayerPrefs {
		public static string path = "PlayerPrefs.txt";

		static Dictionary<string, string> Read(){
			Dictionary<string, string> prefs = new Dictionary<string, string>();
			if (File.Exists(path)) {
				foreach (string line in File.ReadAllLines(path)) {
					int eq = line.IndexOf('=');
					if (eq > 0) prefs[line.Substring(0, eq)] = line.Substring(eq + 1);
				}
			}
			return prefs;
		}

		public static string GetString(string key, string defaultValue){
			string value;
			return Read().TryGetValue(key, out value) ? value : defaultValue;
		}

		/// <summary>
		/// Rewrites the whole file on every Set; Unity keeps changes in memory until Save or quit.
		/// </summary>
		public static void SetString(string key, string value){
			Dictionary<string, string> prefs = Read();
			prefs[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> p in prefs) lines.Add(p.Key + "=" + p.Value);
			File.WriteAllLines(path, lines);
		}

		public static int GetInt(string key, int defaultValue){
			int value;
			// A value saved by SetString reads back through GetInt when it parses as an integer;
			// Unity keeps ints and strings apart and returns the default.
			return int.TryParse(GetString(key, null), out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value){
			SetString(key, "" + value);
		}
	}

	public class Rigidbody : Component {
		public bool isKinematic;
	}

	public class Renderer : Component {
		public bool enabled = true;
	}

	public class Animation : Behaviour {
		public string playing;

		/// <summary>
		/// Only records the name and always returns true; Unity returns false when the clip does
		/// not exist.
		/// </summary>
		public bool Play(string animation){
			playing = animation;
			return true;
		}
	}

	// A sphere around its object's position.
	public class Collider : Component {
		public float radius = 0.5f;
	}

	public class Canvas : Behaviour {
	}

	public class WaitForSeconds {
		public float seconds;

		public WaitForSeconds(float seconds){
			this.seconds = seconds;
		}
	}

	public class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName){
		}
	}

	// What Unity's player does: builds the scene of a build index and runs its frames.
	public static class Engine {
		public static Dictionary<int, Action> sceneBuilders = new Dictionary<int, Action>();
		internal static List<GameObject> objects = new List<GameObject>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static HashSet<Tuple<Collider, Collider>> overlaps = new HashSet<Tuple<Collider, Collider>>();
		static int frameCount;

		internal class Coroutine {
			public IEnumerator routine;
			public float resumeTime;
			public int resumeFrame;
		}

		public static void LoadScene(int index){
			objects.Clear();
			coroutines.Clear();
			overlaps.Clear();
			Application.loadedLevel = index;
			sceneBuilders[index]();
		}

		// Runs to the next yield and notes when the routine goes on.
		internal static void Resume(Coroutine c){
			coroutines.Remove(c);
			if (!c.routine.MoveNext()) return;
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.resumeTime = Time.time + (wait == null ? 0 : wait.seconds);
			c.resumeFrame = frameCount + 1;
			coroutines.Add(c);
		}

		public static List<T> FindAll<T>() where T : Component {
			List<T> found = new List<T>();
			foreach (GameObject go in objects) {
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components) {
					Behaviour b = c as Behaviour;
					if (c is T && (b == null || b.enabled)) found.Add((T)c);
				}
			}
			return found;
		}

		static void Send(MonoBehaviour mb, string message, params object[] args){
			MethodInfo m = mb.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null && m.GetParameters().Length == args.Length) m.Invoke(mb, args);
		}

		// One frame: Start, Update, coroutines, LateUpdate, triggers, then a pending scene load.
		public static void Frame(float deltaTime){
			frameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach (MonoBehaviour mb in FindAll<MonoBehaviour>()) {
				if (!mb.started) {
					mb.started = true;
					Send(mb, "Start");
				}
			}
			foreach (MonoBehaviour mb in FindAll<MonoBehaviour>()) {
				if (mb.started) Send(mb, "Update");
			}
			foreach (Coroutine c in coroutines.ToArray()) {
				if (frameCount >= c.resumeFrame && Time.time >= c.resumeTime - 1e-4f) Resume(c);
			}
			foreach (MonoBehaviour mb in FindAll<MonoBehaviour>()) {
				if (mb.started) Send(mb, "LateUpdate");
			}
			CheckTriggers();
			Input.keysUp.Clear();
			if (Application.levelToLoad >= 0) {
				int index = Application.levelToLoad;
				Application.levelToLoad = -1;
				LoadScene(index);
			}
		}

		static void CheckTriggers(){
			List<Collider> colliders = FindAll<Collider>();
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					// Overlap is sphere distance alone, with no rigidbody or trigger flag needed,
					// unlike Unity. Only OnTriggerEnter is sent, never Stay or Exit, and it comes
					// after LateUpdate rather than in the physics step before Update.
					if (Vector3.Distance(a.transform.position, b.transform.position) > a.radius + b.radius) continue;
					Tuple<Collider, Collider> pair = Tuple.Create(a, b);
					now.Add(pair);
					if (overlaps.Contains(pair) || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
					foreach (Component c in a.gameObject.components.ToArray()) {
						if (c is MonoBehaviour) Send((MonoBehaviour)c, "OnTriggerEnter", b);
					}
					foreach (Component c in b.gameObject.components.ToArray()) {
						if (c is MonoBehaviour) Send((MonoBehaviour)c, "OnTriggerEnter", a);
					}
				}
			}
			overlaps = now;
		}
	}
}

namespace UnityEngine.UI {

	public class Text : Behaviour {
		public string text;
	}

	public class Slider : Behaviour {
	}
}

namespace UnityEngine.EventSystems {

	public class PointerEventData {
	}

	public interface IPointerClickHandler {
		void OnPointerClick(PointerEventData eventData);
	}
}
