// Stands in for the Unity engine: the base of every engine object, with destroy, clone and the
// engine's "a destroyed object equals null" comparison.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;
		readonly int m_InstanceId = ++s_NextId;
		string m_Name;
		internal bool m_Destroyed;

		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		// True while the object lives; a destroyed object (or a missing one) compares equal to null.
		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.m_Destroyed; }

		public static implicit operator bool(Object o) { return Alive(o); }

		public static bool operator ==(Object a, Object b)
		{
			if (ReferenceEquals(a, b)) return true;
			if (ReferenceEquals(a, null)) return !Alive(b);
			if (ReferenceEquals(b, null)) return !Alive(a);
			return false;
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object o)
		{
			Object other = o as Object;
			if (other == null && o != null && !(o is Object)) return false;
			return this == other;
		}

		public override int GetHashCode() { return m_InstanceId; }

		public override string ToString() { return (m_Name ?? "") + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (!Alive(obj)) return;
			PlayerLoopStandIn.QueueDestroy(obj, t);
		}

		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }

		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }

		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (!Alive(obj)) return;
			obj.DestroyNow();
		}

		// Destroys the object at once; the engine's objects override it.
		internal virtual void DestroyNow() { m_Destroyed = true; }

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, position, rotation, null);
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, null, null); }

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (Object o in FindObjectsOfType(typeof(T))) return (T)o;
			return null;
		}

		// Active objects of the scene (not loaded assets) whose class is the type or derives from it.
		internal static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject root in PlayerLoopStandIn.RootObjects) root.CollectActive(type, found);
			return found.ToArray();
		}
	}
}
