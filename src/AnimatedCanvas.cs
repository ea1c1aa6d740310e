/*
 * Switches a canvas between named pages, each listing which direct child elements should show.
 * Page records the page, fires its onEnter event and starts a coroutine. The coroutine calls Enter
 * on the page's elements and Exit on every other direct child, then polls until all finish,
 * keeping the CanvasGroup non-interactable meanwhile. Enabling opens the first page, and disabling
 * forgets the current one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(CanvasGroup))]
public class AnimatedCanvas : MonoBehaviour
{
    #region << PRIVATE FIELD >>

    [SerializeField] private string currentPage;
    [SerializeField] private AnimatedUIPage[] pages;

    private CanvasGroup canvasGroup;
    private AnimatedCanvasElement[] elements;

    #endregion

    #region << UNITY >>

    private void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();

        // Only direct children are kept, inactive ones included, so deeper AnimatedCanvasElements
        // are never entered or exited by this canvas.
        elements = Array.FindAll(GetComponentsInChildren<AnimatedCanvasElement>(true),
            obj => obj.transform.parent == transform);
    }

    private void OnEnable()
    {
        if (pages.Length > 0)
        {
            Page(pages[0].name);
        }
    }

    private void OnDisable()
    {
        // Without this reset, OnEnable would find the first page already current and Page would
        // return before replaying its transition.
        currentPage = null;
    }

    #endregion

    #region << GETTER & SETTER >>

    public bool isInteractable
    {
        get { return canvasGroup.interactable; }
        set { canvasGroup.interactable = value; }
    }

    #endregion

    #region << PUBLIC METHODS >>

    public string GetCurrentPage()
    {
        return currentPage;
    }

    public void Page(string name)
    {
        // Asking for the page already shown does nothing, so onEnter does not fire twice.
        if (currentPage == name)
        {
            return;
        }

        // With duplicate page names the first matching entry is used.
        var page = Array.Find(pages, obj => obj.name == name);
        if (page == null)
        {
            Debug.Log("[AnimatedUI] Invalid page name: " + name);
            return;
        }

        currentPage = name;

        if (page.onEnter != null)
        {
            page.onEnter.Invoke();
        }

        StartCoroutine(Coroutine_Page(page));
    }

    #endregion

    #region << PRIVATE METHODS >>

    private IEnumerator Coroutine_Page(AnimatedUIPage targetPage)
    {
        isInteractable = false;

        foreach (var uiElement in elements)
        {
            if (targetPage.elements.Contains(uiElement))
            {
                uiElement.Enter();
            }
            else
            {
                uiElement.Exit();
            }
        }

        // Waits on every direct child, not only the page's elements; an element that never reports
        // isFinished leaves the canvas non-interactable.
        while (true)
        {
            var allElementsFinished = true;

            foreach (var uiElement in elements)
            {
                if (!uiElement.isFinished)
                {
                    allElementsFinished = false;
                    break;
                }
            }

            if (allElementsFinished)
            {
                break;
            }

            yield return new WaitForSeconds(0.1f);
        }

        isInteractable = true;
    }

    #endregion

    [Serializable]
    public class AnimatedUIPage
    {
        public string name;
        public List<AnimatedCanvasElement> elements;
        public UnityEvent onEnter;
    }
}
