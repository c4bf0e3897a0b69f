// A plain stand-in for the Unity engine: objects, their components and the hierarchy. Positions follow
// the parent's by translation only; rotations are kept per object.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		// True for a live object, as `if (obj)` reads it.
		public static implicit operator bool(Object obj) { return obj != null && !obj.destroyed; }

		/// <summary>
		/// Only the name and tag are copied, so the clone has no other components or children,
		/// unlike Unity, which clones the whole object.
		/// </summary>
		public static Transform Instantiate(Transform original, Vector3 position, Quaternion rotation) {
			GameObject clone = new GameObject(original.gameObject.name + "(Clone)");
			clone.tag = original.gameObject.tag;
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone.transform;
		}

		// Destroys the object and its children at once, calling OnDestroy on their scripts.
		public static void Destroy(GameObject obj) {
			// Unity delays destruction to the end of the frame, and this stub does not; children
			// are destroyed first.
			foreach (Transform child in obj.transform.children.ToArray())
				Destroy(child.gameObject);
			foreach (Component component in obj.components) {
				if (component is MonoBehaviour)
					Engine.Call(component, "OnDestroy", null);
				component.destroyed = true;
			}
			obj.transform.parent = null;
			obj.destroyed = true;
			Engine.objects.Remove(obj);
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public readonly Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) { activeSelf = value; }

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		// This object's and its active children's, as Unity's default.
		public T[] GetComponentsInChildren<T>() {
			List<T> found = new List<T>(components.OfType<T>());
			foreach (Transform child in transform)
				if (child.gameObject.activeSelf)
					found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			return found.ToArray();
		}

		// Reaches private methods too; a method that takes no value is called without it.
		public void SendMessage(string methodName, object value) {
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToArray())
				Engine.Call(script, methodName, value);
		}
		internal void Broadcast(string methodName) {
			SendMessage(methodName, null);
			foreach (Transform child in transform)
				if (child.gameObject.activeSelf)
					child.gameObject.Broadcast(methodName);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { gameObject.Broadcast(methodName); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public void StartCoroutine(string methodName, object value) {
			Engine.Run(this, (IEnumerator)Engine.Call(this, methodName, value));
		}
	}

	public class Transform : Component, IEnumerable {
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;

		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
			}
		}
		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

		public void Rotate(Vector3 axis, float angle, Space relativeTo) { rotation = rotation * Quaternion.AngleAxis(angle, axis); }
		public IEnumerator GetEnumerator() { return children.GetEnumerator(); }
	}
}
