/*
 * Runs the whole new-game flow in one coroutine: name input, then a loop of character selection
 * and confirmation until the player confirms, then a fade-out that builds a save and starts the
 * game. Each step switches the AnimatedCanvas page and waits by polling another component's public
 * state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class NewGameManager : MonoBehaviour
{
    [SerializeField]
    private PlayerNameInputManager thePlayerNameInputManager;

    [SerializeField]
    private CharacterSelectionManager theCharacterSelectionManager;

    [SerializeField]
    private NewGameConfirm theNewGameConfirm;

    private AnimatedCanvas _ui;
    private AnimatedCanvas ui
    {
        get
        {
            if (_ui == null)
            {
                _ui = GetComponent<AnimatedCanvas>();
            }
            return _ui;
        }
    }

    public void CreateNewGame()
    {
        // A second call restarts the flow from name input instead of running two flows side by
        // side.
        StopAllCoroutines();
        StartCoroutine(Coroutine_CreateNewGame());
    }

    private IEnumerator Coroutine_CreateNewGame()
    {
        ui.Page("NameInput");
        yield return new WaitUntil(() => {
            return !string.IsNullOrEmpty(thePlayerNameInputManager.playerName);
        });

        while (true)
        {
            ui.Page("CharacterSelection");
            // Clears the previous round's identity; without it, the wait after a refusal would
            // pass at once with the old choice.
            theCharacterSelectionManager.Reset();
            yield return new WaitUntil(() => {
                return !string.IsNullOrEmpty(theCharacterSelectionManager.characterIdentity);
            });

            ui.Page("NewGameConfirm");
            // The state goes back to Confirming only in NewGameConfirm.OnEnable, so this wait
            // depends on the confirm page being enabled again each round.
            yield return new WaitWhile(() =>
            {
                return theNewGameConfirm.state == NewGameConfirm.State.Confirming;
            });

            if (theNewGameConfirm.state == NewGameConfirm.State.Refuse)
            {
                continue;
            }
            else if (theNewGameConfirm.state == NewGameConfirm.State.Confirm)
            {
                break;
            }
        }

        // Interaction is blocked for the fade; the save is built in the fade callback from the
        // identity and name held at that moment.
        ui.isInteractable = false;

        ScreenFade.FadeOut(1f, false, () =>
        {
            SaveDataGOG saveData = new SaveDataGOG(
                characterIdentity: theCharacterSelectionManager.characterIdentity,
                storyIdentity: theCharacterSelectionManager.characterIdentity + "_MainStory",
                language: LocalizationMananger.GetCurrentLanguage(),
                playerName: thePlayerNameInputManager.playerName);

            System.Collections.Hashtable param = new System.Collections.Hashtable();
            param.Add("StoryLogName", saveData.storyLogName);
            AnalySDKController.trackEvent("SecondTest_NewStory", param);

            MainManager.StartGame(saveData);
        });
    }
}
