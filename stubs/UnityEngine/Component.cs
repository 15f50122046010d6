// Stands in for the Unity engine: Component, Behaviour and MonoBehaviour, whose messages (Awake,
// OnEnable, Start, Update, ...) are found by name on the project's classes, private ones too.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject == null ? null : m_GameObject.m_Transform; } }

		public override string name
		{
			get { return m_GameObject == null ? base.name : m_GameObject.name; }
			set { if (m_GameObject == null) base.name = value; else m_GameObject.name = value; }
		}

		public Collider collider { get { return m_GameObject.collider; } }

		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
		public bool CompareTag(string t) { return m_GameObject.CompareTag(t); }

		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return m_GameObject.GetComponent(type); }
		public Component[] GetComponents(Type type) { return m_GameObject.GetComponents(type); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public Component GetComponentInChildren(Type type) { return m_GameObject.GetComponentInChildren(type); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type type) { return m_GameObject.GetComponentsInChildren(type); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return m_GameObject.GetComponentsInChildren(type, includeInactive); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }

		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { m_GameObject.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { m_GameObject.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, parameter, options); }
		public void SendMessageUpwards(string methodName) { m_GameObject.SendMessageUpwards(methodName); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessageUpwards(methodName, value, options); }

		// The object has become active in the hierarchy (or the component was added to an active one).
		internal virtual void OnActivated() { }
		internal virtual void OnDeactivated() { }
		internal virtual void OnDestroyed() { m_Destroyed = true; }

		internal override void DestroyNow()
		{
			if (m_Destroyed) return;
			if (this is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
				return;
			}
			OnDestroyed();
			if (m_GameObject != null) m_GameObject.m_Components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		[SerializeField]
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (m_GameObject == null || !m_GameObject.LivesInScene || !m_GameObject.activeInHierarchy || m_Destroyed) return;
				if (value) OnActivated();
				else OnEnabledLost();
			}
		}

		public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject != null && m_GameObject.LivesInScene && m_GameObject.activeInHierarchy; } }

		// The component alone was disabled (its object stays active).
		internal virtual void OnEnabledLost() { }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_Started;
		internal bool m_OnEnableDone;

		public bool useGUILayout = true;

		internal override void OnActivated()
		{
			if (!m_Awoken)
			{
				m_Awoken = true;
				PlayerLoopStandIn.Register(this);
				Messages.Call(this, "Awake");
				if (m_Destroyed || !m_GameObject.activeInHierarchy) return;
			}
			if (m_Enabled && !m_OnEnableDone)
			{
				m_OnEnableDone = true;
				Messages.Call(this, "OnEnable");
			}
		}

		internal override void OnEnabledLost()
		{
			if (!m_OnEnableDone) return;
			m_OnEnableDone = false;
			Messages.Call(this, "OnDisable");
		}

		internal override void OnDeactivated()
		{
			OnEnabledLost();
			PlayerLoopStandIn.StopCoroutines(this, null);
			CancelInvoke();
		}

		internal override void OnDestroyed()
		{
			if (m_Destroyed) return;
			OnEnabledLost();
			PlayerLoopStandIn.StopCoroutines(this, null);
			CancelInvoke();
			if (m_Awoken) Messages.Call(this, "OnDestroy");
			m_Destroyed = true;
			PlayerLoopStandIn.Unregister(this);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) return null;
			if (m_Destroyed || m_GameObject == null || !m_GameObject.LivesInScene || !m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return PlayerLoopStandIn.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = Messages.Invoke(this, methodName, value, true) as IEnumerator;
			if (routine == null) return null;
			if (m_Destroyed || !m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return PlayerLoopStandIn.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(string methodName) { PlayerLoopStandIn.StopCoroutines(this, methodName); }
		public void StopCoroutine(IEnumerator routine) { PlayerLoopStandIn.StopCoroutine(this, routine); }
		public void StopCoroutine(Coroutine routine) { PlayerLoopStandIn.StopCoroutine(this, routine); }
		public void StopAllCoroutines() { PlayerLoopStandIn.StopCoroutines(this, null); }

		public void Invoke(string methodName, float time) { PlayerLoopStandIn.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { PlayerLoopStandIn.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { PlayerLoopStandIn.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { PlayerLoopStandIn.CancelInvoke(this, methodName); }
		public bool IsInvoking(string methodName) { return PlayerLoopStandIn.IsInvoking(this, methodName); }

		public static void print(object message) { Debug.Log(message); }
	}
}
