/*
 * Keeps the first instance's GameObject across scene loads, destroys later duplicates at once, and
 * reports a start event.
 */
using UnityEngine;

public class DDOL : MonoBehaviour {
    private static DDOL instance;

    void Awake() {
        if (instance)
            DestroyImmediate(gameObject);
        else {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    // Use this for initialization
    void Start() {
        AnalySDKController.trackEvent("SecondTest_StartApp", null);
    }
}
