// Stands in for the Unity engine's prefabs, which are engine data that is not written. A loaded
// GameObject asset is a blank placeholder named after the asset; when a MonoBehaviour class of the
// project has that name, the placeholder carries it, and each of its Inspector fields (public or
// [SerializeField], not [HideInInspector], of GameObject or a Component type) holds a blank child
// placeholder of that type (a GameObject one carries a BoxCollider, as an NGUI touch target does),
// filled the same way further down when its class is the project's (the stand-ins' own classes
// keep their defaults). Arrays and lists stay empty, unless the prefab's
// file (<asset path>.prefab, lines "field: name name ...") names the elements of an array field;
// its line "script: Name" names the class of a prefab that is named otherwise, and its line
// "none: field ..." the Inspector fields that it leaves empty for the code to set, and its line
// "with: Name ..." the children that carry a class of the project though no field names them
// (Name:Class for one named otherwise), and "field: Member" sets an enum field. The
// empty slots of an array the class sizes itself (new T[4]) hold placeholders too. A line
// "child.field: ..." is that line for the fields of the child placeholder of that field. A field
// of an enclosing placeholder's class refers to that placeholder. Its line
// "framed: field ..." names the fields whose object sits in a frame of its own (named fieldFrame), a line
// "child.in: field" puts the child's object inside that field's object, a line
// "child.on: field" puts the child's component on that field's object (the child a GameObject: that object), and a line
// "adds: Name ..." (or "child.adds: ...") the components that the object carries besides its class,
// and its line "self: field ..." the fields whose component sits on the object itself, and its line
// "hidden: field ..." the fields hidden from the Inspector that the prefab still holds, its line
// "off: field ..." the fields whose object it keeps switched off (built in Unity 3.5's way), and a line
// "child.calls: Method" the message that the child's component (an NGUI tween) sends the object
// when it is done (its eventReceiver and callWhenFinished), or that its button (a UIButtonMessage
// it adds) sends the object when pressed, a line "child.text: words" the text of the child's label;
// the lines of an array's slot that the class sizes itself name it fieldN ("m_Face0.adds: ..."),
// those of a slot the prefab names by that name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Placeholders
	{
		const int MaxDepth = 3;
		const int MaxObjects = 3000;

		// The stand-ins' assemblies: their classes are the engine's side, not the project's.
		static readonly string[] s_StandIns = { "UnityEngine", "NGUI", "Sdk" };

		static bool IsProjects(Type t) { return Array.IndexOf(s_StandIns, t.Assembly.GetName().Name) < 0; }

		static readonly Dictionary<string, Type> s_Behaviours = new Dictionary<string, Type>();
		static int s_AssemblyCount;

		internal static Object CreateAsset(string assetName, Type type, Dictionary<string, string[]> arrays = null)
		{
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = CreateGameObject(assetName, arrays);
				if (type == typeof(Object) || type == typeof(GameObject)) return go;
				Component c = go.GetComponent(type);
				if (c == null && !type.IsAbstract) c = go.AddComponent(type);
				return c;
			}
			if (type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = assetName;
			return o;
		}

		static GameObject CreateGameObject(string assetName, Dictionary<string, string[]> arrays)
		{
			GameObject go = new GameObject(assetName, true);
			Adds(go, arrays);
			// A prefab named otherwise than its class names the class in its file: "script: Name".
			string[] script = null;
			bool named = arrays != null && arrays.TryGetValue("script", out script) && script.Length > 0;
			Type behaviour = FindBehaviour(named ? script[0] : assetName);
			// A named class that the project doesn't hold is a stand-in's (an NGUI widget): it keeps its defaults.
			if (behaviour == null && named)
			{
				foreach (string standIn in s_StandIns)
				{
					Type t = Type.GetType(script[0] + ", " + standIn);
					if (t != null && typeof(MonoBehaviour).IsAssignableFrom(t))
					{
						go.AddComponent(t);
						break;
					}
				}
			}
			if (behaviour != null)
			{
				int count = 0;
				Component main = go.AddComponent(behaviour);
				Fill(main, 0, new List<Type> { behaviour }, ref count, arrays);
				// Children that carry a class of their own though no field names them: "with: Name ..."
				// ("Name:Class" for a child named otherwise than its class, its own lines "Name.field: ...").
				string[] with;
				if (arrays != null && arrays.TryGetValue("with", out with))
					foreach (string entry in with)
					{
						string name = entry.Split(':')[0];
						Type t = FindBehaviour(entry.Substring(entry.IndexOf(':') + 1));
						if (t != null) Child(main, name, t, 0, new List<Type> { behaviour }, ref count, Nested(arrays, name));
					}
			}
			return go;
		}

		// The project's MonoBehaviour class of that name, in any loaded assembly.
		static Type FindBehaviour(string name)
		{
			Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
			if (assemblies.Length != s_AssemblyCount)
			{
				s_Behaviours.Clear();
				s_AssemblyCount = assemblies.Length;
			}
			Type found;
			if (s_Behaviours.TryGetValue(name, out found)) return found;
			foreach (Assembly a in assemblies)
			{
				if (a.IsDynamic || Array.IndexOf(s_StandIns, a.GetName().Name) >= 0) continue;
				Type[] types;
				try
				{
					types = a.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types;
				}
				foreach (Type t in types)
				{
					if (t == null || t.Name != name || t.IsAbstract || t.IsGenericTypeDefinition || !typeof(MonoBehaviour).IsAssignableFrom(t)) continue;
					if (found == null || (found.Namespace != null && t.Namespace == null)) found = t;
				}
			}
			s_Behaviours[name] = found;
			return found;
		}

		static void Fill(Component component, int depth, List<Type> path, ref int count, Dictionary<string, string[]> arrays = null)
		{
			foreach (FieldInfo f in Cloner.SerializedFields(component.GetType()))
			{
				Type ft = f.FieldType;
				object value = f.GetValue(component);
				string[] names;
				if (ft.IsArray && arrays != null && arrays.TryGetValue(f.Name, out names))
				{
					Array elements = Array.CreateInstance(ft.GetElementType(), names.Length);
					for (int i = 0; i < names.Length; i++) elements.SetValue(Child(component, names[i], ft.GetElementType(), depth, path, ref count, Nested(arrays, names[i])), i);
					f.SetValue(component, elements);
					continue;
				}
				if (ft.IsArray)
				{
					// One that the prefab leaves empty ("none: field") stays null, as one of a kind the engine does not save.
					if (value == null) { if (!(arrays != null && arrays.TryGetValue("none", out names) && Array.IndexOf(names, f.Name) >= 0)) f.SetValue(component, Array.CreateInstance(ft.GetElementType(), 0)); }
					// An array the class sizes itself (new T[4]) has its empty slots set in the Inspector.
					else if (!f.IsDefined(typeof(HideInInspector), false) || (arrays != null && arrays.TryGetValue("hidden", out names) && Array.IndexOf(names, f.Name) >= 0))
						for (int i = 0; i < ((Array)value).Length && count < MaxObjects; i++)
							if (((Array)value).GetValue(i) == null) ((Array)value).SetValue(Child(component, f.Name + i, ft.GetElementType(), depth, path, ref count, Nested(arrays, f.Name + i)), i);
					continue;
				}
				if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
				{
					if (value == null) f.SetValue(component, value = Activator.CreateInstance(ft));
					// A list whose elements the prefab names, as an array's: "field: name name ...".
					if (arrays != null && arrays.TryGetValue(f.Name, out names))
						foreach (string n in names) ((IList)value).Add(Child(component, n, ft.GetGenericArguments()[0], depth, path, ref count));
					continue;
				}
				// An Inspector value that the prefab sets: "field: Member" of an enum.
				if (ft.IsEnum && arrays != null && arrays.TryGetValue(f.Name, out names) && names.Length > 0)
				{
					f.SetValue(component, Enum.Parse(ft, names[0]));
					continue;
				}
				if (ft == typeof(string))
				{
					if (value == null) f.SetValue(component, "");
					continue;
				}
				// A field hidden from the Inspector keeps what the prefab set before it was hidden: "hidden: field ...".
				if ((f.IsDefined(typeof(HideInInspector), false) && !(arrays != null && arrays.TryGetValue("hidden", out names) && Array.IndexOf(names, f.Name) >= 0)) || count >= MaxObjects) continue;
				// Fields the prefab leaves empty, for the code to set: "none: field field ...".
				if (arrays != null && arrays.TryGetValue("none", out names) && Array.IndexOf(names, f.Name) >= 0) continue;
				// Fields whose component sits on the object itself: "self: field ...".
				if (arrays != null && arrays.TryGetValue("self", out names) && Array.IndexOf(names, f.Name) >= 0 && typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract)
				{
					f.SetValue(component, component.gameObject.GetComponent(ft) ?? component.gameObject.AddComponent(ft));
					continue;
				}
				// Fields whose component sits on another field's object (one made before it), or that are that object: "child.on: field".
				if (arrays != null && arrays.TryGetValue(f.Name + ".on", out names) && component.transform.Find(names[0]) != null && (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract))
				{
					GameObject on = component.transform.Find(names[0]).gameObject;
					f.SetValue(component, ft == typeof(GameObject) ? (object)on : on.GetComponent(ft) ?? on.AddComponent(ft));
					continue;
				}
				// A component the class makes with new (never on an object) is replaced by the prefab's, as in Unity.
				if (value is Object && (Object)value != null && !(value is Component && ((Component)value).m_GameObject == null)) continue;
				// A field of an enclosing object's class refers to that object, as a prefab's back-reference does.
				Component owner = path.Contains(ft) ? Owner(component.transform, ft) : null;
				if (owner != null) { f.SetValue(component, owner); continue; }
				object made = Child(component, f.Name, ft, depth, path, ref count, Nested(arrays, f.Name));
				if (made != null) f.SetValue(component, made);
				Transform t = made == null ? null : made is GameObject ? ((GameObject)made).transform : ((Component)made).transform;
				// Fields whose object the prefab keeps switched off, as one built in Unity 3.5's way, for NGUITools.SetActive to show: "off: field ...".
				if (t != null && arrays != null && arrays.TryGetValue("off", out names) && Array.IndexOf(names, f.Name) >= 0)
					t.gameObject.SetActive(false);
				// Fields whose object sits in a frame of its own, which the code shows and hides: "framed: field ...".
				if (t != null && arrays != null && arrays.TryGetValue("framed", out names) && Array.IndexOf(names, f.Name) >= 0)
				{
					GameObject frame = new GameObject(f.Name + "Frame", true);
					Adds(frame, Nested(arrays, f.Name + "Frame"));
					component.transform.m_Children.Remove(t);
					component.transform.m_Children.Add(frame.m_Transform);
					frame.m_Transform.m_Parent = component.transform;
					frame.m_Transform.m_Children.Add(t);
					t.m_Parent = frame.m_Transform;
				}
			}
			// Fields whose object sits inside another field's object, which the code shows and hides: "child.in: field"
			// (moved once all are made, in the file's order of lines).
			if (arrays != null)
				foreach (KeyValuePair<string, string[]> line in arrays)
				{
					Transform from = line.Key.EndsWith(".in") ? component.transform.Find(line.Key.Substring(0, line.Key.Length - 3)) : null, into = from != null ? component.transform.Find(line.Value[0]) : null;
					if (into != null) from.SetParent(into, false);
				}
		}

		// The prefab's lines for the fields of a child placeholder: "child.field: ..." as "field: ...".
		static Dictionary<string, string[]> Nested(Dictionary<string, string[]> arrays, string child)
		{
			if (arrays == null) return null;
			Dictionary<string, string[]> nested = new Dictionary<string, string[]>();
			foreach (KeyValuePair<string, string[]> line in arrays)
				if (line.Key.StartsWith(child + ".")) nested[line.Key.Substring(child.Length + 1)] = line.Value;
			return nested.Count > 0 ? nested : null;
		}

		// The nearest object at or above t that carries a component of that type.
		static Component Owner(Transform t, Type type)
		{
			for (; t != null; t = t.m_Parent)
				if (t.gameObject.GetComponent(type) != null) return t.gameObject.GetComponent(type);
			return null;
		}

		// The components that the object carries besides its class: "adds: Name ...".
		static void Adds(GameObject go, Dictionary<string, string[]> arrays)
		{
			string[] adds;
			if (arrays == null || !arrays.TryGetValue("adds", out adds)) return;
			foreach (string n in adds)
			{
				Type t = FindBehaviour(n);
				foreach (string standIn in s_StandIns)
					if (t == null) t = Type.GetType(n + ", " + standIn) ?? Type.GetType("UnityEngine." + n + ", " + standIn);
				if (t != null && typeof(Component).IsAssignableFrom(t) && go.GetComponent(t) == null) go.AddComponent(t);
			}
		}

		// A blank child placeholder of that type (a GameObject or a component on one), or null for
		// any other type.
		static object Child(Component component, string name, Type ft, int depth, List<Type> path, ref int count, Dictionary<string, string[]> arrays = null)
		{
			bool isObject = ft == typeof(GameObject);
			bool isComponent = typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && ft != typeof(Component) && ft != typeof(Behaviour) && ft != typeof(MonoBehaviour);
			if (!isObject && !isComponent) return null;

			GameObject child = new GameObject(name, true);
			count++;
			child.m_Transform.m_Parent = component.transform;
			component.transform.m_Children.Add(child.m_Transform);
			// The components the child's object carries besides its field's type: "child.adds: Name ...".
			Adds(child, arrays);
			// A GameObject the code names is, in an NGUI prefab, a touch target: it carries its collider.
			// Its button (an NGUI UIButtonMessage that it adds) sends the owner "child.calls: Method".
			string[] calls;
			if (isObject)
			{
				if (child.GetComponent(typeof(BoxCollider)) == null) child.AddComponent(typeof(BoxCollider));
				if (arrays != null && arrays.TryGetValue("calls", out calls) && calls.Length > 0)
					foreach (Component b in child.m_Components)
					{
						FieldInfo target = b.GetType().GetField("target"), function = b.GetType().GetField("functionName");
						if (target != null && function != null)
						{
							target.SetValue(b, component.gameObject);
							function.SetValue(b, calls[0]);
						}
					}
				return child;
			}
			Component c = child.AddComponent(ft);
			// The text that the prefab gives a label: "child.text: words ...".
			string[] text;
			if (arrays != null && arrays.TryGetValue("text", out text) && ft.GetProperty("text") != null)
				ft.GetProperty("text").SetValue(c, string.Join(" ", text));
			// The message the component sends its owner when it is done: "child.calls: Method".
			if (arrays != null && arrays.TryGetValue("calls", out calls) && calls.Length > 0)
			{
				FieldInfo receiver = ft.GetField("eventReceiver"), message = ft.GetField("callWhenFinished");
				if (receiver != null && message != null)
				{
					receiver.SetValue(c, component.gameObject);
					message.SetValue(c, calls[0]);
				}
			}
			if (depth + 1 < MaxDepth && !path.Contains(ft) && IsProjects(ft))
			{
				path.Add(ft);
				Fill(c, depth + 1, path, ref count, arrays);
				path.RemoveAt(path.Count - 1);
			}
			return c;
		}
	}
}
