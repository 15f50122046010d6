// Stands in for the Unity engine: Component, Behaviour and MonoBehaviour, whose messages (Awake,
// OnEnable, Start, Update, ...) are found by name on the project's classes, private ones too.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A component reaches its GameObject through m_GameObject and forwards its name, transform,
	/// component lookups and SendMessage to it. Behaviour and MonoBehaviour turn activation changes
	/// into messages. The first activation registers the behaviour with PlayerLoopStandIn and calls
	/// Awake. OnEnable then runs once until the next OnDisable, which disabling or deactivation
	/// calls; deactivation also stops the behaviour's coroutines. Destruction calls OnDestroy only
	/// for an awoken behaviour. Coroutines start only while the behaviour is not destroyed and its
	/// object is active.
	/// </summary>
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
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }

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
		}

		internal override void OnDestroyed()
		{
			if (m_Destroyed) return;
			OnEnabledLost();
			PlayerLoopStandIn.StopCoroutines(this, null);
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
		public void StopCoroutine(Coroutine routine) { PlayerLoopStandIn.StopCoroutine(this, routine); }
		public void StopAllCoroutines() { PlayerLoopStandIn.StopCoroutines(this, null); }
	}
}
