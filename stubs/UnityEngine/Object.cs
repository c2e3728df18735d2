// Stands in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour and Transform,
// with the engine rules the game's scripts rest on (destroyed objects equal null, Instantiate copies a hierarchy,
// messages and coroutines are found by name). Only what the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object {
		string _name = "";
		internal bool destroyed;
		public virtual string name { get { return _name; } set { _name = value; } }

		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		/// <summary>
		/// ToString gives just the name in this stub, while Unity appends the type in parentheses,
		/// as in "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name; }

		public static void Destroy(Object obj) { if ((object)obj != null) Engine.destroyQueue.Add(obj); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			// Only a GameObject original works here, because a component original throws at this
			// cast; Unity instead clones that component's whole GameObject and returns the copied
			// component.
			GameObject clone = Engine.Clone((GameObject)original);
			clone.name = original.name + "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}

		public static Object FindObjectOfType(Type type) {
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static Object[] FindObjectsOfType(Type type) {
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.scene.ToArray()) {
				if (go.destroyed) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return (Object[])result;
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool isPrefab;
		Transform _transform;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name) {
			this.name = name;
			_transform = new Transform();
			_transform.owner = this;
			components.Add(_transform);
			isPrefab = Engine.buildingPrefab;
			if (!isPrefab) Engine.scene.Add(this);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type);
			c.owner = this;
			components.Add(c);
			Engine.Added(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) {
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public T[] GetComponentsInChildren<T>() where T : Component {
			List<T> found = new List<T>();
			Collect(transform, found);
			return found.ToArray();
		}
		static void Collect<T>(Transform t, List<T> found) where T : Component {
			foreach (Component c in t.gameObject.components) if (!c.destroyed && c is T) found.Add((T)c);
			foreach (Transform child in t.children) Collect(child, found);
		}

		/// <summary>
		/// The options argument is ignored in this stub, so a missing receiver passes silently even
		/// with RequireReceiver, where Unity logs an error.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) Engine.Call(c, methodName, value);
		}
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public static GameObject Find(string name) {
			string[] path = name.Split('/');
			foreach (GameObject go in Engine.scene) {
				if (go.destroyed || go.name != path[path.Length - 1]) continue;
				Transform t = go.transform;
				bool match = true;
				for (int i = path.Length - 2; i >= 0 && match; i--) {
					t = t.parent;
					match = t != null && t.name == path[i];
				}
				if (match) return go;
			}
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Engine.scene.Where(go => !go.destroyed && go.tag == tag).ToArray();
		}
	}

	public class Component : Object {
		internal GameObject owner;
		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public ConstantForce constantForce { get { return GetComponent<ConstantForce>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return owner.GetComponentsInChildren<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return owner.GetComponentsInChildren<T>().FirstOrDefault(); }

		internal Component Copy() { return (Component)MemberwiseClone(); }
		internal virtual void OnCopied() { }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class YieldInstruction { }
	public class Coroutine : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value) {
			IEnumerator routine = Engine.Call(this, methodName, value) as IEnumerator;
			if (routine != null) Engine.StartRoutine(this, methodName, routine);
			return new Coroutine();
		}
		public void StopCoroutine(string methodName) {
			foreach (Engine.Routine r in Engine.routines) if (r.owner == this && r.name == methodName) r.done = true;
		}
		public void Invoke(string methodName, float time) {
			Engine.invokes.Add(new Engine.Pending { owner = this, name = methodName, at = Engine.time + time });
		}
		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component {
		internal Vector3 _localPosition;
		internal Quaternion _localRotation = Quaternion.identity;
		internal Vector3 _localScale = Vector3.one;
		Transform _parent;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }
		public Vector3 localEulerAngles {
			get { return _localRotation.eulerAngles; }
			set { _localRotation = Quaternion.Euler(value); }
		}
		/// <summary>
		/// lossyScale is private here, unlike Unity, where any script can read it as a public
		/// property.
		/// </summary>
		Vector3 lossyScale { get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); } }

		public Vector3 position {
			get { return _parent == null ? _localPosition : _parent.position + _parent.rotation * Vector3.Scale(_parent.lossyScale, _localPosition); }
			set {
				if (_parent == null) { _localPosition = value; return; }
				Vector3 s = _parent.lossyScale;
				Vector3 p = Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
				_localPosition = new Vector3(Divide(p.x, s.x), Divide(p.y, s.y), Divide(p.z, s.z));
			}
		}
		public Quaternion rotation {
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		static float Divide(float a, float b) { return b == 0 ? 0 : a / b; }

		public Transform parent {
			get { return _parent; }
			set {
				if (value == _parent) return;
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if (_parent != null) _parent.children.Remove(this);
				_parent = value;
				if (value != null) {
					value.children.Add(this);
					Vector3 ps = value.lossyScale;
					_localScale = new Vector3(Divide(s.x, ps.x), Divide(s.y, ps.y), Divide(s.z, ps.z));
				} else {
					_localScale = s;
				}
				position = p;
				rotation = r;
			}
		}
		internal void SetParentLocal(Transform value) { _parent = value; if (value != null) value.children.Add(this); }

		public void Translate(Vector3 translation) { position = position + rotation * translation; }
		public void LookAt(Vector3 worldPosition) {
			if (worldPosition != position) rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
		}
		/// <summary>
		/// Only a direct child with exactly this name matches in this stub, while Unity also
		/// accepts a slash-separated path to a deeper descendant.
		/// </summary>
		public Transform FindChild(string name) {
			foreach (Transform child in children) if (!child.destroyed && child.name == name) return child;
			return null;
		}
	}
}
