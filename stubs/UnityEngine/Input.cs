// Engine stand-in: keyboard, mouse and touch, fed by the host a frame at a time.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		internal static readonly List<(KeyCode key, bool down)> pending = new List<(KeyCode, bool)>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
		static bool touchEnded;

		public static Vector3 mousePosition { get; internal set; }

		internal static void BeginFrame()
		{
			down.Clear();
			up.Clear();
			touchEnded = false;
			foreach ((KeyCode key, bool press) in pending)
			{
				if (press && held.Add(key))
					down.Add(key);
				else if (!press && held.Remove(key))
				{
					up.Add(key);
					touchEnded |= key == KeyCode.Mouse0;
				}
			}
			pending.Clear();
		}

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetMouseButton(int button) { return held.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return down.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return up.Contains(KeyCode.Mouse0 + button); }

		public static int touchCount
		{
			get { return Application.isMobilePlatform && (held.Contains(KeyCode.Mouse0) || touchEnded) ? 1 : 0; }
		}

		public static Touch GetTouch(int index)
		{
			TouchPhase phase = down.Contains(KeyCode.Mouse0) ? TouchPhase.Began : (touchEnded ? TouchPhase.Ended : TouchPhase.Stationary);
			return new Touch { fingerId = 0, position = mousePosition, phase = phase };
		}
	}
}
