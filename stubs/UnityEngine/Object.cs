// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform): only what the game calls, behaving as Unity does where the
// game depends on it. Unity itself cannot be had here; Player.cs runs the frames.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int _nextId;
		readonly int _id = ++_nextId;
		internal bool _destroyed;
		string _name = "";

		public virtual string name { get { return _name; } set { _name = value; } }

		public int GetInstanceID() { return _id; }

		public static Object Instantiate(Object original) { return Player.Clone(original); }

		public static void Destroy(Object obj) { Player.MarkForDestroy(obj); }

		public static void DestroyObject(Object obj) { Destroy(obj); }

		static bool IsNull(Object o) { return (object)o == null || o._destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
				return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other) { return ReferenceEquals(this, other); }

		public override int GetHashCode() { return _id; }

		public override string ToString() { return name; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool _active = true;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			Attach(new Transform());
			Player.Register(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public bool activeSelf { get { return _active; } }

		public bool activeInHierarchy
		{
			get { return _active && !_destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public bool active { get { return activeInHierarchy; } set { _active = value; } }

		/// <summary>
		/// Unity also sends OnEnable or OnDisable to the scripts; this only sets the flag.
		/// </summary>
		public void SetActive(bool value) { _active = value; }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c._destroyed)
					return c;
			return null;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public T AddComponent<T>() where T : Component, new() { return (T)Attach(new T()); }

		public Component AddComponent(Type type) { return Attach((Component)Activator.CreateInstance(type)); }

		internal Component Attach(Component c)
		{
			c._gameObject = this;
			components.Add(c);
			// Unity calls Awake and OnEnable on a new script at once. Here the script is only
			// registered, so its first call is Start on the next frame.
			if (c is MonoBehaviour)
				Player.Register((MonoBehaviour)c);
			return c;
		}

		/// <summary>Calls the method of that name (any visibility, none or one parameter) on every component.</summary>
		public void SendMessage(string methodName) { SendMessage(methodName, null); }

		/// <summary>
		/// Unity's default logs an error when no component has the method; here a missing method is
		/// silently passed over.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			if (!activeInHierarchy)
				return;
			foreach (Component c in components.ToArray())
				Player.Call(c, methodName, value);
		}

		public static GameObject Find(string name) { return Player.FindActive(name); }
	}

	public class Component : Object
	{
		internal GameObject _gameObject;

		public GameObject gameObject { get { return _gameObject; } }

		public Transform transform { get { return _gameObject.transform; } }

		public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }

		public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }

		public T GetComponent<T>() where T : Component { return _gameObject.GetComponent<T>(); }

		public void SendMessage(string methodName, object value = null) { _gameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool _started;
	}

	public class Transform : Component
	{
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion localRotation = new Quaternion(0, 0, 0, 1);

		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 pos = position, scale = lossyScale;
				float angle = worldAngle;
				if (_parent != null)
					_parent.children.Remove(this);
				_parent = value;
				if (value != null)
					value.children.Add(this);
				position = pos;
				Vector3 ps = ParentScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
				if (angle != worldAngle)
					localRotation = Quaternion.AboutZ(angle - ParentAngle);
			}
		}

		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		float Angle { get { return localRotation.zDegrees; } }

		float ParentAngle { get { return _parent == null ? 0 : _parent.worldAngle; } }

		Vector3 ParentScale { get { return _parent == null ? new Vector3(1, 1, 1) : _parent.lossyScale; } }

		float worldAngle { get { return ParentAngle + Angle; } }

		public Vector3 lossyScale
		{
			get { Vector3 p = ParentScale; return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z); }
		}

		public Vector3 position
		{
			get
			{
				if (_parent == null)
					return localPosition;
				Vector3 s = _parent.lossyScale;
				Vector3 v = Rotated(new Vector3(localPosition.x * s.x, localPosition.y * s.y, localPosition.z * s.z), _parent.worldAngle);
				return _parent.position + v;
			}
			set
			{
				if (_parent == null) {
					localPosition = value;
					return;
				}
				Vector3 s = _parent.lossyScale;
				Vector3 v = Rotated(value - _parent.position, -_parent.worldAngle);
				localPosition = new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
			}
		}

		static Vector3 Rotated(Vector3 v, float degrees)
		{
			if (degrees == 0)
				return v;
			double r = degrees * Math.PI / 180;
			float c = (float)Math.Cos(r), s = (float)Math.Sin(r);
			return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
		}

		public void Rotate(Vector3 axis, float angle)
		{
			// Only the axis's z part is used, so the result is a rotation about z, unlike Unity,
			// which rotates about any axis.
			localRotation = Quaternion.AboutZ(Angle + angle * axis.z);
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		public Transform FindChild(string name)
		{
			foreach (Transform t in children)
				if (t.name == name && !t._destroyed)
					return t;
			return null;
		}

		public void DetachChildren()
		{
			foreach (Transform t in children.ToArray())
				t.parent = null;
		}
	}
}
