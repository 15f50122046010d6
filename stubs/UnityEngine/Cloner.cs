// Stands in for the Unity engine's Instantiate: a deep copy of an object tree with its components'
// serialized fields (public or [SerializeField], not [NonSerialized]); references that point into
// the copied tree are pointed at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			// Any Object that is neither a GameObject nor a Component, such as a ScriptableObject,
			// fails this cast and throws InvalidCastException, while Unity's Instantiate copies
			// such objects as well.
			GameObject srcRoot = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(srcRoot, map);
			foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
			{
				Component src = pair.Key as Component;
				if (src != null && !(src is Transform)) CopyFields(src, pair.Value, src.GetType(), map, 0);
			}
			copy.name = srcRoot.name + "(Clone)";
			Transform t = copy.m_Transform;
			if (parent != null)
			{
				t.m_Parent = parent;
				parent.m_Children.Add(t);
				SetAsset(t, parent.m_GameObject.m_IsAsset);
			}
			else PlayerLoopStandIn.AddRoot(copy);
			if (position.HasValue) t.position = position.Value;
			if (rotation.HasValue) t.rotation = rotation.Value;
			if (copy.LivesInScene && copy.activeInHierarchy) copy.ActivateTree();
			return map[original];
		}

		static void SetAsset(Transform t, bool asset)
		{
			t.m_GameObject.m_IsAsset = asset;
			foreach (Transform child in t.m_Children) SetAsset(child, asset);
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject dst = new GameObject(src.name, false);
			dst.m_ActiveSelf = src.m_ActiveSelf;
			dst.tag = src.tag;
			dst.layer = src.layer;
			Transform st = src.m_Transform, dt = dst.m_Transform;
			dt.m_LocalPosition = st.m_LocalPosition;
			dt.m_LocalRotation = st.m_LocalRotation;
			dt.m_LocalScale = st.m_LocalScale;
			map[src] = dst;
			map[st] = dt;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_GameObject = dst;
				Behaviour b = c as Behaviour;
				if (b != null) ((Behaviour)n).m_Enabled = b.m_Enabled;
				dst.m_Components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in st.m_Children)
			{
				if (child.m_Destroyed) continue;
				GameObject cc = CopyTree(child.m_GameObject, map);
				cc.m_Transform.m_Parent = dt;
				dt.m_Children.Add(cc.m_Transform);
			}
			return dst;
		}

		// The fields that the engine saves: public or [SerializeField], not [NonSerialized], not the
		// engine's own bookkeeping.
		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			if (f.DeclaringType == typeof(Object) || f.DeclaringType == typeof(Component) || f.DeclaringType == typeof(Behaviour) || f.DeclaringType == typeof(MonoBehaviour)) return false;
			if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (IsSerialized(f)) yield return f;
		}

		static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in SerializedFields(type))
			{
				object v = f.GetValue(src);
				object c;
				if (CopyValue(v, f.FieldType, map, depth, out c)) f.SetValue(dst, c);
			}
		}

		// False when the engine would not save a value of that kind (the copy keeps its own).
		static bool CopyValue(object v, Type declared, Dictionary<Object, Object> map, int depth, out object copy)
		{
			copy = v;
			if (v == null || v is string || declared.IsPrimitive || declared.IsEnum) return true;
			Object o = v as Object;
			if (o != null)
			{
				Object mapped;
				if (map.TryGetValue(o, out mapped)) copy = mapped;
				return true;
			}
			if (v is Delegate) return false;
			Type type = v.GetType();
			// A struct is kept whole, so Object references inside it still point into the original
			// tree, and a custom struct without [Serializable] is copied too; Unity copies only
			// serializable structs and points their references at the copies.
			if (type.IsValueType) return true;
			if (depth > 7) return false;
			Array array = v as Array;
			if (array != null)
			{
				Array n = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					object e;
					if (CopyValue(array.GetValue(i), type.GetElementType(), map, depth + 1, out e)) n.SetValue(e, i);
				}
				copy = n;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)v;
				IList n = (IList)Activator.CreateInstance(type);
				Type et = type.GetGenericArguments()[0];
				foreach (object item in list)
				{
					object e;
					n.Add(CopyValue(item, et, map, depth + 1, out e) ? e : null);
				}
				copy = n;
				return true;
			}
			if (!type.IsDefined(typeof(SerializableAttribute), false)) return false;
			object obj = RuntimeHelpers.GetUninitializedObject(type);
			// Every instance field except [NonSerialized] ones is copied, private and readonly
			// ones included, while Unity copies only the public or [SerializeField] fields of a
			// nested serializable class.
			foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
				object e;
				f.SetValue(obj, CopyValue(f.GetValue(v), f.FieldType, map, depth + 1, out e) ? e : null);
			}
			copy = obj;
			return true;
		}
	}
}
