// Stand-in for the Unity 4 engine (UnityEngine), its scene objects: Object, GameObject, the
// components the scripts use and the physics messages' data. No physics simulation and no
// rendering: bodies keep a velocity that the host reads, and the host moves objects and sends the
// collision and trigger messages with GameObject.SendMessage.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		/// <summary>
		/// False for null and for an object that has been destroyed.
		/// </summary>
		public static implicit operator bool(Object o) { return (object)o != null && !o.destroyed; }

		public static Object Instantiate(Object original) {
			Transform t = ((GameObject)original).transform;
			return Instantiate(original, t.position, t.rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = ((GameObject)original).Clone();
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		/// <summary>
		/// Takes effect at the end of the frame in which t seconds have passed.
		/// </summary>
		public static void Destroy(Object obj, float t = 0f) {
			if(obj) {
				Engine.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
			}
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		internal List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name) : this(name, true) { }

		/// <summary>
		/// A template (a loaded resource) is not in the scene; Instantiate puts copies in.
		/// </summary>
		internal GameObject(string name, bool inScene) {
			this.name = name;
			Add(new Transform());
			if(inScene) {
				Engine.Objects.Add(this);
			}
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public bool activeSelf { get { return active; } }
		internal bool activeInHierarchy { get { return active && (!transform.parent || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value) { active = value; }

		public T AddComponent<T>() where T : Component, new() { return (T)Add(new T()); }

		internal Component Add(Component component) {
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component {
			foreach(Component c in components) {
				if(c is T found) {
					return found;
				}
			}
			return null;
		}

		/// <summary>
		/// Calls the named method, private too, on each of this object's MonoBehaviours that has it.
		/// </summary>
		public void SendMessage(string methodName, object value) {
			foreach(Component c in components.ToArray()) {
				if(c is MonoBehaviour behaviour) {
					behaviour.Call(methodName, value);
				}
			}
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			return Engine.Objects.Find(o => o.tag == tag && o.activeInHierarchy);
		}

		internal GameObject Clone() {
			GameObject copy = new GameObject(name, true);
			copy.components.Clear();
			copy.tag = tag;
			copy.active = active;
			foreach(Component c in components) {
				copy.Add(c.Clone());
			}
			foreach(Transform child in transform.children) {
				Transform childCopy = child.gameObject.Clone().transform;
				childCopy.parentTransform = copy.transform;
				copy.transform.children.Add(childCopy);
			}
			return copy;
		}

		internal void Remove() {
			destroyed = true;
			components.ForEach(c => c.destroyed = true);
			Engine.Objects.Remove(this);
			foreach(Transform child in transform.children.ToArray()) {
				child.gameObject.Remove();
			}
			if(transform.parent) {
				transform.parent.children.Remove(transform);
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Light light { get { return GetComponent<Light>(); } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		/// <summary>
		/// This object first, then its children, depth first.
		/// </summary>
		public T GetComponentInChildren<T>() where T : Component {
			T found = GetComponent<T>();
			for(int i = 0; found == null && i < transform.children.Count; i++) {
				found = transform.children[i].GetComponentInChildren<T>();
			}
			return found;
		}

		internal virtual Component Clone() { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		internal override Component Clone() {
			MonoBehaviour copy = (MonoBehaviour)base.Clone();
			copy.started = false;
			return copy;
		}

		internal void Call(string methodName, params object[] args) {
			string key = GetType().FullName + "." + methodName;
			if(!methods.TryGetValue(key, out MethodInfo method)) {
				method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				methods[key] = method;
			}
			if(method != null) {
				method.Invoke(this, method.GetParameters().Length == 0 ? null : args);
			}
		}
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		/// <summary>
		/// Setting it keeps the world position and rotation.
		/// </summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				if(parentTransform) {
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if(value) {
					value.children.Add(this);
				}
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public Vector3 position {
			get { return parent ? parent.position + parent.rotation * localPosition : localPosition; }
			set { localPosition = parent ? Quaternion.Inverse(parent.rotation) * (value - parent.position) : value; }
		}

		public Quaternion rotation {
			get { return parent ? parent.rotation * localRotation : localRotation; }
			set { localRotation = parent ? Quaternion.Inverse(parent.rotation) * value : value; }
		}

		/// <summary>
		/// About an axis in this object's own space.
		/// </summary>
		public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }

		public Transform GetChild(int index) { return children[index]; }

		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }

		internal override Component Clone() {
			Transform copy = (Transform)base.Clone();
			copy.parentTransform = null;
			copy.children = new List<Transform>();
			return copy;
		}
	}

	/// <summary>
	/// Mass 1: a force changes velocity by force times Time.fixedDeltaTime.
	/// </summary>
	public class Rigidbody : Component {
		public Vector3 velocity;
		public float drag;
		public bool useGravity = true;

		public void AddForce(Vector3 force) { velocity += force * Time.fixedDeltaTime; }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
	}

	public class Collider : Component { }

	public class Material {
		public Color color = Color.white;

		/// <summary>
		/// No shader here: only the main colour is kept.
		/// </summary>
		public void SetColor(string propertyName, Color value) {
			if(propertyName == "_Color") {
				color = value;
			}
		}
	}

	public class Renderer : Component {
		public Material material = new Material();

		internal override Component Clone() {
			Renderer copy = (Renderer)base.Clone();
			copy.material = new Material { color = material.color };
			return copy;
		}
	}

	public class AudioSource : Behaviour {
		public float volume = 1f;
		public float pitch = 1f;
		public bool isPlaying;

		public void Play() { isPlaying = true; }
	}

	public class ParticleSystem : Component {
		public float startSpeed = 5f;
	}

	public class Light : Behaviour { }

	public class GUIText : Behaviour {
		public string text = "";
	}

	public struct ContactPoint {
		public Vector3 normal;
	}

	/// <summary>
	/// Filled by the host. A contact normal points toward the object that receives the message.
	/// </summary>
	public class Collision {
		public GameObject gameObject;
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts = new ContactPoint[0];
	}
}
