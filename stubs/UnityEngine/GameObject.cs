// Stands in for the Unity engine: GameObject, its active state, its components and its messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		// A loaded asset (a prefab placeholder): it never wakes and is not in the scene.
		internal bool m_IsAsset;

		/// <summary>
		/// Any int is kept here, while Unity's layer property logs an error and ignores values
		/// outside 0 to 31.
		/// </summary>
		public int layer;
		string m_Tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false) { PlayerLoopStandIn.AddRoot(this); }

		internal GameObject(string name, bool asset)
		{
			this.name = name;
			m_IsAsset = asset;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_Transform; } }

		public Collider collider { get { return (Collider)GetComponent(typeof(Collider)); } }

		/// <summary>
		/// Any string is accepted as a tag here, while Unity throws a UnityException for a tag that
		/// is not defined in the project.
		/// </summary>
		public string tag { get { return m_Tag; } set { m_Tag = value; } }

		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (m_Destroyed) return false;
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_Destroyed || m_ActiveSelf == value) return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			bool now = activeInHierarchy;
			if (was == now || m_IsAsset) return;
			if (now) ActivateTree();
			else DeactivateTree();
		}

		// Runs Awake and OnEnable of the objects that have just become active in the hierarchy.
		internal void ActivateTree()
		{
			foreach (Component c in m_Components.ToArray())
			{
				if (!activeInHierarchy) return;
				if (!c.m_Destroyed) c.OnActivated();
			}
			foreach (Transform child in m_Transform.m_Children.ToArray())
			{
				if (!activeInHierarchy) return;
				if (child.m_GameObject.m_ActiveSelf && !child.m_Destroyed) child.m_GameObject.ActivateTree();
			}
		}

		internal void DeactivateTree()
		{
			foreach (Component c in m_Components.ToArray())
				if (!c.m_Destroyed) c.OnDeactivated();
			foreach (Transform child in m_Transform.m_Children.ToArray())
				if (child.m_GameObject.m_ActiveSelf && !child.m_Destroyed) child.m_GameObject.DeactivateTree();
		}

		internal bool LivesInScene { get { return !m_IsAsset && !m_Destroyed; } }

		internal Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform)) return m_Transform;
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			if (LivesInScene && activeInHierarchy) c.OnActivated();
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		internal Component GetComponentInChildren(Type type)
		{
			List<Component> r = new List<Component>();
			Collect(type, false, r, true);
			return r.Count > 0 ? r[0] : null;
		}

		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<Component> r = new List<Component>();
			Collect(typeof(T), includeInactive, r, false);
			T[] a = new T[r.Count];
			for (int i = 0; i < a.Length; i++) a[i] = (T)(object)r[i];
			return a;
		}

		// This object and its descendants, depth first (inactive ones only when asked).
		internal void Collect(Type type, bool includeInactive, List<Component> into, bool firstOnly)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in m_Components)
			{
				if (!c.m_Destroyed && type.IsInstanceOfType(c))
				{
					into.Add(c);
					if (firstOnly) return;
				}
			}
			foreach (Transform child in m_Transform.m_Children)
			{
				if (child.m_Destroyed) continue;
				child.m_GameObject.Collect(type, includeInactive, into, firstOnly);
				if (firstOnly && into.Count > 0) return;
			}
		}

		internal void CollectActive(Type type, List<Object> into)
		{
			if (!activeInHierarchy) return;
			if (type.IsInstanceOfType(this)) into.Add(this);
			foreach (Component c in m_Components)
			{
				if (c.m_Destroyed || !type.IsInstanceOfType(c)) continue;
				Behaviour b = c as Behaviour;
				if (b == null || b.enabled) into.Add(c);
			}
			foreach (Transform child in m_Transform.m_Children.ToArray())
				if (!child.m_Destroyed) child.m_GameObject.CollectActive(type, into);
		}

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = Messages.SendToObject(this, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver && !m_Destroyed)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
				if (Messages.SendToObject(t.m_GameObject, methodName, value)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// The active object of that name, or of that path ("a/b/c", "/a/b" from a root).
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			string path = name.TrimStart('/');
			foreach (GameObject root in PlayerLoopStandIn.RootObjects)
			{
				if (!root.activeInHierarchy) continue;
				if (name.Contains("/"))
				{
					int slash = path.IndexOf('/');
					string first = slash < 0 ? path : path.Substring(0, slash);
					if (root.name != first) continue;
					if (slash < 0) return root;
					Transform t = root.m_Transform.Find(path.Substring(slash + 1));
					if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
				}
				else
				{
					GameObject g = root.FindActiveByName(name);
					if (g != null) return g;
				}
			}
			return null;
		}

		GameObject FindActiveByName(string n)
		{
			if (!activeInHierarchy) return null;
			if (name == n) return this;
			foreach (Transform child in m_Transform.m_Children)
			{
				if (child.m_Destroyed) continue;
				GameObject g = child.m_GameObject.FindActiveByName(n);
				if (g != null) return g;
			}
			return null;
		}

		internal override void DestroyNow()
		{
			if (m_Destroyed) return;
			if (LivesInScene && activeInHierarchy) DeactivateTree();
			Transform parent = m_Transform.m_Parent;
			DestroyTree();
			if (parent != null) parent.m_Children.Remove(m_Transform);
			m_Transform.m_Parent = null;
			PlayerLoopStandIn.RemoveRoot(this);
		}

		void DestroyTree()
		{
			foreach (Component c in m_Components.ToArray())
				if (!c.m_Destroyed) c.OnDestroyed();
			m_Destroyed = true;
			foreach (Transform child in m_Transform.m_Children.ToArray())
				child.m_GameObject.DestroyTree();
		}
	}
}
