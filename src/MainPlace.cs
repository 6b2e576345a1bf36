/*
 * Places a UI view over a world-space anchor. Before day UseRound of season 1 it swaps in the
 * waiting sprite and moves the anchor, then maps the anchor through the main camera into canvas
 * coordinates. Each frame the player object shows only while the view is selected.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Syvovan.UI;

public class MainPlace : MonoBehaviour
{
    public Sprite WaitSprite;
    public RectTransform View;
    public Transform UIPos;
    public GameObject Player;
    
    public int UseRound;

    void Start()
    {
        var season = Store.Global.Get<TodayData>(0).Time;
        if (season.Season == 1 && season.Day < UseRound)
        {
            GetComponent<SpriteRenderer>().sprite = WaitSprite;
            UIPos.transform.localPosition = new Vector3(UIPos.transform.localPosition.x, 76, 0);
        }
        
        var canvas = GameObject.FindGameObjectWithTag("Canvas").GetComponent<RectTransform>();
        
        var globalPos = UIPos.transform.position;

        var pos = Camera.main.WorldToViewportPoint(globalPos);
        // Viewport runs from 0 to 1 and this converts to an offset from the canvas centre; x 0.75
        // on an 800-wide canvas gives 600 - 400 = 200.
        var res = new Vector2(pos.x * canvas.sizeDelta.x - canvas.sizeDelta.x * 0.5f,
            pos.y * canvas.sizeDelta.y - canvas.sizeDelta.y * 0.5f);
        View.anchoredPosition = res;
    }

    void Update()
    {
        Player.SetActive(EventSystem.current.currentSelectedGameObject == View.gameObject);
    }
}
