/*
 * Creates GameObjects with their components, parents them without changing their local layout, and
 * fills in fields and events by name through Inspector, so scene builders can lay out hierarchies
 * in code. The UI helpers stack: UI adds a RectTransform through Obj; Label, Picture, Button and
 * ExButton build on UI; Element marks children that Pages then groups into AnimatedCanvas pages.
 * CG and SaveLoad assemble complete component trees with named children.
 */
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Scenes
{
    /// <summary>
    /// Building blocks for the scene set-ups: what a scene file would hold, written as code.
    /// </summary>
    internal static class Kit
    {
        public static GameObject Obj(string name, Transform parent, params Type[] components)
        {
            GameObject go = new GameObject(name, components);
            // Passing false keeps the local position, rotation and scale, so children sit relative
            // to their parent as set.
            if (parent != null)
                go.transform.SetParent(parent, false);
            return go;
        }

        public static GameObject UI(string name, Transform parent, params Type[] components)
        {
            // The RectTransform is added at construction, so the object never holds a plain
            // Transform; the other components follow in the order given.
            GameObject go = Obj(name, parent, typeof(RectTransform));
            foreach (Type t in components)
                go.AddComponent(t);
            return go;
        }

        public static GameObject Stretch(GameObject go)
        {
            // The cast needs a RectTransform, as made by UI. Anchors spanning 0 to 1 make the rect
            // follow its parent's size; offsets are left unchanged.
            RectTransform rect = (RectTransform)go.transform;
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            return go;
        }

        public static T Set<T>(T target, string field, object value)
        {
            return Inspector.Set(target, field, value);
        }

        public static void Wire(object target, string eventField, params UnityAction[] calls)
        {
            // The event field is read again for each call and one listener is added per call, so
            // the listeners run in the order given.
            foreach (UnityAction call in calls)
                Inspector.Wire((UnityEventBase)Inspector.Get(target, eventField), call);
        }

        public static Text Label(string name, Transform parent, string text, int fontSize = 30)
        {
            Text label = UI(name, parent, typeof(Text)).GetComponent<Text>();
            label.text = text;
            label.fontSize = fontSize;
            // Labels take no raycasts, so clicks pass through to the button or image beneath.
            label.raycastTarget = false;
            return label;
        }

        public static Image Picture(string name, Transform parent, string sprite = null)
        {
            Image image = UI(name, parent, typeof(Image)).GetComponent<Image>();
            // A null path leaves the image without a sprite; otherwise the path is loaded from
            // Resources.
            image.sprite = sprite == null ? null : Resources.Load<Sprite>(sprite);
            return image;
        }

        /// <summary>
        /// A button whose onClick is wired to the calls, with its label as a child "_Label".
        /// </summary>
        public static Button Button(string name, Transform parent, string label, params UnityAction[] onClick)
        {
            Button button = UI(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
            if (label != null)
                Label("_Label", button.transform, label);
            // Listeners run in the order given.
            foreach (UnityAction call in onClick)
                Inspector.Wire(button.onClick, call);
            return button;
        }

        public static SelectableEX ExButton(string name, Transform parent, string label, params UnityAction[] onClickUpAndHover)
        {
            SelectableEX button = UI(name, parent, typeof(Image), typeof(SelectableEX)).GetComponent<SelectableEX>();
            if (label != null)
                Label("_Label", button.transform, label);
            // Each call is wired to OnClickUpAndHover, not to a plain click event.
            foreach (UnityAction call in onClickUpAndHover)
                Inspector.Wire(button.OnClickUpAndHover, call);
            return button;
        }

        /// <summary>
        /// A direct child that AnimatedCanvas pages show and hide.
        /// </summary>
        public static GameObject Element(string name, Transform parent)
        {
            return UI(name, parent, typeof(AnimatedCanvasElement));
        }

        /// <summary>
        /// Pages as name, then the elements it shows; the first page is the one shown on enable.
        /// </summary>
        public static AnimatedCanvas Pages(GameObject go, params object[] pagesAndElements)
        {
            AnimatedCanvas canvas = go.AddComponent<AnimatedCanvas>();
            List<AnimatedCanvas.AnimatedUIPage> pages = new List<AnimatedCanvas.AnimatedUIPage>();
            // A string starts a new page, and each GameObject after it joins the latest page
            // through its AnimatedCanvasElement, so the list must begin with a page name. For
            // ("Off", "On", controls), Off holds nothing and On holds the controls.
            foreach (object item in pagesAndElements)
            {
                if (item is string name)
                    pages.Add(new AnimatedCanvas.AnimatedUIPage { name = name, elements = new List<AnimatedCanvasElement>(), onEnter = new UnityEvent() });
                else
                    pages[pages.Count - 1].elements.Add(((GameObject)item).GetComponent<AnimatedCanvasElement>());
            }
            // The pages array is stored into the canvas's "pages" field by name.
            return Set(canvas, "pages", pages.ToArray());
        }

        public static AudioManager Audio()
        {
            return Obj("AudioManager", null, typeof(AudioManager)).GetComponent<AudioManager>();
        }

        public static void Events()
        {
            Obj("EventSystem", null, typeof(EventSystem));
        }

        public static Camera Camera(string name = "Main Camera")
        {
            return Obj(name, null, typeof(Camera), typeof(AudioListener)).GetComponent<Camera>();
        }

        public static Canvas Canvas(string name, int sortingOrder = 0)
        {
            Canvas canvas = UI(name, null, typeof(Canvas)).GetComponent<Canvas>();
            canvas.sortingOrder = sortingOrder;
            Stretch(canvas.gameObject);
            return canvas;
        }

        /// <summary>
        /// The CG manager with its controls, "Off" at first and "On" while a CG shows.
        /// </summary>
        public static CGManager CG()
        {
            CGManager manager = Obj("CGManager", null, typeof(CGManager)).GetComponent<CGManager>();
            GameObject ui = UI("_CGUI", manager.transform, typeof(CanvasGroup), typeof(Canvas));
            // Sorting order 100 draws the CG controls above canvases with a lower order.
            ui.GetComponent<Canvas>().sortingOrder = 100;
            GameObject controls = Element("_Controls", ui.transform);
            // The Leave button is the only control on the On page.
            Button("_Leave", controls.transform, "返回", manager.Leave);
            Pages(ui, "Off", "On", controls);
            return manager;
        }

        /// <summary>
        /// The save and load window; open and close turn the page behind it.
        /// </summary>
        public static SLInterface SaveLoad(Transform parent, UnityAction onOpen, UnityAction onClose)
        {
            SLInterface sl = UI("SaveLoad", parent, typeof(SLInterface)).GetComponent<SLInterface>();
            GameObject window = UI("_Window", sl.transform, typeof(CanvasGroup));

            GameObject main = Element("_Main", window.transform);
            Stretch(main);
            main.AddComponent<Image>();
            Transform mainWindow = UI("_Window", main.transform).transform;
            Label("_Title", UI("_Header", mainWindow).transform, string.Empty);
            Transform slots = UI("_Buttons", mainWindow).transform;
            // Four slots, _Slot1 to _Slot4, each with the same picture and three text children.
            for (int i = 1; i <= 4; i++)
            {
                SelectableEX slot = ExButton("_Slot" + i, slots, null);
                Picture("_Inner", slot.transform);
                Label("_EmptyDataText", slot.transform, string.Empty);
                Label("_DescriptionText", slot.transform, string.Empty);
                Label("_DateText", slot.transform, string.Empty);
            }
            Button("_Close", mainWindow, "關閉", sl.Close);

            GameObject confirm = Element("_Confirm", window.transform);
            Stretch(confirm);
            confirm.AddComponent<Image>();
            Transform confirmWindow = UI("_Window", confirm.transform).transform;
            Label("_Title", confirmWindow, string.Empty);
            Label("_Content", confirmWindow, string.Empty);
            ExButton("_ConfirmButton", confirmWindow, "確定");

            GameObject complete = Element("_SaveComplete", window.transform);
            Stretch(complete);
            complete.AddComponent<Image>();
            Label("_Text", complete.transform, "保存完成");
            Button("_OK", complete.transform, "確定", sl.Close);

            // Hidden holds no element. Default shows the slot list, Confirm shows the question box
            // and SaveComplete shows the notice.
            AnimatedCanvas ui = Pages(window, "Hidden", "Default", main, "Confirm", confirm, "SaveComplete", complete);
            // Cancel is added after Pages, so its lambda can capture ui and return to Default.
            Button("_Cancel", confirmWindow, "取消", () => ui.Page("Default"));
            Wire(sl, "_OnInterfaceOpen", onOpen);
            // Closing first hides the window, then runs the caller's onClose.
            Wire(sl, "_OnInterfaceClose", () => ui.Page("Hidden"), onClose);
            return sl;
        }
    }
}
