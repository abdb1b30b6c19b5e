using UnityEngine;

namespace Game
{
	
	/// <summary>
	/// Each firing takes one prefabName instance from the pool and places it at this trigger's
	/// position and rotation.
	/// </summary>
	public class SpawnPooledPrefabTrigger : VisBaseTrigger
	{
		[SerializeField]
		private PrefabManager pool;
		[SerializeField]
		private string prefabName;
		
		private Transform cachedTransform;
		
		
		
		private void Awake()
		{
			Assertion.AssertNotNull(pool);
			Assertion.AssertNotEmpty(prefabName);
			
			// Cached once, since the trigger's transform never changes identity.
			cachedTransform = transform;
		}
		
		
		public override void Start()
		{
			base.Start();
		}
		
		
		/// <summary>
		/// The trigger values are ignored. Each firing spawns exactly one instance.
		/// </summary>
		public override void OnTriggered(float current, float previous, float difference, float adjustedDifference) {
			Request();
		}
		
		
		/// <summary>
		/// Returns the instance so subclasses can adjust it further.
		/// </summary>
		protected GameObject Request()
		{
			
			GameObject self = pool.Request(prefabName);
			
			// It is imperative that this grab the transform AFTER the prefab
			// has been instantiated just in case it doesn't already exist
			// in the pool.
			Transform transform = self.transform;
			transform.position = cachedTransform.position;
			transform.rotation = cachedTransform.rotation;
	
			return self;
		}
		
		
		public PrefabManager Pool
		{
			get { return pool; }
			set { pool = value; }
		}
		
		
		public string PrefabName
		{
			get { return prefabName; }
			set { prefabName = value; }
		}
	}
}
