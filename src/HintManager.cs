/*
 * Shows a one-line hint by replacing the text of a child Text and restarting this object's
 * Animation, through a static call that uses the last instance to run Awake.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Animation))]
public class HintManager : MonoBehaviour
{

	static HintManager instance;

	Animation theAnimation;
	Text theText;

	void Awake()
	{
		instance = this;
		theAnimation = GetComponent<Animation>();
		theText = GetComponentInChildren<Text>();
	}

	public static void Set(string hint)
	{
		// Null or empty hints are ignored, so the current text and animation stay unchanged.
		if (!string.IsNullOrEmpty(hint))
		{
			instance.theAnimation.Stop();
			instance.theAnimation.Play();
			instance.theText.text = hint;
		}
	}

}
