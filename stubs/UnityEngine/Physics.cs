// Stands in for the engine's colliders and Physics: overlap tests of spheres and axis-aligned boxes, and trigger enters.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		[SerializeField]
		private bool m_Enabled = true;
		[SerializeField]
		private bool m_IsTrigger;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public bool isTrigger
		{
			get { return m_IsTrigger; }
			set { m_IsTrigger = value; }
		}

		internal virtual bool Meets(Vector3 center, float radius)
		{
			return false;
		}

		internal virtual bool Meets(Collider other)
		{
			return false;
		}
	}

	/// <summary>
	/// An axis-aligned box at the object's position plus center, its size scaled by localScale.
	/// </summary>
	public class BoxCollider : Collider
	{
		[SerializeField]
		private Vector3 m_Size = new Vector3(1f, 1f, 1f);
		[SerializeField]
		private Vector3 m_Center;

		public Vector3 size
		{
			get { return m_Size; }
			set { m_Size = value; }
		}

		public Vector3 center
		{
			get { return m_Center; }
			set { m_Center = value; }
		}

		/// <summary>
		/// Uses localScale and ignores rotation, unlike Unity, where a box collider follows the
		/// object's world scale and rotation.
		/// </summary>
		private Vector3 HalfExtents
		{
			get
			{
				Vector3 scale = transform.localScale;
				return new Vector3(Mathf.Abs(m_Size.x * scale.x), Mathf.Abs(m_Size.y * scale.y), Mathf.Abs(m_Size.z * scale.z)) / 2f;
			}
		}

		internal override bool Meets(Vector3 point, float radius)
		{
			Vector3 middle = transform.position + m_Center;
			Vector3 half = HalfExtents;
			Vector3 closest = new Vector3(
				System.Math.Clamp(point.x, middle.x - half.x, middle.x + half.x),
				System.Math.Clamp(point.y, middle.y - half.y, middle.y + half.y),
				System.Math.Clamp(point.z, middle.z - half.z, middle.z + half.z));
			return (closest - point).sqrMagnitude <= radius * radius;
		}

		internal override bool Meets(Collider other)
		{
			BoxCollider box = other as BoxCollider;
			if (box == null)
			{
				return other.Meets(this);
			}
			Vector3 distance = box.transform.position + box.m_Center - (transform.position + m_Center);
			Vector3 reach = HalfExtents + box.HalfExtents;
			return Mathf.Abs(distance.x) <= reach.x && Mathf.Abs(distance.y) <= reach.y && Mathf.Abs(distance.z) <= reach.z;
		}
	}

	/// <summary>
	/// A sphere at the object's position, its radius scaled by the largest localScale component.
	/// </summary>
	public class SphereCollider : Collider
	{
		[SerializeField]
		private float m_Radius = 0.5f;

		public float radius
		{
			get { return m_Radius; }
			set { m_Radius = value; }
		}

		private float WorldRadius
		{
			get
			{
				Vector3 scale = transform.localScale;
				// Uses localScale, unlike Unity, which scales the radius by the largest component
				// of the world (lossy) scale.
				return m_Radius * System.Math.Max(Mathf.Abs(scale.x), System.Math.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
			}
		}

		internal override bool Meets(Vector3 center, float radius)
		{
			float reach = radius + WorldRadius;
			return (center - transform.position).sqrMagnitude <= reach * reach;
		}

		internal override bool Meets(Collider other)
		{
			return other.Meets(transform.position, WorldRadius);
		}
	}

	public static class Physics
	{
		internal static readonly HashSet<(int, int)> s_overlaps = new HashSet<(int, int)>();

		/// <summary>
		/// The enabled colliders of active objects, triggers included, that meet the sphere.
		/// </summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return ActiveColliders().FindAll(collider => collider.Meets(position, radius)).ToArray();
		}

		private static List<Collider> ActiveColliders()
		{
			List<Collider> colliders = new List<Collider>();
			foreach (GameObject go in Engine.s_objects)
			{
				if (go.activeInHierarchy)
				{
					foreach (Component component in go.m_Components)
					{
						if (component is Collider collider && collider.enabled)
						{
							colliders.Add(collider);
						}
					}
				}
			}
			return colliders;
		}

		/// <summary>
		/// For each pair of objects' colliders, one a trigger, that overlap now and did not last
		/// frame: OnTriggerEnter on the scripts of each object, with the other's collider.
		/// </summary>
		internal static void SendTriggerEnters()
		{
			// No Rigidbody is needed here, unlike Unity, which sends trigger messages only when
			// one of the pair has one.
			List<Collider> colliders = ActiveColliders();
			List<(int, int)> overlaps = new List<(int, int)>();
			List<Collider> entered = new List<Collider>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i];
					Collider b = colliders[j];
					if ((a.isTrigger || b.isTrigger) && !ReferenceEquals(a.m_GameObject, b.m_GameObject) && a.Meets(b))
					{
						(int, int) key = a.m_Id < b.m_Id ? (a.m_Id, b.m_Id) : (b.m_Id, a.m_Id);
						overlaps.Add(key);
						if (!s_overlaps.Contains(key))
						{
							entered.Add(a);
							entered.Add(b);
						}
					}
				}
			}
			s_overlaps.Clear();
			s_overlaps.UnionWith(overlaps);
			for (int i = 0; i < entered.Count; i += 2)
			{
				SendEnter(entered[i].m_GameObject, entered[i + 1]);
				SendEnter(entered[i + 1].m_GameObject, entered[i]);
			}
		}

		private static void SendEnter(GameObject go, Collider other)
		{
			foreach (Component component in go.m_Components.ToArray())
			{
				if (component is MonoBehaviour behaviour && behaviour.m_Awoken && go.activeInHierarchy)
				{
					Engine.Call(behaviour, "OnTriggerEnter", other);
				}
			}
		}
	}
}
