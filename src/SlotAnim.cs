/*
 * Drives a slot reveal animation. Init stores the starting positions of the upper and lower
 * pieces. Run resets both pieces to those positions and eases them to the origin together.
 * RunPanel swaps the before panel for the after panel and scales it down into place, and RunName
 * scales the name down from 1.5. OffAll hides every part that is assigned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SlotAnim : MonoBehaviour
{
    public RectTransform Upside;
    public RectTransform Downside;
    
    public RectTransform BeforePanel;
    public GameObject AfterBG;
    public RectTransform AfterPanel;

    public RectTransform Name;

    /// <summary>
    /// Starting positions stored by Init; before Init they are Vector2.zero, and Run would then not
    /// move anything.
    /// </summary>
    private Vector2 Up;
    private Vector2 Down;

    public void Init()
    {
        if (this.Upside)
        {
            this.Up = this.Upside.anchoredPosition;
        }
        if (this.Downside)
        {
            this.Down= this.Downside.anchoredPosition;
        }
    }

    public void OffAll()
    {
        // OffAll checks every reference for null, so a slot without some parts can still be reset.
        if (this.Upside)
        {
            this.Upside.gameObject.SetActive(false);
        }
        if (this.Downside)
        {
            this.Downside.gameObject.SetActive(false);
        }
        if (this.Name)
        {
            this.Name.gameObject.SetActive(false);
        }
        if (this.BeforePanel)
        {
            this.BeforePanel.gameObject.SetActive(false);
        }
        if (this.AfterPanel)
        {
            this.AfterPanel.gameObject.SetActive(false);
        }
        if (this.AfterBG)
        {
            this.AfterBG.SetActive(false);
        }
    }

    public void RunPanel(float time)
    {
        StartCoroutine(RunPanelRoutine(time));
    }

    /// <summary>
    /// Unlike OffAll, this does not check for null; BeforePanel, AfterPanel and AfterBG must all be
    /// assigned.
    /// </summary>
    private IEnumerator RunPanelRoutine(float time)
    {
        this.BeforePanel.gameObject.SetActive(false);
        this.AfterPanel.gameObject.SetActive(true);
        this.AfterBG.SetActive(true);

        this.AfterPanel.localScale = new Vector3(1.4f, 1.4f, 1.4f);
        yield return UIAnimations.Ease(1.4f, 1.0f, EasingFunction.Ease.EaseOutExpo, time, (scale) => {
            this.AfterPanel.localScale = new Vector3(scale, scale, scale);
        });
    }

    /// <summary>
    /// Upside and Downside must be assigned. Both eases start on the same frame with the same time,
    /// so the pieces meet at the origin together.
    /// </summary>
    public void Run(float time)
    {
        this.Upside.gameObject.SetActive(true);
        this.Downside.gameObject.SetActive(true);

        this.Upside.anchoredPosition = this.Up;
        this.Downside.anchoredPosition = this.Down;

        StartCoroutine(UIAnimations.Ease(Up, Vector2.zero, EasingFunction.Ease.EaseInOutQuint, time, (pos) => {
            this.Upside.anchoredPosition = pos;
        }));
        StartCoroutine(UIAnimations.Ease(Down, Vector2.zero, EasingFunction.Ease.EaseInOutQuint, time, (pos) => {
            this.Downside.anchoredPosition = pos;
        }));
    }

    public void RunName(float time)
    {
        if (!this.Name)
        {
            return;
        }
        this.Name.gameObject.SetActive(true);
        
        this.Name.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        StartCoroutine(UIAnimations.Ease(1.5f, 1.0f, EasingFunction.Ease.EaseOutExpo, time, (scale) => {
            this.Name.localScale = new Vector3(scale, scale, scale);
        }));
    }
}
