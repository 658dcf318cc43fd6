// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): plain, written for this game's scripts and the host that drives them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Object {
		internal bool destroyed;
		public virtual string name { get; set; } = "";

		static bool Alive(Object o) {
			return !ReferenceEquals(o, null) && !o.destroyed;
		}
		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b) {
			if (!Alive(a) || !Alive(b)) {
				return Alive(a) == Alive(b);
			}
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}
		public static implicit operator bool(Object o) {
			return Alive(o);
		}
		public override bool Equals(object o) {
			return o is Object u ? this == u : o == null && !Alive(this);
		}
		public override int GetHashCode() {
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}
		public override string ToString() {
			return name;
		}

		public static void Destroy(Object o) {
			Engine.Destroy(o);
		}
		public static void DontDestroyOnLoad(Object o) {
			GameObject go = o is Component c ? c.gameObject : o as GameObject;
			while (go.transform.parent != null) {
				go = go.transform.parent.gameObject;
			}
			go.keep = true;
		}
		public static T FindObjectOfType<T>() where T : Object {
			return FindObjectsOfType<T>().FirstOrDefault();
		}
		public static T[] FindObjectsOfType<T>() where T : Object {
			return Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool keep;
		internal bool pendingDestroy;
		bool active = true;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; }

		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			transform.go = this;
			components.Add(transform);
			Engine.Objects.Add(this);
		}

		public bool activeSelf {
			get { return active; }
		}
		public GameObject gameObject {
			get { return this; }
		}
		public bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public void SetActive(bool value) {
			if (active == value) {
				return;
			}
			bool was = activeInHierarchy;
			active = value;
			Engine.ActiveChanged(this, was);
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.go = this;
			components.Add(c);
			return c;
		}
		public T GetComponent<T>() {
			return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
		}
		public T[] GetComponents<T>() {
			return components.Where(c => !c.destroyed).OfType<T>().ToArray();
		}
		// The object itself and its active children, depth first.
		public T[] GetComponentsInChildren<T>() {
			List<T> found = new List<T>(GetComponents<T>());
			foreach (Transform child in transform) {
				if (child.gameObject.activeSelf) {
					found.AddRange(child.gameObject.GetComponentsInChildren<T>());
				}
			}
			return found.ToArray();
		}
		public static GameObject Find(string name) {
			return Engine.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
	}

	public class Component : Object {
		internal GameObject go;
		public GameObject gameObject {
			get { return go; }
		}
		public Transform transform {
			get { return go.transform; }
		}
		public string tag {
			get { return go.tag; }
			set { go.tag = value; }
		}
		public override string name {
			get { return go == null ? "" : go.name; }
			set { go.name = value; }
		}
		public T GetComponent<T>() {
			return go.GetComponent<T>();
		}
		public T[] GetComponents<T>() {
			return go.GetComponents<T>();
		}
		public T[] GetComponentsInChildren<T>() {
			return go.GetComponentsInChildren<T>();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class Coroutine {
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal AsyncOperation waitFor;
		internal int resumeFrame;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) {
			return Engine.StartCoroutine(this, routine);
		}
		public Coroutine StartCoroutine(string methodName) {
			return StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null));
		}
	}

	public enum Space { World, Self }

	public class Transform : Component, IEnumerable {
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localScale = new Vector3(1, 1, 1);

		// Setting the parent keeps the world position and rotation.
		public Transform parent {
			get { return parentT; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentT != null) {
					parentT.children.Remove(this);
				}
				parentT = value;
				if (value != null) {
					value.children.Add(this);
				}
				position = p;
				rotation = r;
			}
		}
		public Vector3 localPosition {
			get { return localPos; }
			set { localPos = value; }
		}
		public Quaternion localRotation {
			get { return localRot; }
			set { localRot = value; }
		}
		public Vector3 position {
			get { return parentT == null ? localPos : parentT.position + parentT.rotation * localPos; }
			set { localPos = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * (value - parentT.position); }
		}
		public Quaternion rotation {
			get { return parentT == null ? localRot : parentT.rotation * localRot; }
			set { localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}
		public Vector3 right {
			get { return rotation * Vector3.right; }
		}
		public int childCount {
			get { return children.Count; }
		}
		public void Rotate(Vector3 eulers, Space relativeTo) {
			Quaternion turn = Quaternion.Euler(eulers.x, eulers.y, eulers.z);
			rotation = relativeTo == Space.Self ? rotation * turn : turn * rotation;
		}
		public void LookAt(Vector3 target, Vector3 worldUp) {
			rotation = Quaternion.LookRotation(target - position, worldUp);
		}
		public IEnumerator GetEnumerator() {
			return children.ToArray().GetEnumerator();
		}
	}
}
