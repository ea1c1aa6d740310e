/*
 * Builds the whole title scene in code. It first creates the shared objects and a camera, then a
 * canvas that holds TitleManager and three pages: menu, gallery and more information. An
 * AnimatedCanvas switches between those pages by name. BuildNewGame and BuildGallery each build
 * their own component tree and return its manager, which Build then hands to the menu buttons and
 * to TitleManager. titleUI is made before those builders because their open and close actions
 * capture it. Each manager must also exist before a button takes one of its methods.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Scenes.Kit;

namespace Scenes
{
    internal static class Title
    {
        public static void Build()
        {
            Audio();
            Events();
            Camera titleCam = Camera();
            Obj("DDOL", null, typeof(DDOL), typeof(AnalySDKController));
            CG();

            // Every later page, manager and button is placed under this canvas, which also carries
            // TitleManager.
            Transform canvas = Canvas("Canvas").transform;
            TitleManager titleManager = canvas.gameObject.AddComponent<TitleManager>();

            GameObject menu = Element("_Menu", canvas);
            GameObject gallery = Element("_Gallery", canvas);
            GameObject moreInformation = Element("_MoreInformation", canvas);
            canvas.gameObject.AddComponent<CanvasGroup>();
            // Pages takes each page name followed by its object, except Empty, which comes last
            // with no object; the Page calls below switch pages by these same strings.
            AnimatedCanvas titleUI = Pages(canvas.gameObject, "Menu", menu, "Gallery", gallery, "MoreInformation", moreInformation, "Empty");

            // Built before the menu buttons, which take newGame and sl methods as delegates;
            // creating a delegate from a method of a null reference throws, so this order matters.
            NewGameManager newGame = BuildNewGame(canvas, titleUI);
            // SaveLoad gets two actions: one switches the title to Empty, the other back to Menu.
            SLInterface sl = SaveLoad(canvas, () => titleUI.Page("Empty"), () => titleUI.Page("Menu"));
            GalleryManager galleryManager = BuildGallery(gallery, titleUI, titleCam);
            Set(titleManager, "galleryManager", galleryManager);

            // Starts the new-game flow and switches the title to Empty, which has no object of its
            // own.
            Button("_NewGame", menu.transform, "新遊戲", newGame.CreateNewGame, () => titleUI.Page("Empty"));
            Button("_Load", menu.transform, "讀取進度", sl.OpenLoadInterface);
            Button("_Gallery", menu.transform, "展廳", galleryManager.OpenGallery);
            // Made without a click action; its click is wired to settings.ReverseBGMEnabled below,
            // and its _On and _Off labels are handed to the settings component.
            Button music = Button("_Music", menu.transform, "音樂");
            GameSettingsInterface settings = music.gameObject.AddComponent<GameSettingsInterface>();
            Set(settings, "displayBGMEnabled", Label("_On", music.transform, "開").gameObject);
            Set(settings, "displayBGMDisabled", Label("_Off", music.transform, "關").gameObject);
            Wire(settings, "onBGMEnabledValueChanged", titleManager.TryPlayBGM);
            StandIn.Inspector.Wire(music.onClick, settings.ReverseBGMEnabled);
            Button("_MoreInformation", menu.transform, "更多資訊", () => titleUI.Page("MoreInformation"));
            Button("_Exit", menu.transform, "離開", titleManager.Exit);

            MoreInfomationInterface more = moreInformation.AddComponent<MoreInfomationInterface>();
            GameObject mask = UI("_Mask", moreInformation.transform, typeof(VerticalFadeMask));
            ((RectTransform)mask.transform).sizeDelta = new Vector2(800, 600);
            // VerticalFadeMask.Apply takes its fade edges from the mask's rect, so with 800 by 600
            // at unit scale and a centred pivot they sit 300 above and 300 below its centre.
            Label("_Text", mask.transform, "試玩版\n感謝你的遊玩");
            Set(more, "verticalFadeMask", mask.GetComponent<VerticalFadeMask>());
            Set(more, "isVerticalFadeMaskRefreshEnabled", true);
            Button("_Close", moreInformation.transform, "關閉", () => titleUI.Page("Menu"));
        }

        static NewGameManager BuildNewGame(Transform canvas, AnimatedCanvas titleUI)
        {
            GameObject root = UI("NewGame", canvas, typeof(CanvasGroup));
            NewGameManager manager = root.AddComponent<NewGameManager>();

            GameObject nameInput = Element("_NameInput", root.transform);
            PlayerNameInputManager names = nameInput.AddComponent<PlayerNameInputManager>();
            Transform window = UI("_Window", nameInput.transform).transform;
            Label("_Prompt", window, "請輸入你的名字");
            InputField field = UI("_NameInputField", window, typeof(Image), typeof(InputField)).GetComponent<InputField>();
            field.textComponent = Label("_Text", field.transform, string.Empty);
            SelectableEX confirm = ExButton("_NameConfirmButton", window, "確定");
            // The confirm button starts at alpha 0.1 and not interactable, through a CanvasGroup
            // of its own.
            CanvasGroup confirmGroup = confirm.gameObject.AddComponent<CanvasGroup>();
            confirmGroup.alpha = 0.1f;
            confirmGroup.interactable = false;
            Label("_InvalidNameWarning", window, "這個名字不能使用");
            Set(names, "npcNames", new SerializedStringList { list = new List<string> { "Matt", "Jack", "Roy", "Sam", "Leo" } });
            Set(names, "sensitiveWords", new SerializedStringList { list = new List<string> { "fuck", "shit", "admin" } });

            GameObject selection = Element("_CharacterSelection", root.transform);
            CharacterSelectionManager characters = selection.AddComponent<CharacterSelectionManager>();
            Transform slots = UI("_CharacterSelectionButtons", selection.transform, typeof(Animation)).transform;
            // Four character slots named _1 to _4, made with no caption.
            for (int i = 1; i <= 4; i++)
                ExButton("_" + i, slots, null);
            Transform bottom = UI("_BottomUI", selection.transform).transform;
            ExButton("_ButtonNextPage", bottom, "下一頁");
            ExButton("_ButtonPreviousPage", bottom, "上一頁");

            GameObject confirmation = Element("_NewGameConfirm", root.transform);
            NewGameConfirm confirmState = confirmation.AddComponent<NewGameConfirm>();
            Label("_Text", confirmation.transform, "確定選擇這個角色嗎？");
            Button("_Yes", confirmation.transform, "確定", confirmState.SetStateConfirm);
            Button("_No", confirmation.transform, "返回", confirmState.SetStateRefuse);

            // Hidden comes first and has no object; the other three pages are the steps of a new
            // game.
            AnimatedCanvas ui = Pages(root, "Hidden", "NameInput", nameInput, "CharacterSelection", selection, "NewGameConfirm", confirmation);
            // This close button and the one in the selection's bottom bar both hide the new-game
            // pages and return the title to Menu; they share the name _Close under different
            // parents.
            Button("_Close", window, "關閉", () => ui.Page("Hidden"), () => titleUI.Page("Menu"));
            Button("_Close", bottom, "關閉", () => ui.Page("Hidden"), () => titleUI.Page("Menu"));
            Set(manager, "thePlayerNameInputManager", names);
            Set(manager, "theCharacterSelectionManager", characters);
            Set(manager, "theNewGameConfirm", confirmState);
            return manager;
        }

        static GalleryManager BuildGallery(GameObject gallery, AnimatedCanvas titleUI, Camera titleCam)
        {
            // Added first so the next and previous buttons below can take its PageNext and
            // PagePrevious methods.
            GalleryManager manager = gallery.AddComponent<GalleryManager>();
            Set(manager, "nameLabel", Label("_Name", gallery.transform, string.Empty));
            Set(manager, "chrImage", Picture("_Portrait", gallery.transform));
            Set(manager, "nextButton", ExButton("_Next", gallery.transform, "下一位", manager.PageNext));
            Set(manager, "previousButton", ExButton("_Previous", gallery.transform, "上一位", manager.PagePrevious));
            Button("_Close", gallery.transform, "關閉", manager.CloseGallery);

            ScrollRect scroll = UI("_ScrollView", gallery.transform, typeof(ScrollRect)).GetComponent<ScrollRect>();
            ((RectTransform)scroll.transform).sizeDelta = new Vector2(1200, 600);
            scroll.content = (RectTransform)UI("_Content", scroll.transform).transform;
            // Content 1500 tall in a view 600 tall leaves 900 units to scroll.
            scroll.content.sizeDelta = new Vector2(1200, 1500);
            Transform bg = UI("_Bg", scroll.content).transform;
            // Three frames at local y -400, -800 and -1200, each 400 by 300; each CG slot gets its
            // frame through rectReference, plus a SelectableEX child named _Button.
            for (int i = 1; i <= 3; i++)
            {
                RectTransform reference = (RectTransform)UI("_Frame" + i, bg).transform;
                reference.sizeDelta = new Vector2(400, 300);
                reference.localPosition = new Vector3(0, -400 * i, 0);
                GameObject slot = UI("_CG" + i, bg, typeof(Image), typeof(GalleryButton));
                Set(slot.GetComponent<GalleryButton>(), "rectReference", reference);
                UI("_Button", slot.transform, typeof(SelectableEX));
            }
            Set(manager, "scrollView", scroll);
            Set(manager, "animTranslation", new[] { UI("_Slide", gallery.transform, typeof(Animation)).GetComponent<Animation>() });
            // Eases from 0 at time 0 to 1 at time 2.
            Set(manager, "curvePassThroughAnimation", AnimationCurve.EaseInOut(0f, 0f, 2f, 1f));
            Set(manager, "titleCam", titleCam);
            Set(manager, "ui", titleUI);

            // A fully transparent image still catches pointer hits while active; it starts
            // inactive and is handed to the manager.
            GameObject raycastMask = Stretch(UI("_RaycastMask", gallery.transform, typeof(Image)));
            raycastMask.GetComponent<Image>().color = Color.clear;
            raycastMask.SetActive(false);
            Set(manager, "raycastMask", raycastMask);

            // Opening and closing the gallery switch the title to Gallery and back to Menu.
            Wire(manager, "_OnGalleryOpen", () => titleUI.Page("Gallery"));
            Wire(manager, "_OnGalleryClose", () => titleUI.Page("Menu"));
            return manager;
        }
    }
}
