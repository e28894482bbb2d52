// Stand-in for the UnityEngine game engine: scene objects, components and behaviours, with only
// the members that the game's scripts call. Engine.cs runs the frames.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

public class Object {
	public string name;

	/// <summary>
	/// Clones the object of a GameObject or component with copies of its components, adds the
	/// clone to the scene and returns the clone or its matching component.
	/// </summary>
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
		GameObject source = original as GameObject ?? ((Component) original).gameObject;
		GameObject clone = new GameObject(source.name + "(Clone)");
		clone.tag = source.tag;
		clone.transform.localPosition = position;
		clone.transform.localRotation = rotation;
		foreach (Component component in source.components) {
			Component copy = (Component) component.MemberwiseClone();
			copy.gameObject = clone;
			if (copy is MonoBehaviour behaviour) {
				behaviour.started = false;
			}
			clone.components.Add(copy);
		}
		Engine.Send(clone, "OnEnable");
		return original is GameObject ? clone : clone.components.First(c => c.GetType() == original.GetType());
	}

	public static void Destroy(Object obj) {
		GameObject gameObject = obj as GameObject;
		if (gameObject == null || !Engine.objects.Contains(gameObject)) {
			return;
		}
		foreach (Transform child in gameObject.transform.children.ToList()) {
			Destroy(child.gameObject);
		}
		if (gameObject.activeInHierarchy) {
			Engine.Send(gameObject, "OnDisable");
			Engine.Send(gameObject, "OnDestroy", null, true);
		}
		Engine.objects.Remove(gameObject);
		Engine.StopCoroutines(gameObject);
	}
}

public class GameObject : Object {
	public string tag = "Untagged";
	public Transform transform;
	public List<Component> components = new List<Component>();
	bool active = true;

	/// <summary>
	/// A new object joins the scene at once, as in the engine.
	/// </summary>
	public GameObject(string name) {
		this.name = name;
		transform = new Transform { gameObject = this };
		Engine.objects.Add(this);
	}

	public bool activeInHierarchy {
		get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
	}

	public void SetActive(bool value) {
		if (value == active) {
			return;
		}
		if (!value) {
			Engine.Send(this, "OnDisable");
			Engine.StopCoroutines(this);
		}
		active = value;
		if (value) {
			Engine.Send(this, "OnEnable");
		}
	}

	public T GetComponent<T>() {
		return components.OfType<T>().FirstOrDefault();
	}

	public T AddComponent<T>() where T : Component, new() {
		T component = new T { gameObject = this };
		components.Add(component);
		return component;
	}

	/// <summary>
	/// Gives each behaviour the message with its argument, as the engine's physics does.
	/// </summary>
	public void SendMessage(string methodName, object value) {
		Engine.Send(this, methodName, value, true);
	}

	/// <summary>
	/// "A/B" walks the hierarchy by names. Inactive objects are skipped.
	/// </summary>
	public static GameObject Find(string name) {
		string[] path = name.Split('/');
		foreach (GameObject root in Engine.objects.Where(o => o.name == path[0]).ToList()) {
			Transform found = root.transform;
			for (int i = 1; found != null && i < path.Length; i++) {
				found = found.children.FirstOrDefault(c => c.gameObject.name == path[i]);
			}
			if (found != null && found.gameObject.activeInHierarchy) {
				return found.gameObject;
			}
		}
		return null;
	}

	public static GameObject[] FindGameObjectsWithTag(string tag) {
		return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
	}
}

public class Component : Object {
	public GameObject gameObject;

	public Transform transform { get { return gameObject.transform; } }
	public string tag { get { return gameObject.tag; } }
	public AudioSource audio { get { return gameObject.GetComponent<AudioSource>(); } }
	public Animation animation { get { return gameObject.GetComponent<Animation>(); } }

	public T GetComponent<T>() {
		return gameObject.GetComponent<T>();
	}
}

public class MonoBehaviour : Component {
	internal bool started;
	bool isEnabled = true;

	/// <summary>
	/// A change calls OnEnable or OnDisable while the object is active in the scene.
	/// </summary>
	public bool enabled {
		get { return isEnabled; }
		set {
			if (value == isEnabled) {
				return;
			}
			isEnabled = value;
			if (!Engine.loading && Engine.objects.Contains(gameObject) && gameObject.activeInHierarchy) {
				Engine.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public void StartCoroutine(string methodName) {
		Engine.StartCoroutine(this, (IEnumerator) Engine.Call(this, methodName));
	}
}

/// <summary>
/// Position and rotation are local to the parent, so a child turns with its parent.
/// </summary>
public class Transform : Component {
	public Transform parent;
	public List<Transform> children = new List<Transform>();
	public Vector3 localPosition;
	public Quaternion localRotation = Quaternion.identity;

	public Vector3 position {
		get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
	}

	public Quaternion rotation {
		get { return parent == null ? localRotation : parent.rotation * localRotation; }
		set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
	}

	public Vector3 forward {
		get { return rotation * new Vector3(0, 0, 1); }
	}

	public void SetParent(Transform parent) {
		this.parent = parent;
		parent.children.Add(this);
	}

	public void LookAt(Vector3 worldPosition) {
		rotation = Quaternion.LookRotation(worldPosition - position);
	}
}

public class Rigidbody : Component {
	public Vector3 velocity;
}

public class Collider : Component {
}

public class Collision {
	public GameObject gameObject;
}

public class TextMesh : Component {
	public string text;
}

public class AudioSource : Component {
	public void PlayOneShot(AudioClip clip) {
		Debug.Log("sound: " + clip.name);
	}

	public static void PlayClipAtPoint(AudioClip clip, Vector3 position) {
		Debug.Log("sound: " + clip.name);
	}
}

public class Animation : Component {
	public void Play(string animation) {
		Debug.Log("animation: " + animation);
	}
}

/// <summary>
/// Looks straight down from above the camera: each 10 screen pixels are one unit on the ground.
/// </summary>
public class Camera : Component {
	public static Camera main {
		get { return GameObject.Find("Main Camera")?.GetComponent<Camera>(); }
	}

	public Ray ScreenPointToRay(Vector2 position) {
		Vector3 origin = transform.position + new Vector3((position.x - Screen.width / 2) / 10f, 0, (position.y - Screen.height / 2) / 10f);
		return new Ray { origin = origin, direction = new Vector3(0, -1, 0) };
	}
}

public struct Ray {
	public Vector3 origin;
	public Vector3 direction;
}

public struct RaycastHit {
	public Vector3 point;
}

/// <summary>
/// The ground plane at y = 0 is the only collider, and every ray hits it.
/// </summary>
public static class Physics {
	public static bool Raycast(Ray ray, out RaycastHit hit) {
		hit = new RaycastHit { point = new Vector3(ray.origin.x, 0, ray.origin.z) };
		return true;
	}
}

// Blank placeholders for the art and sound, named after the field they fill.
public class Texture2D : Object {
}

public class AudioClip : Object {
}

public class TextAsset : Object {
	public string text;
}
}
