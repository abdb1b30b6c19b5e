using System;
using System.Collections.Generic;

using UnityEngine;

namespace Game
{
	/// <summary>
	/// Runs its actions once in a frame where a mouse press or a touch begins inside the object's
	/// box collider, in x and y.
	/// </summary>
	[RequireComponent(typeof(InputProcessor))]
	public class BoundedTouchRoutines : MonoBehaviour
	{
		// Made here, not in Awake, so components woken earlier can already add their actions.
		private readonly List<Action> touchedInsideActions = new List<Action>();

		private InputProcessor processor;
		private BoxCollider box;

		private void Awake()
		{
			box = GetComponent<BoxCollider>();
			Assertion.AssertNotNull(box);

			processor = GetComponent<InputProcessor>();
			processor.SetInputProcess(ProcessInput);
		}

		public void AddTouchedInsideAction(Action action)
		{
			touchedInsideActions.Add(action);
		}

		private void ProcessInput()
		{
			bool touchedInside = Input.GetMouseButtonDown(0) && IsInside(Input.mousePosition);

			Touch[] touches = Input.touches;
			for(int i = 0; i < touches.Length && !touchedInside; i++)
			{
				touchedInside = touches[i].phase == TouchPhase.Began
					&& IsInside(new Vector3(touches[i].position.x, touches[i].position.y, 0f));
			}

			if(!touchedInside)
			{
				return;
			}

			for(int i = 0; i < touchedInsideActions.Count; i++)
			{
				touchedInsideActions[i]();
			}
		}

		private bool IsInside(Vector3 screenPoint)
		{
			Vector3 point = processor.ReferenceCamera.ScreenToWorldPoint(screenPoint);
			Vector3 scale = transform.localScale;
			Vector3 position = transform.position;

			float centerX = position.x + box.center.x * scale.x;
			float centerY = position.y + box.center.y * scale.y;
			float halfWidth = Mathf.Abs(box.size.x * scale.x) / 2f;
			float halfHeight = Mathf.Abs(box.size.y * scale.y) / 2f;

			return Mathf.Abs(point.x - centerX) <= halfWidth && Mathf.Abs(point.y - centerY) <= halfHeight;
		}
	}
}
