/*
 * Builds the Main scene. It creates the managers for audio, events, light, background music,
 * particles, CG and the story, three cameras, and one canvas layered with the background,
 * foreground, character stage, dialog, choices, hint, fast-forward, save and load, and debug
 * parts. Links between components are filled in by field name through Kit.Set, so these strings
 * must match the components' fields. The MainUI pages are what the sharing, save and load, and
 * close buttons switch between.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Scenes.Kit;

namespace Scenes
{
    internal static class Main
    {
        public static void Build()
        {
            Audio();
            Events();
            Camera();
            Obj("Chr Camera", null, typeof(Camera));
            GameObject postEffectCamera = Obj("Post Effect Camera", null, typeof(Camera));
            ControllablePostEffect postEffect = postEffectCamera.AddComponent<ControllablePostEffect>();
            // The same post effect is later handed to the fast-forward controller.
            Set(postEffect, "theMaterial", Resources.Load<Material>("Materials/FastForward"));
            Obj("Light", null, typeof(Light), typeof(EnvironmentController));
            Obj("BGM", null, typeof(BGMManager));
            GameObject particles = Obj("Particles", null, typeof(ParticleSystemController));
            // Gives the particle controller three children: _Possitive, _Negative and _Sakura.
            foreach (string particle in new[] { "Possitive", "Negative", "Sakura" })
                Obj("_" + particle, particles.transform, typeof(ParticleSystem));
            CG();
            MainManager mainManager = Obj("MainManager", null, typeof(MainManager)).GetComponent<MainManager>();

            // Children of this canvas are created in draw order, so the background is created
            // first.
            Transform canvas = Canvas("Canvas").transform;
            // Stretch returns the GameObject, so BGSpriteManager lands on the same object as the
            // Image it requires. Turning off raycasts lets clicks reach the UI above.
            Stretch(Picture("_Background", canvas).gameObject).AddComponent<BGSpriteManager>().GetComponent<Image>().raycastTarget = false;
            Picture("_Foreground", canvas).gameObject.AddComponent<FGSpriteManager>().GetComponent<Image>().raycastTarget = false;
            Transform stage = UI("_Characters", canvas).transform;

            GameObject dialog = UI("_Dialog", canvas);
            GameObject mainUI = UI("MainUI", canvas, typeof(CanvasGroup));
            GameObject buttons = Element("_Buttons", mainUI.transform);
            // A clear Image still takes raycasts, so it blocks clicks on the UI below while
            // EmptyWithRaycastMask is shown.
            GameObject raycastMask = Stretch(Element("_RaycastMask", mainUI.transform));
            raycastMask.AddComponent<Image>().color = Color.clear;
            GameObject sharing = Stretch(Element("_SharingRequest", mainUI.transform));
            sharing.AddComponent<Image>().color = new Color(0, 0, 0, 0.5f);
            // Default, the first page, shows the buttons. EmptyWithoutRaycastMask shows nothing,
            // and SharingRequest shows the dimmed share prompt.
            AnimatedCanvas ui = Pages(mainUI, "Default", buttons, "EmptyWithRaycastMask", raycastMask, "EmptyWithoutRaycastMask", "SharingRequest", sharing);
            Set(mainManager, "ui", ui);

            DialogManager dialogManager = dialog.AddComponent<DialogManager>();
            GameObject playerAvatar = UI("_PlayerAvatar", dialog.transform);
            GameObject offScreenAvatar = UI("_ChrOffScreenAvatar", dialog.transform);
            // The content label is created here and then found again by name for content_Text, so
            // both fields point at the same object.
            Set(dialogManager, "rect", (RectTransform)Label("_Content", dialog.transform, string.Empty).transform);
            Set(dialogManager, "content_Text", dialog.transform.Find("_Content").GetComponent<Text>());
            Set(dialogManager, "speaker", (RectTransform)UI("_Speaker", dialog.transform, typeof(Image)).transform);
            Set(dialogManager, "speaker_Outline", UI("_SpeakerOutline", dialog.transform));
            Set(dialogManager, "speaker_Text", Label("_SpeakerText", dialog.transform, string.Empty));
            Set(dialogManager, "next", Label("_Next", dialog.transform, "▼").gameObject);
            Set(dialogManager, "player_Avatar", playerAvatar);
            Set(dialogManager, "chrOffScreen_Avatar", offScreenAvatar);
            Set(dialogManager, "chrOffScreen_BG", Picture("_BG", offScreenAvatar.transform));
            // Fixed numbers for the shortened content insets and the lerp speed, all read by
            // DialogManager.
            Set(dialogManager, "contentShortenedLeft", 200f);
            Set(dialogManager, "contentShortenedRight", 200f);
            Set(dialogManager, "contentLerpSpeed", 10f);

            // Characters are built after the dialog because they link to the two avatars made
            // above.
            BuildCharacters(stage, playerAvatar, offScreenAvatar);

            ChoiceManager choices = UI("_Choices", canvas, typeof(ChoiceManager)).GetComponent<ChoiceManager>();
            // Five choice buttons, _Choice1 to _Choice5, each with a "_content" label.
            for (int i = 1; i <= 5; i++)
            {
                SelectableEX choice = ExButton("_Choice" + i, choices.transform, null);
                Label("_content", choice.transform, string.Empty);
            }

            GameObject hint = UI("_Hint", canvas, typeof(HintManager));
            Label("_Text", hint.transform, string.Empty);

            GameObject fastForward = UI("FastForward", canvas, typeof(CanvasGroup), typeof(AudioTarget));
            GameObject fastForwardElement = Element("_Button", fastForward.transform);
            SelectableEX fastForwardButton = fastForwardElement.AddComponent<Image>().gameObject.AddComponent<SelectableEX>();
            fastForwardButton.image.sprite = Resources.Load<Sprite>("UI/FastForwardButton");
            // Fast-forward has two pages: Off hides the button and On shows it.
            Pages(fastForward, "Off", "On", fastForwardElement);
            FastForwardController fastForwardController = fastForward.AddComponent<FastForwardController>();
            Set(fastForwardController, "fastForwardButton", fastForwardButton);
            Set(fastForwardController, "postEffect_FastForward", postEffect);
            Set(fastForwardController, "spriteHighlight", Resources.Load<Sprite>("UI/FastForwardHighlight"));

            Label("_Text", sharing.transform, "解鎖了新的CG！分享給朋友吧？");
            Button("_Share", sharing.transform, "分享", mainManager.ShareOnFacebook);
            // Closing the share prompt returns MainUI to Default.
            Button("_Close", sharing.transform, "關閉", () => ui.Page("Default"));

            // Opening save or load shows the empty page with the raycast mask, and closing returns
            // to Default.
            SLInterface sl = SaveLoad(canvas, () => ui.Page("EmptyWithRaycastMask"), () => ui.Page("Default"));
            Button("_Save", buttons.transform, "保存", sl.OpenSaveInterface);
            Button("_Load", buttons.transform, "讀取", sl.OpenLoadInterface);
            Button("_Title", buttons.transform, "標題", () => mainManager.ReturnToTitleScreen());

            // The debug panel is built last, so it draws above the rest of the canvas. It also
            // looks up Chr1, which exists by then.
            BuildDebug(canvas);
        }

        static void BuildCharacters(Transform stage, GameObject playerAvatar, GameObject offScreenAvatar)
        {
            // Slots sit at x = -600 + 400 * i: Player at -600, Chr1 at -200, Chr2 at 200 and
            // ChrOffScreen at 600.
            string[] targets = { "Player", "Chr1", "Chr2", "ChrOffScreen" };
            for (int i = 0; i < targets.Length; i++)
            {
                GameObject slot = Obj(targets[i], stage);
                slot.transform.localPosition = new Vector3(-600 + 400 * i, 0, 0);
                ChrController chr = slot.AddComponent<ChrController>();
                Set(chr, "target", targets[i]);
                Transform faceVFX = Obj("_FaceVFX", slot.transform).transform;
                foreach (string face in new[] { "Happy_Smile", "Neutral_Shy", "Unhappy_Sad" })
                    Obj("_" + face, faceVFX);
                Set(chr, "faceVFX", faceVFX);
                Set(chr, "scalingPivit", Vector3.up);
                // Chr1 gets eye direction -1, Chr2 gets 1, and Player and ChrOffScreen get 0.
                Set(chr, "defaultEyeDir", i == 1 ? -1 : (i == 2 ? 1 : 0));
                // Player is linked to the player avatar and ChrOffScreen to the off-screen avatar;
                // Chr1 and Chr2 get an empty array.
                Set(chr, "connectActivityWith", i == 0 ? new[] { playerAvatar } : (i == 3 ? new[] { offScreenAvatar } : new GameObject[0]));
                Set(chr, "clipOnChrChanged", Resources.Load<AnimationClip>("Animations/ChrChanged"));
                Set(chr, "clipOnChrSpeak", Resources.Load<AnimationClip>("Animations/ChrSpeak"));
            }
        }

        /// <summary>
        /// Dragging over the label changes the value by the drag's share of the screen width.
        /// </summary>
        static Text Dragged(Text label, Inspection inspection, string valueName)
        {
            EventTrigger trigger = label.gameObject.AddComponent<EventTrigger>();
            EventTrigger.Entry drag = new EventTrigger.Entry { eventID = EventTriggerType.Drag };
            // Each drag event calls SetValue with the value name; the event data itself is not
            // passed on.
            StandIn.Inspector.Wire(drag.callback, data => inspection.SetValue(valueName));
            EventTrigger.Entry end = new EventTrigger.Entry { eventID = EventTriggerType.EndDrag };
            // The end of a drag calls EndSettingValue once.
            StandIn.Inspector.Wire(end.callback, data => inspection.EndSettingValue());
            trigger.triggers.Add(drag);
            trigger.triggers.Add(end);
            return label;
        }

        static void BuildDebug(Transform canvas)
        {
            GameObject panel = UI("Debug", canvas, typeof(CanvasGroup));
            Inspection inspection = panel.AddComponent<Inspection>();
            Set(inspection, "story", Label("_Story", panel.transform, string.Empty, 20));
            Set(inspection, "language", Label("_Language", panel.transform, string.Empty, 20));
            Set(inspection, "player", Label("_Player", panel.transform, string.Empty, 20));
            InputField progress = UI("_Progress", panel.transform, typeof(Image), typeof(InputField)).GetComponent<InputField>();
            progress.textComponent = Label("_Text", progress.transform, string.Empty, 20);
            // Finishing an edit passes the typed text to SetProgress.
            StandIn.Inspector.Wire(progress.onEndEdit, inspection.SetProgress);
            Set(inspection, "progress", progress);
            // The field names and value names below are spelled differently; each string must
            // match the field or value it names.
            Set(inspection, "liking", Dragged(Label("_Liking", panel.transform, string.Empty, 20), inspection, "liking"));
            Set(inspection, "aggresivity", Dragged(Label("_Aggressivity", panel.transform, string.Empty, 20), inspection, "aggressivity"));
            // Found by its child name and placed 192 units to the right, beside the liking label.
            inspection.transform.Find("_Aggressivity").localPosition = new Vector3(192, 0, 0);
            InputField flagInput = UI("_FlagInput", panel.transform, typeof(Image), typeof(InputField)).GetComponent<InputField>();
            flagInput.textComponent = Label("_Text", flagInput.transform, string.Empty, 20);
            Set(inspection, "flagAdder_InputField", flagInput);
            Set(inspection, "flagAdder_Button", Button("_AddFlag", panel.transform, "+"));
            // The flag row is a template, built with a text label and a delete button and then
            // made inactive.
            GameObject template = UI("_Flag", UI("_Flags", panel.transform).transform);
            Label("_Text", template.transform, string.Empty, 20);
            Button("_DeleteButton", template.transform, "x");
            template.SetActive(false);
            Set(inspection, "flagDisplay_Template", template);

            GameObject expression = UI("_Expression", canvas, typeof(CanvasGroup), typeof(ExpressionPrinter));
            Label("_Text", expression.transform, string.Empty, 20);
            // The path lookup needs BuildCharacters to have run already, because Find returns null
            // when there is no Chr1.
            Set(expression.GetComponent<ExpressionPrinter>(), "target", canvas.Find("_Characters/Chr1").GetComponent<ChrController>());
        }
    }
}
