// Stands in for the engine's UnityEngine.Object and GameObject: named objects, lookup, cloning and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private static int s_nextId;

		internal readonly int m_Id = ++s_nextId;
		internal bool m_Destroyed;
		private string m_Name = string.Empty;

		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		/// <summary>
		/// A destroyed object compares equal to null, as in the engine.
		/// </summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.m_Destroyed;
			bool bNull = (object)b == null || b.m_Destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other) || (other == null && m_Destroyed);
		}

		public override int GetHashCode()
		{
			return m_Id;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		/// <summary>
		/// Removes the object at the end of the frame, as the engine does.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj != null)
			{
				Engine.QueueDestroy(obj);
			}
		}

		public static void DontDestroyOnLoad(Object target)
		{
			// Nothing to do: a level load here destroys only what the last LoadLevel built, and no level
			// scene calls this.
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.s_objects)
			{
				if (go.activeInHierarchy)
				{
					foreach (Component component in go.m_Components)
					{
						if (type.IsInstanceOfType(component))
						{
							return component;
						}
					}
				}
			}
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject go in Engine.s_objects)
			{
				if (go.activeInHierarchy)
				{
					foreach (Component component in go.m_Components)
					{
						if (component is T match)
						{
							found.Add(match);
						}
					}
				}
			}
			return found.ToArray();
		}

		/// <summary>
		/// Clones a GameObject (or a component's GameObject) with its children and components. Serialized
		/// fields are copied; references into the original's hierarchy are pointed at the clone's.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			Component component = original as Component;
			GameObject source = component != null ? component.gameObject : original as GameObject;
			// Unity also clones objects that are neither a GameObject nor a component, such as a
			// Material; this stub throws for those.
			if (source == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null or not a GameObject.");
			}

			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> sources = new List<Component>();
			GameObject clone = CloneHierarchy(source, null, map, sources);
			clone.name = source.name + "(Clone)";
			clone.transform.m_LocalPosition = source.transform.position;
			foreach (Component from in sources)
			{
				CopyFields(from, map[from], from.GetType(), map);
			}
			Engine.RefreshTree(clone);
			return component != null ? map[component] : clone;
		}

		private static GameObject CloneHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> sources)
		{
			GameObject copy = new GameObject(source.name);
			copy.m_ActiveSelf = source.m_ActiveSelf;
			Transform from = source.transform;
			Transform to = copy.transform;
			to.m_LocalPosition = from.m_LocalPosition;
			to.m_Rotation = from.m_Rotation;
			to.m_LocalScale = from.m_LocalScale;
			to.m_Parent = parent;
			if (parent != null)
			{
				parent.m_Children.Add(to);
			}
			map[source] = copy;
			map[from] = to;

			foreach (Component component in source.m_Components)
			{
				if (!(component is Transform))
				{
					Component created = (Component)Activator.CreateInstance(component.GetType(), true);
					copy.Attach(created);
					map[component] = created;
					sources.Add(component);
				}
			}
			foreach (Transform child in from.m_Children)
			{
				CloneHierarchy(child.gameObject, to, map, sources);
			}
			return copy;
		}

		private static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
		{
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Public fields marked [NonSerialized] are copied here too, unlike Unity,
					// which leaves them in the clone at the values its constructor gives.
					if (!field.IsInitOnly && (field.IsPublic || field.IsDefined(typeof(SerializeField), false))
						&& IsSerializable(field.FieldType))
					{
						field.SetValue(to, CopyValue(field.GetValue(from), map));
					}
				}
			}
		}

		/// <summary>
		/// The kinds of field the engine serializes: plain values, engine objects, engine structs,
		/// [Serializable] types of the game, and arrays or lists of those.
		/// </summary>
		private static bool IsSerializable(Type type)
		{
			if (type.IsArray)
			{
				// Arrays or lists whose elements are themselves arrays or lists pass this check,
				// though Unity serializes no nested collections and leaves such fields out of a
				// clone.
				return type.GetArrayRank() == 1 && IsSerializable(type.GetElementType());
			}
			if (type.IsGenericType)
			{
				return type.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(type.GetGenericArguments()[0]);
			}
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
			{
				return true;
			}
			string space = type.Namespace ?? string.Empty;
			return (type.IsValueType && space == "UnityEngine")
				|| (type.IsDefined(typeof(SerializableAttribute), false) && !space.StartsWith("System", StringComparison.Ordinal)
					&& !typeof(Delegate).IsAssignableFrom(type));
		}

		private static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			// A null array, list or [Serializable] class field stays null in the clone, whereas
			// Unity's serializer turns it into an empty collection or a new default instance.
			if (value == null)
			{
				return null;
			}
			Object reference = value as Object;
			if (reference is not null)
			{
				Object mapped;
				return map.TryGetValue(reference, out mapped) ? mapped : reference;
			}
			Type type = value.GetType();
			if (type.IsArray)
			{
				Array array = (Array)value;
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(CopyValue(array.GetValue(i), map), i);
				}
				return copy;
			}
			if (type.IsGenericType)
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					list.Add(CopyValue(item, map));
				}
				return list;
			}
			if (type.IsValueType || type == typeof(string))
			{
				return value;
			}
			object instance = Activator.CreateInstance(type, true);
			CopyFields(value, instance, type, map);
			return instance;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;

		public GameObject(string name)
		{
			this.name = name;
			Attach(new Transform());
			Engine.s_objects.Add(this);
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public Transform transform
		{
			get { return (Transform)m_Components[0]; }
		}

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				Transform parent = transform.m_Parent;
				return m_ActiveSelf && (parent == null || parent.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf != value)
			{
				m_ActiveSelf = value;
				Engine.RefreshTree(this);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>
		/// Adds the components named by [RequireComponent] first; Awake runs at once if the object is
		/// active in the hierarchy.
		/// </summary>
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(require.m_Type) == null)
				{
					AddComponent(require.m_Type);
				}
			}
			Component component = (Component)Activator.CreateInstance(type, true);
			Attach(component);
			if (component is MonoBehaviour behaviour)
			{
				Engine.Refresh(behaviour);
			}
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component component in m_Components)
			{
				if (component is T match)
				{
					return match;
				}
			}
			return default(T);
		}

		internal Component GetComponent(Type type)
		{
			return m_Components.Find(component => type.IsInstanceOfType(component));
		}

		/// <summary>
		/// Calls the named method, private too, on each MonoBehaviour of this object: with the value
		/// when the method takes one argument that fits, else with none. An inactive object gets nothing.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (Component component in m_Components.ToArray())
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (behaviour == null || !activeInHierarchy)
				{
					continue;
				}
				Type type = behaviour.GetType();
				MethodInfo method = Engine.FindMethod(type, methodName, 1);
				if (method != null)
				{
					Type parameter = method.GetParameters()[0].ParameterType;
					if (value == null ? !parameter.IsValueType : parameter.IsInstanceOfType(value))
					{
						received = true;
						Engine.Invoke(behaviour, method, new object[] { value });
						continue;
					}
				}
				method = Engine.FindMethod(type, methodName, 0);
				if (method != null)
				{
					received = true;
					Engine.Invoke(behaviour, method, new object[0]);
				}
			}
			if (!received)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		/// <summary>
		/// The first object active in the hierarchy with that name, or null.
		/// </summary>
		public static GameObject Find(string name)
		{
			// A name holding '/' is matched here as one whole name, whereas Unity reads it as a
			// path down the hierarchy.
			return Engine.s_objects.Find(go => go.name == name && go.activeInHierarchy);
		}

		internal void Attach(Component component)
		{
			component.m_GameObject = this;
			m_Components.Add(component);
			if (component is MonoBehaviour behaviour)
			{
				Engine.s_behaviours.Add(behaviour);
			}
		}
	}
}
