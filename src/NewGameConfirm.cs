/*
 * Holds a three-way answer that NewGameManager polls; enabling resets it to Confirming, and the
 * two public methods record the choice.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class NewGameConfirm : MonoBehaviour
{
    public enum State
    {
        Confirming, Confirm, Refuse
    }
    public State state { get; private set; }
    private void OnEnable()
    {
        state = State.Confirming;
    }
    public void SetStateConfirm()
    {
        state = State.Confirm;
    }
    public void SetStateRefuse()
    {
        state = State.Refuse;
    }
}
