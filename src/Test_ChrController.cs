/*
 * Drives a character preview from keyboard and mouse input. Each frame, Update checks for key and
 * button presses and stores the chosen character, body, headwear, body animation, face animation
 * and eye-direction flag in fields. Refresh then passes all six values to
 * ChrController.Player.Set. Every change goes through Set, SetFaceAnimation or ReverseEye, which
 * update only their own fields before resending the whole set, so the fields act as shared state
 * and earlier choices carry over. An optional TextMesh shows the last face animation name.
 */
using UnityEngine;

public class Test_ChrController : MonoBehaviour
{
    /// <summary>
    /// These hold the current selection sent on each Refresh. They start as null, and the flag as
    /// false, until a Set call, so a face key or right click before any number or F key sends null
    /// names.
    /// </summary>
    private string _chr;
    private string _body;
    private string _headwear;
    private string _bodyAni;
    private string _faceAni;
    private bool _isEyeDirReversed;

    /// <summary>
    /// Optional label; when it is left unassigned, SetFaceAnimation skips updating it.
    /// </summary>
    [SerializeField] private TextMesh Text_FaceAnimation;

    private void Update()
    {
        // Each check is independent, so several keys pressed in one frame all apply in order, each
        // with its own Refresh, and the last one wins. For example, Alpha1 and Alpha2 together
        // leave TestBody2.
        if (Input.GetKeyDown(KeyCode.Alpha1)) 
        {
            this.Set("Test", "TestBody1", "TestHeadwear1", "Idle", "Neutral_Idle");
        }
        if (Input.GetKeyDown(KeyCode.Alpha2)) 
        {
            this.Set("Test", "TestBody2", "TestHeadwear1", "Idle", "Neutral_Idle");
        }
        if (Input.GetKeyDown(KeyCode.Alpha3)) 
        {
            this.Set("Test", "TestBody1", "TestHeadwear2", "Idle", "Neutral_Idle");
        }
        if (Input.GetKeyDown(KeyCode.Alpha4)) 
        {
            this.Set("Test", "TestBody2", "TestHeadwear2",  "Idle", "Neutral_Idle");
        }

        if (Input.GetKeyDown(KeyCode.F1))
        {
            this.Set("Player", "BeachShirt", "Default", "Idle", "Neutral_Idle");
        }
        if (Input.GetKeyDown(KeyCode.F2))
        {
            this.Set("Leo", "Vest", "Default", "Idle", "Neutral_Idle");
        }
        if (Input.GetKeyDown(KeyCode.F3))
        {
            this.Set("Matt", "TShirt", "Default", "Idle", "Neutral_Idle");
        }
        if (Input.GetKeyDown(KeyCode.F4))
        {
            this.Set("Kyle", "TShirt", "Default", "Idle", "Neutral_Idle");
        }
        if (Input.GetKeyDown(KeyCode.F5))
        {
            this.Set("K", "Shirt", "Default", "Idle", "Neutral_Idle");
        }
        // Escape sets an empty character name with plain placeholder strings for the other parts.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            this.Set(string.Empty, "1", "2", "3", "4");
        }

        if (Input.GetKeyDown(KeyCode.A)) { SetFaceAnimation("Happy_Excited"); }
        if (Input.GetKeyDown(KeyCode.B)) { SetFaceAnimation("Happy_Laugh"); }
        if (Input.GetKeyDown(KeyCode.C)) { SetFaceAnimation("Happy_Naughty"); }
        if (Input.GetKeyDown(KeyCode.D)) { SetFaceAnimation("Happy_Smile"); }
        if (Input.GetKeyDown(KeyCode.E)) { SetFaceAnimation("Neutral_Awkward"); }
        if (Input.GetKeyDown(KeyCode.F)) { SetFaceAnimation("Neutral_Confused"); }
        if (Input.GetKeyDown(KeyCode.G)) { SetFaceAnimation("Neutral_Cute"); }
        if (Input.GetKeyDown(KeyCode.H)) { SetFaceAnimation("Neutral_Idle"); }
        if (Input.GetKeyDown(KeyCode.I)) { SetFaceAnimation("Neutral_Sarcasm"); }
        if (Input.GetKeyDown(KeyCode.J)) { SetFaceAnimation("Neutral_Serious"); }
        if (Input.GetKeyDown(KeyCode.K)) { SetFaceAnimation("Neutral_Shock"); }
        if (Input.GetKeyDown(KeyCode.L)) { SetFaceAnimation("Neutral_Shy"); }
        if (Input.GetKeyDown(KeyCode.M)) { SetFaceAnimation("Neutral_Sleepy"); }
        if (Input.GetKeyDown(KeyCode.N)) { SetFaceAnimation("Neutral_Sorry"); }
        if (Input.GetKeyDown(KeyCode.O)) { SetFaceAnimation("Neutral_Thinking"); }
        if (Input.GetKeyDown(KeyCode.P)) { SetFaceAnimation("Unhappy_Clenching"); }
        if (Input.GetKeyDown(KeyCode.Q)) { SetFaceAnimation("Unhappy_Despise"); }
        if (Input.GetKeyDown(KeyCode.R)) { SetFaceAnimation("Unhappy_Dis"); }
        if (Input.GetKeyDown(KeyCode.S)) { SetFaceAnimation("Unhappy_Frown"); }
        if (Input.GetKeyDown(KeyCode.T)) { SetFaceAnimation("Unhappy_Mad"); }
        if (Input.GetKeyDown(KeyCode.U)) { SetFaceAnimation("Unhappy_Sad"); }
        if (Input.GetKeyDown(KeyCode.V)) { SetFaceAnimation("Unhappy_Scared"); }
        if (Input.GetKeyDown(KeyCode.W)) { SetFaceAnimation("Unhappy_Swear"); }

        // A left click calls the player directly and bypasses Refresh, so no stored field changes.
        if (Input.GetMouseButtonDown(0))
        {
            ChrController.Player.PlaySocketAnimation_OnChrSpeak();
        }
        if (Input.GetMouseButtonDown(1))
        {
            ReverseEye();
        }
    }

    private void Refresh()
    {
        ChrController.Player.Set(this, _chr, _body, _headwear, _bodyAni, _faceAni, _isEyeDirReversed);
    }

    private void Set(string chr, string body, string headwear, string bodyAni, string faceAni)
    {
        _chr = chr;
        _body = body;
        _headwear = headwear;
        _bodyAni = bodyAni;
        _faceAni = faceAni;
        this.Refresh();
    }

    private void ReverseEye()
    {
        _isEyeDirReversed = !_isEyeDirReversed;
        this.Refresh();
    }

    /// <summary>
    /// Only the face field changes; the character, clothes, body animation and eye flag keep their
    /// last values and are resent.
    /// </summary>
    private void SetFaceAnimation(string faceAni)
    {
        _faceAni = faceAni;
        this.Refresh();
        if (this.Text_FaceAnimation != null)
        {
            this.Text_FaceAnimation.text = faceAni;
        }
    }
}
