// Stands in for the engine's Input (keys, mouse button 0, touches), Touch, TouchPhase and KeyCode; the host sets a frame's input.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		private static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();
		private static bool s_mouseDown;
		private static bool s_mouseHeld;
		private static bool s_mouseUp;
		private static Touch[] s_touches = new Touch[0];

		/// <summary>
		/// Stays where the host last put it.
		/// </summary>
		public static Vector3 mousePosition { get; internal set; }

		public static Touch[] touches
		{
			get { return (Touch[])s_touches.Clone(); }
		}

		public static int touchCount
		{
			get { return s_touches.Length; }
		}

		/// <summary>
		/// Past the touch count this throws, as the engine does.
		/// </summary>
		public static Touch GetTouch(int index)
		{
			if (index < 0 || index >= s_touches.Length)
			{
				throw new System.ArgumentException("Index out of bounds.");
			}
			return s_touches[index];
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return s_keysDown.Contains(key);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && s_mouseDown;
		}

		/// <summary>
		/// True while held, including the frame of the press.
		/// </summary>
		public static bool GetMouseButton(int button)
		{
			return button == 0 && (s_mouseHeld || s_mouseDown);
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && s_mouseUp;
		}

		/// <summary>
		/// Host: the key goes down during the next frame.
		/// </summary>
		public static void SetKeyDown(KeyCode key)
		{
			s_keysDown.Add(key);
		}

		/// <summary>
		/// Host: mouse button 0 for the next frame; the position stays afterwards.
		/// </summary>
		public static void SetMouse(Vector3 position, bool down, bool held, bool up)
		{
			mousePosition = position;
			s_mouseDown = down;
			s_mouseHeld = held;
			s_mouseUp = up;
		}

		/// <summary>
		/// Host: the touches of the next frame.
		/// </summary>
		public static void SetTouches(params Touch[] touches)
		{
			s_touches = (Touch[])touches.Clone();
		}

		internal static void Clear()
		{
			s_keysDown.Clear();
			s_mouseDown = false;
			s_mouseHeld = false;
			s_mouseUp = false;
			s_touches = new Touch[0];
		}
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public enum KeyCode
	{
		Space = 32,
		D = 100,
		F = 102,
		J = 106,
		K = 107,
		X = 120
	}
}
