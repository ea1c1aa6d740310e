/*
 * Lazily created singleton that turns raw Unity input into three boolean readings, TouchDown,
 * TouchUp and FastForward, each backed by a delegate picked for the running platform when the
 * instance is first requested. The static isActive flag is read on every access, so setting it
 * false makes all readings return false without touching the delegates; SolvoRioManagerTask uses
 * it to block input while an overlay is shown.
 */
using UnityEngine;
using System;

/// <summary>
/// Platform-neutral input: touch on Android and iOS, left mouse button and left Ctrl on Windows,
/// macOS and any other platform.
/// </summary>
public class InputManager : MonoBehaviour
{
	private static InputManager _instance;
	public static InputManager instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("InputManager", typeof(InputManager));
				// The object survives scene loads, so the delegates are chosen once per run.
				DontDestroyOnLoad(go);
				_instance = go.GetComponent<InputManager>();

				// Any other platform reads the mouse and keyboard as on Windows.
				if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
				{
					_instance.InitForMobile();
				}
				else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
				{
					_instance.InitForWindows();
				}
				else if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
				{
					_instance.InitForMacOS();
				}
				else
				{
					_instance.InitForWindows();
				}
			}
			return _instance;
		}
    }

	public static bool isActive = true;

    /// <summary>
    /// Wraps a value-returning delegate; the struct constraint makes default(T) a plain value,
    /// false for bool, which is returned when input is inactive or no delegate was given.
    /// </summary>
    public class InputEvent<T> where T : struct
    {
        private event ValueDelegate valueDelegate;
        public InputEvent(ValueDelegate valueDelegate = null)
        {
            this.valueDelegate = valueDelegate;
        }

        public T value
        {
            get
            {
                if (isActive && valueDelegate != null)
                {
                    return valueDelegate();
                }
                return default(T);
            }
        }

        public delegate T ValueDelegate();
    }

    public InputEvent<Boolean> TouchDown;
    public InputEvent<Boolean> TouchUp;
	public InputEvent<Boolean> FastForward;
    
    private void InitForMobile()
    {
        // Only the first touch is checked, and only on the frame its phase is Began or Ended.
        TouchDown = new InputEvent<bool>(() => Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began);
        TouchUp = new InputEvent<bool>(() => Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended);
		FastForward = new InputEvent<bool>(() => false);
    }

    private void InitForWindows()
    {
		TouchDown = new InputEvent<bool>(() => Input.GetMouseButtonDown(0));
		TouchUp = new InputEvent<bool>(() => Input.GetMouseButtonUp(0));
		FastForward = new InputEvent<bool>(() => Input.GetKey(KeyCode.LeftControl));
	}

	private void InitForMacOS()
    {
		TouchDown = new InputEvent<bool>(() => Input.GetMouseButtonDown(0));
		TouchUp = new InputEvent<bool>(() => Input.GetMouseButtonUp(0));
		FastForward = new InputEvent<bool>(() => Input.GetKey(KeyCode.LeftControl));
	}
}
