/*
 * Runs a paged character picker with four slots. Awake wraps four child buttons in
 * CharacterSelectionButton objects and wires the page-turn arrows. Setting currentPage refreshes
 * the arrows and calls OnPageTurn, which fills each slot from GameConfig with a playable
 * character, an unavailable poster or nothing. Clicking an unlocked slot publishes
 * characterIdentity, while clicking a locked one starts a story purchase and rebuilds the page if
 * it succeeds. Each frame, Update eases every slot's material "_Size" toward 1 when the slot is
 * selected or hovered and toward 0 otherwise, and OnEnable calls Reset to clear the choice and
 * return to page 0.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class CharacterSelectionManager : MonoBehaviour
{
    /// <summary>
    /// Stays null until a playable slot is clicked; NewGameManager polls it for a non-empty value.
    /// </summary>
    public string characterIdentity { get; private set; }

    /// <summary>
    /// Goes through the currentPage setter rather than the field, so the arrows and all four slots
    /// are rebuilt even when the page is already 0.
    /// </summary>
    public void Reset()
    {
        characterIdentity = null;
        currentPage = 0;
    }

    [Serializable]
    public class CharacterSelectionButton
    {
        /// <summary>
        /// Sound listeners are attached once here and stay for the button's life, while click-up
        /// listeners are replaced on every Init.
        /// </summary>
        public CharacterSelectionButton(CharacterSelectionManager theCharacterSelectionManager, SelectableEX theButton)
        {
            this.theCharacterSelectionManager = theCharacterSelectionManager;
            this.theButton = theButton;

            theButton.OnClickDown.AddListener(() =>
            {
                AudioManager.instance.PlayUISFX("UI/ButtonConfirm");
            });
            theButton.OnHoverBegin.AddListener(() =>
            {
                AudioManager.instance.PlayUISFX("UI/ButtonHighlight");
            });
        }

        private CharacterSelectionManager theCharacterSelectionManager;
        private SelectableEX theButton;
        private bool isSelected;

        /// <summary>
        /// The unlock key is the identity plus "_MainStory": an identity "A" checks "A_MainStory",
        /// the same story identity NewGameManager puts into the new save.
        /// </summary>
        public void Init(GameConfig.CharacterConfig characterConfig)
        {
            isSelected = false;
            //Init background image
            theMaterial.SetTexture("_Texture", characterConfig.characterSelectionPoster);
            //Set click event
            theButton.interactable = true;
            // Init runs on every page turn, so without this clear a reused slot would keep the
            // previous character's handlers and fire several of them.
            theButton.OnClickUpAndHover.RemoveAllListeners();

            string storyIdentity = characterConfig.characterIdentity + "_MainStory";
            if (StoryUnlockManager.CheckStoryUnlock(storyIdentity))
            {
                //Unlock available
                theMaterial.SetFloat("_Locked", 0f);
                // Every slot's flag is cleared before this one is set, so at most one slot is
                // drawn as selected.
                theButton.OnClickUpAndHover.AddListener(() => {
                    foreach (CharacterSelectionButton button in theCharacterSelectionManager.characterSelectionButtons)
                        button.isSelected = false;
                    isSelected = true;
                    theCharacterSelectionManager.characterIdentity = characterConfig.characterIdentity;
                });
            }
            else
            {
                //Unlock isn't available yet
                theMaterial.SetFloat("_Locked", 1f);
                theButton.OnClickUpAndHover.AddListener(() =>
                {
                    // On a false result nothing changes and the slot stays locked with its
                    // purchase handler.
                    IAPBridge.IAP_Story(storyIdentity, (bool result) =>
                    {
                        if (result)
                        {
                            AudioManager.instance.PlayUISFX("UI/Hint");
                            // After a successful purchase the current page is rebuilt, so the slot
                            // now passes the unlock check and becomes selectable.
                            theCharacterSelectionManager.OnPageTurn(theCharacterSelectionManager.currentPage);
                        }
                    });
                });
            }
        }

        /// <summary>
        /// Shows a poster for a character that cannot be picked; with the button non-interactable,
        /// Update never grows it on hover.
        /// </summary>
        public void Init(Texture unavailableCharacterPoster)
        {
            isSelected = false;
            //Init background image
            theMaterial.SetTexture("_Texture", unavailableCharacterPoster);
            //Unlock isn't available yet
            theMaterial.SetFloat("_Locked", 0f);
            //Set click event
            theButton.interactable = false;
        }

        /// <summary>
        /// Blanks a slot that lies past every configured entry.
        /// </summary>
        public void Init()
        {
            isSelected = false;
            //Init background image
            theMaterial.SetTexture("_Texture", null);
            //Unlock isn't available yet
            theMaterial.SetFloat("_Locked", 0f);
            //Set click event
            theButton.interactable = false;
        }

        /// <summary>
        /// This is a plain serializable class, so the manager's Update calls it. Lerp uses t =
        /// deltaTime*10: at 60 fps t is about 0.167, so each frame closes about a sixth of the
        /// remaining gap, and Mathf.Lerp clamps t to 1 at very low frame rates.
        /// </summary>
        public void Update()
        {
            if (isSelected)
            {
                LerpMaterial(1f, Time.deltaTime * 10f);
            }
            else
            {
                LerpMaterial((theButton.interactableInHierarchy && theButton.isHover) ? 1 : 0, Time.deltaTime * 10f);
            }
        }

        private Material _theMaterial;
        /// <summary>
        /// On first access, replaces the Image's material with a copy, so this slot's _Texture,
        /// _Locked and _Size writes don't change the material shared by other slots.
        /// </summary>
        private Material theMaterial
        {
            get
            {
                if (_theMaterial == null)
                {
                    Image image = theButton.GetComponent<Image>();
                    image.material = new Material(image.material);
                    _theMaterial = image.material;
                }
                return _theMaterial;
            }
        }

        private void ResetMaterial()
        {
            theMaterial.SetFloat("_Size", 0f);
        }

        private void LerpMaterial(float size, float speed)
        {
            theMaterial.SetFloat("_Size", Mathf.Lerp(theMaterial.GetFloat("_Size"), size, speed));
        }
    }

    /// <summary>
    /// The order follows the children _1 to _4; slot i shows entry 4*page+i.
    /// </summary>
    private CharacterSelectionButton[] characterSelectionButtons;

    /// <summary>
    /// Each transform.Find path must exist; a missing child returns null and the chained
    /// GetComponent throws.
    /// </summary>
    private void Awake()
    {
        characterSelectionButtons = new CharacterSelectionButton[]
        {
            new CharacterSelectionButton(this, transform.Find("_CharacterSelectionButtons/_1").GetComponent<SelectableEX>()),
            new CharacterSelectionButton(this, transform.Find("_CharacterSelectionButtons/_2").GetComponent<SelectableEX>()),
            new CharacterSelectionButton(this, transform.Find("_CharacterSelectionButtons/_3").GetComponent<SelectableEX>()),
            new CharacterSelectionButton(this, transform.Find("_CharacterSelectionButtons/_4").GetComponent<SelectableEX>()),
        };


        AwakeForPageTurning();
    }

    private void Update()
    {
        for(int i = 0; i < characterSelectionButtons.Length; i++)
        {
            characterSelectionButtons[i].Update();
        }
    }

    private void OnEnable()
    {
        Reset();
    }

    private int _currentPage;

    /// <summary>
    /// Indexes below characterCount are playable, the next unavailableCharacterCount are posters,
    /// and the rest are empty. With 5 playable and 2 unavailable, page 1 covers indexes 4 to 7:
    /// character 4, poster 0, poster 1, then an empty slot.
    /// </summary>
    private void OnPageTurn(int page)
    {
        int characterCount = GameConfig.GetCharacterCount();
        int unavailableCharacterCount = GameConfig.GetUnavailableCharacterCount();
        for (int i = 0; i < characterSelectionButtons.Length; i++)
        {
            CharacterSelectionButton button = characterSelectionButtons[i];

            int index = 4 * page + i;
            if (index < characterCount)
            {
                button.Init(GameConfig.GetCharacterConfig(index));
            }
            else if (index < characterCount + unavailableCharacterCount)
            {
                button.Init(GameConfig.GetUnavailableCharacterPoster(index - characterCount));
            }
            else
            {
                button.Init();
            }
        }
    }

    /// <summary>
    /// The setter has no bounds check; it stays in range only because the arrows are disabled at
    /// the first and last page.
    /// </summary>
    private int currentPage
    {
        get
        {
            return _currentPage;
        }
        set
        {
            _currentPage = value;
            RefreshPageTurningButtons();
            OnPageTurn(value);
        }
    }

    private SelectableEX buttonNextPage;
    private SelectableEX buttonPreviousPage;
    private Animation aniPageTurning;

    /// <summary>
    /// Stopping before Play restarts the turn animation from its start when the page is turned
    /// mid-animation.
    /// </summary>
    private void AwakeForPageTurning()
    {
        aniPageTurning = transform.Find("_CharacterSelectionButtons").GetComponent<Animation>();

        buttonNextPage = transform.Find("_BottomUI/_ButtonNextPage").GetComponent<SelectableEX>();
        buttonPreviousPage = transform.Find("_BottomUI/_ButtonPreviousPage").GetComponent<SelectableEX>();

        buttonNextPage.OnClickUpAndHover.AddListener(() => {
            aniPageTurning.Stop();
            aniPageTurning.Play();
            currentPage++;
        });
        buttonPreviousPage.OnClickUpAndHover.AddListener(() => {
            aniPageTurning.Stop();
            aniPageTurning.Play();
            currentPage--;
        });
    }

    private void RefreshPageTurningButtons()
    {
        // The last page index is (total-1)/4 with integer division: 7 or 8 entries give 1, 9 give
        // 2, and 0 entries give (0-1)/4 = 0 because C# truncates toward zero.
        if (currentPage < (GameConfig.GetCharacterCount() + GameConfig.GetUnavailableCharacterCount() - 1) / 4)
        {
            buttonNextPage.interactable = true;
            buttonNextPage.image.color = Color.white;
        }
        else
        {
            buttonNextPage.interactable = false;
            buttonNextPage.image.color = Color.gray;
        }
        if (currentPage != 0)
        {
            buttonPreviousPage.interactable = true;
            buttonPreviousPage.image.color = Color.white;
        }
        else
        {
            buttonPreviousPage.interactable = false;
            buttonPreviousPage.image.color = Color.gray;
        }

        // When everything fits on one page, both arrows are hidden instead of shown grey.
        if (!buttonNextPage.interactable && !buttonPreviousPage.interactable)
        {
            buttonNextPage.gameObject.SetActive(false);
            buttonPreviousPage.gameObject.SetActive(false);
        }
        else
        {
            buttonNextPage.gameObject.SetActive(true);
            buttonPreviousPage.gameObject.SetActive(true);
        }
    }
}
