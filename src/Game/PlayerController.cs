/*
 * Places the player at the origin at each run start and moves its visible model sideways between
 * lanes, all driven by game signals. Awake registers query resolvers for the root transform and
 * the camera, and subscribes to lane-change, song-start and level-select signals. OnDestroy
 * removes each of these by the same key or handler. Forward motion is handed to the movement
 * behaviour, while a lane change edits only the view object's x coordinate.
 */
using UnityEngine;
using Common.Query;
using Common.Signal;

namespace Game
{
	public class PlayerController : MonoBehaviour
	{
		[SerializeField]
		private GameObject playerView;
		[SerializeField]
		private Camera playerCamera;
		[SerializeField]
		private PlayerMovementBehavior movement;
	
		/// <summary>
		/// The root transform is zeroed on each run start and is returned by the
		/// ResolvePlayerTransform query.
		/// </summary>
		private Transform cachedTransform;
		/// <summary>
		/// This is null until the first lane change, so the first CHANGE_LANE signal always moves
		/// the view.
		/// </summary>
		private Transform currentLaneTransform;
		private Transform playerViewTransform;
	
		/// <summary>
		/// StartRun activates one of these two objects and deactivates the other.
		/// </summary>
		[SerializeField]
		private GameObject BriredexRun01;
	
		[SerializeField]
		private GameObject BriredexRun02;
	
		private void Awake()
		{
			cachedTransform = transform;
			Assertion.AssertNotNull(playerView);
			playerViewTransform = playerView.transform;
	
			Assertion.AssertNotNull(movement);
		
			// The resolvers read the fields at query time, and cachedTransform is assigned above
			// before they are registered.
			QuerySystem.RegisterResolver("ResolvePlayerTransform", (request, result) => {
				result.Set(cachedTransform);
			});
			
			QuerySystem.RegisterResolver("ResolvePlayerCamera", (request, result) => {
				result.Set(playerCamera);
			});
			
			GameSignals.CHANGE_LANE.AddListener(ChangeLane);

			GameSignals.SONG_READY_STARTED.AddListener(StartRun);

			GameSignals.OPEN_LEVEL_SELECT.AddListener(StopRun);
		}
		
		private void OnDestroy()
		{
			QuerySystem.RemoveResolver("ResolvePlayerTransform");
			QuerySystem.RemoveResolver("ResolvePlayerCamera");
			GameSignals.CHANGE_LANE.RemoveListener(ChangeLane);
			GameSignals.SONG_READY_STARTED.RemoveListener(StartRun);
			GameSignals.OPEN_LEVEL_SELECT.RemoveListener(StopRun);
		}

		private void StartRun(ISignalParameters parameters)
		{
			// Random.value lies in [0,1], so each run object is picked about half the time.
			if(Random.value < 0.5f)
			{
				BriredexRun01.SetActive(true);
				BriredexRun02.SetActive(false);
			}
			else
			{
				BriredexRun02.SetActive(true);
				BriredexRun01.SetActive(false);
			}

			// This is zeroed before movement.Run, which tweens from the zero vector.
			cachedTransform.position = VectorUtils.ZERO;
			movement.Run();
		}

		private void StopRun(ISignalParameters parameters)
		{
			movement.Stop();
		}
	
		private void ChangeLane(ISignalParameters parameters)
		{
			// The cast expects a Transform stored under the key "Transform".
			Transform laneTransform = (Transform) parameters.GetParameter("Transform");
			// Repeated signals for the same lane return here and leave the view untouched.
			if (laneTransform == currentLaneTransform)
				return;
			
			// Only x is replaced. For example, a view at (0,1,5) and a lane at x=2 give (2,1,5).
			Vector3 playerPos = playerViewTransform.position;
			playerPos.x = laneTransform.position.x;
			playerViewTransform.position = playerPos;			
			currentLaneTransform = laneTransform;
		}
	}
}
