/*
 * One kill-feed entry: Init picks a background by the killer's side, shows the killer's and the
 * victim's champion sprites taken from their view prefabs, then fades the entry out over 2 seconds
 * and destroys it.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MatchKillLog : MonoBehaviour
{
    public Config Config;
    public Image KillerChamp;
    public Image KilledChamp;
    public Sprite BlueBG;
    public Sprite RedBG;

    public void Init(TeamType killerTeam, string killerChamp, string killedChamp)
    {
        if(killerTeam == TeamType.Blue)
        {
            // Blue-side kills use the blue background and red-side kills the red one.
            GetComponent<Image>().sprite = BlueBG;
        }
        else
        {
            GetComponent<Image>().sprite = RedBG;
        }

        KillerChamp.sprite = Config.GetEntityViewInfo(killerChamp).ViewPrefab.GetComponent<SpriteRenderer>().sprite;
        KilledChamp.sprite = Config.GetEntityViewInfo(killedChamp).ViewPrefab.GetComponent<SpriteRenderer>().sprite;
        
        StartCoroutine(DestroyAfter());
    }

    IEnumerator DestroyAfter()
    {
        // EaseInCirc keeps the entry nearly opaque at first and fades it fast near the end; a
        // CanvasGroup is expected on the same object.
        yield return UIAnimations.Ease(1, 0, EasingFunction.Ease.EaseInCirc, 2f, alpha =>
        {
            GetComponent<CanvasGroup>().alpha = alpha;
        });
        Destroy(gameObject);
    }

}
