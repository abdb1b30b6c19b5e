// Stands in for the engine's Component, Behaviour, MonoBehaviour and Transform, with the script attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject
		{
			get { return m_GameObject; }
		}

		public Transform transform
		{
			get { return m_GameObject.transform; }
		}

		public override string name
		{
			get { return m_GameObject.name; }
			set { m_GameObject.name = value; }
		}

		public T GetComponent<T>()
		{
			return m_GameObject.GetComponent<T>();
		}

		/// <summary>
		/// Searches this object, then each parent in turn.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.m_Parent)
			{
				T found = t.m_GameObject.GetComponent<T>();
				if (found != null)
				{
					return found;
				}
			}
			return default(T);
		}
	}

	public class Behaviour : Component
	{
		[SerializeField]
		private bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled != value)
				{
					m_Enabled = value;
					if (this is MonoBehaviour behaviour && m_GameObject != null)
					{
						Engine.Refresh(behaviour);
					}
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_Started;
		/// <summary>
		/// OnEnable has been delivered and OnDisable not yet.
		/// </summary>
		internal bool m_Live;
		internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

		/// <summary>
		/// Runs the routine to its first yield at once; the frame resumes it from there.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Coroutine.Start(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo method = Engine.FindMethod(GetType(), methodName, 0);
			if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Coroutine.Start(this, (IEnumerator)method.Invoke(this, null), methodName);
		}

		/// <summary>
		/// Stops the coroutines started by this method name.
		/// </summary>
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine coroutine in m_Coroutines.ToArray())
			{
				if (coroutine.m_MethodName == methodName)
				{
					coroutine.Stop();
				}
			}
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine coroutine in m_Coroutines.ToArray())
			{
				coroutine.Stop();
			}
		}
	}

	/// <summary>
	/// Translation only: a child's world position is its parent's plus its local offset.
	/// </summary>
	public class Transform : Component
	{
		internal Vector3 m_LocalPosition;
		internal Quaternion m_Rotation = Quaternion.identity;
		internal Vector3 m_LocalScale = new Vector3(1f, 1f, 1f);
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();

		internal Transform()
		{
		}

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition; }
			set { m_LocalPosition = m_Parent == null ? value : value - m_Parent.position; }
		}

		public Quaternion rotation
		{
			get { return m_Rotation; }
			set { m_Rotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		/// <summary>
		/// Setting it keeps the world position, and (de)activates the object if the new parent's
		/// state differs.
		/// </summary>
		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				if (ReferenceEquals(value, m_Parent))
				{
					return;
				}
				Vector3 world = position;
				bool wasActive = m_GameObject.activeInHierarchy;
				if (m_Parent != null)
				{
					m_Parent.m_Children.Remove(this);
				}
				m_Parent = value;
				if (value != null)
				{
					value.m_Children.Add(this);
				}
				position = world;
				if (wasActive != m_GameObject.activeInHierarchy)
				{
					Engine.RefreshTree(m_GameObject);
				}
			}
		}

		/// <summary>
		/// The direct child with that name, active or not, or null.
		/// </summary>
		public Transform FindChild(string name)
		{
			return m_Children.Find(child => child.name == name);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type m_Type;

		public RequireComponent(Type requiredComponent)
		{
			m_Type = requiredComponent;
		}
	}

	public enum Space
	{
		World,
		Self
	}
}
