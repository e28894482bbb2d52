// Stand-in for the UnityEngine game engine: the frame loop, messages by name, coroutines, scene
// loads, time, input, prefs, resources and the maths types that the game's scripts use. The host
// program builds each scene through Engine.build and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public static class Engine {
	public static List<GameObject> objects = new List<GameObject>();
	public static string[] levels;
	public static Action<string> build;
	internal static bool loading;
	internal static int frameCount;
	internal static double ticks;
	internal static string next;
	internal static int nextFrame;
	static List<Routine> coroutines = new List<Routine>();

	class Routine {
		public MonoBehaviour owner;
		public IEnumerator steps;
		public int frame;
		public float until;
	}

	/// <summary>
	/// One frame of 0.1 s: Start, the physics messages, Update, coroutines, one OnGUI pass, then a
	/// scene load that is due.
	/// </summary>
	public static void Frame(Action physics = null) {
		frameCount++;
		ticks += Time.timeScale;
		foreach (MonoBehaviour behaviour in Live()) {
			if (!behaviour.started && IsLive(behaviour)) {
				behaviour.started = true;
				Call(behaviour, "Start");
			}
		}
		physics?.Invoke();
		foreach (MonoBehaviour behaviour in Live()) {
			if (behaviour.started && IsLive(behaviour)) {
				Call(behaviour, "Update");
			}
		}
		foreach (Routine routine in coroutines.ToList()) {
			if (coroutines.Contains(routine) && routine.frame < frameCount && Time.time >= routine.until - 0.01f) {
				Step(routine);
			}
		}
		GUI.Begin();
		foreach (MonoBehaviour behaviour in Live()) {
			if (behaviour.started && IsLive(behaviour)) {
				GUI.Reset();
				Call(behaviour, "OnGUI");
			}
		}
		Input.touches.Clear();
		Input.escape = false;
		GUI.click = null;
		if (next != null && frameCount > nextFrame) {
			Load(next);
		}
	}

	/// <summary>
	/// Destroys every scene object, has the host build the named scene, then enables what it built.
	/// </summary>
	public static void Load(string name) {
		next = null;
		foreach (GameObject gameObject in objects.ToList()) {
			Object.Destroy(gameObject);
		}
		Application.loadedLevelName = name;
		loading = true;
		build(name);
		loading = false;
		foreach (GameObject gameObject in objects.ToList()) {
			if (gameObject.activeInHierarchy) {
				Send(gameObject, "OnEnable");
			}
		}
	}

	static List<MonoBehaviour> Live() {
		return objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(IsLive).ToList();
	}

	static bool IsLive(MonoBehaviour behaviour) {
		return behaviour.enabled && objects.Contains(behaviour.gameObject) && behaviour.gameObject.activeInHierarchy;
	}

	internal static void Send(GameObject gameObject, string method, object value = null, bool all = false) {
		foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList()) {
			if (all || behaviour.enabled) {
				Call(behaviour, method, value == null ? null : new[] { value });
			}
		}
	}

	/// <summary>
	/// Calls the script's own method of that name, if it has one. An exception is printed and the
	/// frame goes on.
	/// </summary>
	internal static object Call(MonoBehaviour behaviour, string method, params object[] args) {
		MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		try {
			return info?.Invoke(behaviour, args);
		} catch (TargetInvocationException e) {
			Debug.LogError(behaviour.GetType().Name + "." + method + ": " + e.InnerException);
			return null;
		}
	}

	internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps) {
		Routine routine = new Routine { owner = owner, steps = steps, frame = frameCount };
		coroutines.Add(routine);
		Step(routine);
	}

	internal static void StopCoroutines(GameObject gameObject) {
		coroutines.RemoveAll(r => r.owner.gameObject == gameObject);
	}

	static void Step(Routine routine) {
		try {
			if (routine.steps.MoveNext()) {
				routine.until = routine.steps.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
				return;
			}
		} catch (Exception e) {
			Debug.LogError(routine.owner.GetType().Name + " coroutine: " + e);
		}
		coroutines.Remove(routine);
	}
}

public static class Time {
	public static float timeScale = 1;

	public static float time {
		get { return (float) (Engine.ticks / 10); }
	}
}

public class WaitForSeconds {
	public float seconds;

	public WaitForSeconds(float seconds) {
		this.seconds = seconds;
	}
}

