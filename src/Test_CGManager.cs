/*
 * Test driver: Start loops "BGM_1", and left click or key 1, key 2 and key 3 play one of three
 * serialized CG identities through CGManager. The enter callback mutes the global volume and the
 * return callback sets it back to 1, each logging a line. A view transform also swings left and
 * right every frame.
 */
using UnityEngine;

public class Test_CGManager : MonoBehaviour
{
    [SerializeField]
    private string cgIdentity1 = "Template";
    [SerializeField]
    private string cgIdentity2 = "Template";
    [SerializeField]
    private string cgIdentity3 = "Template";

    void Start()
    {
        AudioManager.instance.Play("BGM_1", loop: true);
    }

    private void Update()
    {
        // Left click and key 1 share the first CG; there is no isOngoing check here, so a click
        // during a CG still calls CGManager.Call.
        if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Alpha1))
        {
            CGManager.Call(cgIdentity1, () =>
            {
                AudioManager.instance.globalVolume = 0f;
                Debug.Log("Enter");
            },
            () =>
            {
                AudioManager.instance.globalVolume = 1f;
                Debug.Log("Return");
            });
        }

        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            CGManager.Call(cgIdentity2, () =>
            {
                AudioManager.instance.globalVolume = 0f;
                Debug.Log("Enter");
            },
            () =>
            {
                AudioManager.instance.globalVolume = 1f;
                Debug.Log("Return");
            });
        }

        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            CGManager.Call(cgIdentity3, () =>
            {
                AudioManager.instance.globalVolume = 0f;
                Debug.Log("Enter");
            },
            () =>
            {
                AudioManager.instance.globalVolume = 1f;
                Debug.Log("Return");
            });
        }

        View();
    }

    [SerializeField]
    private Transform view;
    /// <summary>
    /// Starts false, so the first movement is to the left.
    /// </summary>
    private bool toRight;

    /// <summary>
    /// Moves 3 units per second in the transform's own space and turns around once localPosition.x
    /// passes 3 or -3, overshooting by up to one frame's step.
    /// </summary>
    private void View()
    {
        if (toRight)
        {
            view.Translate(Vector3.right * Time.deltaTime * 3f);
            if(view.localPosition.x > 3f)
            {
                toRight = false;
            }
        }
        else
        {
            view.Translate(Vector3.left * Time.deltaTime * 3f);
            if(view.localPosition.x < -3f)
            {
                toRight = true;
            }
        }
    }
}
