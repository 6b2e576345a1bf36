/*
 * Card showing a champion's category, name and face, which slides along x between ViewX and HideX
 * with a 0.6 second ease.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MatchSwapCard : MonoBehaviour
{
    public Config Config;

    public I18nLabel Category;
    public I18nLabel Name;

    public Image Face;

    public int ViewX;
    public int HideX;

    private bool ViewState;

    public bool IsView() => ViewState;

    public void Init(string champ)
    {
        var info = Config.GetEntityInfo<ChampionInfo>(champ);
        var view = Config.GetEntityViewInfo(champ);

        Category.text = info.Category.ToKey();
        Name.text = info.NameKey;

        // The face is the sprite from the SpriteRenderer on the champion's view prefab.
        Face.sprite = view.ViewPrefab.GetComponent<SpriteRenderer>().sprite;
    }

    public void View()
    {
        // Unity can't start coroutines on an inactive object, so an inactive card neither moves
        // nor changes ViewState.
        if (!gameObject.activeInHierarchy)
            return;

        var rt = GetComponent<RectTransform>();

        StartCoroutine(MoveRoutine(rt.anchoredPosition.x, ViewX));

        ViewState = true;
    }

    public void Hide()
    {
        if (!gameObject.activeInHierarchy)
            return;

        var rt = GetComponent<RectTransform>();

        StartCoroutine(MoveRoutine(rt.anchoredPosition.x, HideX));

        ViewState = false;
    }

    private IEnumerator MoveRoutine(float from, float to)
    {
        var rt = GetComponent<RectTransform>();

        yield return UIAnimations.Ease(from, to,
            EasingFunction.Ease.EaseOutExpo, 0.6f,
            x => rt.anchoredPosition = new Vector2(x, rt.anchoredPosition.y));
    }
}
