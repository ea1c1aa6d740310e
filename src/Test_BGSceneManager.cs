/*
 * Test helper: keys 1 to 5 call BGSceneManager.Call with the matching serialized background name;
 * each key is checked on its own, so keys pressed in the same frame each make a call in order 1 to
 * 5.
 */
using UnityEngine;

public class Test_BGSceneManager : MonoBehaviour
{
    [SerializeField]
    private string BGName_1;
    [SerializeField]
    private string BGName_2;
    [SerializeField]
    private string BGName_3;
    [SerializeField]
    private string BGName_4;
    [SerializeField]
    private string BGName_5;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            BGSceneManager.Call(BGName_1);
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            BGSceneManager.Call(BGName_2);
        }
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            BGSceneManager.Call(BGName_3);
        }
        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            BGSceneManager.Call(BGName_4);
        }
        if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            BGSceneManager.Call(BGName_5);
        }
    }
}
