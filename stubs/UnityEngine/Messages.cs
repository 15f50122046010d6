// Stands in for the Unity engine's messages: a method of a behaviour is called by its name, public
// or private, declared in the class or in one of its bases.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo[]> s_Methods = new Dictionary<(Type, string), MethodInfo[]>();

		// The methods of that name taking at most one parameter, the most derived class first.
		static MethodInfo[] Find(Type type, string name)
		{
			(Type, string) key = (type, name);
			MethodInfo[] found;
			if (s_Methods.TryGetValue(key, out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
				if (list.Count > 0) break;
			}
			found = list.ToArray();
			s_Methods[key] = found;
			return found;
		}

		static MethodInfo Pick(MethodInfo[] methods, object value)
		{
			MethodInfo none = null, one = null;
			foreach (MethodInfo m in methods)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) none = none ?? m;
				else if (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)) one = one ?? m;
			}
			return value != null ? (one ?? none) : (none ?? one);
		}

		// Calls the message; a method that returns an IEnumerator runs as a coroutine.
		internal static bool Call(MonoBehaviour target, string name)
		{
			MethodInfo[] methods = Find(target.GetType(), name);
			if (methods.Length == 0) return false;
			Invoke(target, name, null, false);
			return true;
		}

		// Calls the method of that name; with raw, an IEnumerator it returns is handed back unstarted.
		internal static object Invoke(MonoBehaviour target, string name, object value, bool raw)
		{
			MethodInfo m = Pick(Find(target.GetType(), name), value);
			if (m == null) return null;
			object result = null;
			try
			{
				result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
			IEnumerator routine = result as IEnumerator;
			if (!raw && routine != null && !target.m_Destroyed && target.gameObject.activeInHierarchy)
				return PlayerLoopStandIn.StartCoroutine(target, routine, name);
			return result;
		}

		// Sends the message to every behaviour of an active object; true when one of them had it.
		internal static bool SendToObject(GameObject go, string name, object value)
		{
			if (go.m_Destroyed || !go.activeInHierarchy) return false;
			bool received = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.m_Destroyed || Pick(Find(b.GetType(), name), value) == null) continue;
				received = true;
				Invoke(b, name, value, false);
			}
			return received;
		}
	}
}