public static class Application {
	public static string loadedLevelName;

	public static int loadedLevel {
		get { return Array.IndexOf(Engine.levels, loadedLevelName); }
	}

	/// <summary>
	/// Takes effect at the end of the next frame, so that frame draws the loading overlay.
	/// </summary>
	public static void LoadLevel(string name) {
		Engine.next = name;
		Engine.nextFrame = Engine.frameCount;
	}

	public static void LoadLevel(int index) {
		LoadLevel(Engine.levels[index]);
	}
}

public static class Resources {
	/// <summary>
	/// The text of the file in Resources/ beside the program whose name, less its last extension,
	/// is path.
	/// </summary>
	public static Object Load(string path) {
		string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
		string file = Directory.Exists(folder) ? Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == path) : null;
		return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) };
	}
}

public static class PlayerPrefs {
	static Dictionary<string, int> ints = new Dictionary<string, int>();

	public static int GetInt(string key, int defaultValue = 0) {
		return ints.TryGetValue(key, out int value) ? value : defaultValue;
	}

	public static void SetInt(string key, int value) {
		ints[key] = value;
	}

	public static void DeleteAll() {
		ints.Clear();
	}
}

public enum KeyCode { Escape }

public enum TouchPhase { Began }

public struct Touch {
	public Vector2 position;
	public TouchPhase phase;
}

/// <summary>
/// Holds, for one frame, the touches (pixels from the bottom left) and the Escape key that the
/// host sets.
/// </summary>
public static class Input {
	public static List<Touch> touches = new List<Touch>();
	public static bool escape;

	public static int touchCount {
		get { return touches.Count; }
	}

	public static Touch GetTouch(int index) {
		return touches[index];
	}

	public static bool GetKeyDown(KeyCode key) {
		return escape;
	}
}

public static class Screen {
	public static int width = 1306;
	public static int height = 816;
}

public static class Random {
	static System.Random random = new System.Random();

	public static int Range(int min, int max) {
		return random.Next(min, max);
	}
}

public static class Debug {
	public static void Log(object message) {
		Console.WriteLine(message);
	}

	public static void LogError(object message) {
		Console.WriteLine("error: " + message);
	}
}

public struct Vector2 {
	public float x, y;

	public Vector2(float x, float y) {
		this.x = x;
		this.y = y;
	}
}

public struct Vector3 {
	public float x, y, z;

	public Vector3(float x, float y, float z) {
		this.x = x;
		this.y = y;
		this.z = z;
	}

	public static Vector3 operator +(Vector3 a, Vector3 b) {
		return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	}

	public static Vector3 operator -(Vector3 a, Vector3 b) {
		return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	}

	public static Vector3 operator *(Vector3 a, float d) {
		return new Vector3(a.x * d, a.y * d, a.z * d);
	}
}

public struct Quaternion {
	public float x, y, z, w;
	public static Quaternion identity = new Quaternion(0, 0, 0, 1);

	public Quaternion(float x, float y, float z, float w) {
		this.x = x;
		this.y = y;
		this.z = z;
		this.w = w;
	}

	public static Quaternion operator *(Quaternion a, Quaternion b) {
		return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
	}

	public static Vector3 operator *(Quaternion q, Vector3 v) {
		Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
		return new Vector3(r.x, r.y, r.z);
	}

	public static Quaternion Inverse(Quaternion q) {
		return new Quaternion(-q.x, -q.y, -q.z, q.w);
	}

	/// <summary>
	/// Turns +z to the direction: a turn about the vertical axis, then a tilt.
	/// </summary>
	public static Quaternion LookRotation(Vector3 forward) {
		float yaw = MathF.Atan2(forward.x, forward.z) / 2;
		float pitch = -MathF.Atan2(forward.y, MathF.Sqrt(forward.x * forward.x + forward.z * forward.z)) / 2;
		return new Quaternion(0, MathF.Sin(yaw), 0, MathF.Cos(yaw)) * new Quaternion(MathF.Sin(pitch), 0, 0, MathF.Cos(pitch));
	}
}

/// <summary>
/// Only the translation and scale that the GUI uses.
/// </summary>
public struct Matrix4x4 {
	public Vector3 translation, scale;

	public static Matrix4x4 TRS(Vector3 position, Quaternion rotation, Vector3 scale) {
		return new Matrix4x4 { translation = position, scale = scale };
	}
}
}
