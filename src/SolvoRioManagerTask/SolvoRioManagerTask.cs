/*
 * Base for modal platform tasks that run one at a time on mobile. Begin<T> refuses off mobile or
 * while the static flag shared by all subclasses is set; otherwise it spawns a GameObject with T,
 * copies the options and calls OnBegin. End reports the result, clears the flag and runs OnEnd,
 * which destroys the object.
 */
using UnityEngine;

namespace SolvoRioManagerTask
{
	public abstract class SolvoRioManagerTask : MonoBehaviour
	{
		private static bool isInProgress = false;
		private System.Action<bool> callback;

		private bool enableInputBlock;
		private bool enableEndByEscapeInput;

		protected static bool Begin<T>(bool enableInputBlock, bool enableEndByEscapeInput, System.Action<bool> callback) where T : SolvoRioManagerTask
		{
            if (!Application.isMobilePlatform)
			{
                return false;
			}
			
			if (isInProgress)
			{
				return false;
			}
            isInProgress = true;

			SolvoRioManagerTask task = new GameObject(typeof(T).ToString(), typeof(T)).GetComponent<T>();
			task.enableInputBlock = enableInputBlock;
			task.enableEndByEscapeInput = enableEndByEscapeInput;
			task.callback = callback;
			task.OnBegin();

			return true;
		}

		protected void End(bool result)
		{
            // The callback runs before the flag clears, so starting another task from inside it
            // returns false.
            if (callback != null)
            {
                callback(result);
            }

			isInProgress = false;
            OnEnd();
		}

		protected virtual void OnBegin()
		{
			if (enableInputBlock)
			{
				UGUIUtility.isEventSystemEnabled = false;
				InputManager.isActive = false;
			}

			DontDestroyOnLoad(gameObject);
		}

		protected virtual void OnEnd()
		{
			if (enableInputBlock)
			{
				UGUIUtility.isEventSystemEnabled = true;
				InputManager.isActive = true;
			}

			Destroy(gameObject);
		}

		private void Update()
		{
			if (enableEndByEscapeInput)
			{
				if (Input.GetKeyDown(KeyCode.Escape))
				{
					End(false);
				}
			}
		}
	}
}
