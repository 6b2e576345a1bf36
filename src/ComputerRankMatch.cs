/*
 * Draws one bracket cell. Each team bar is coloured by whether it is team 0. A match that is
 * playing shows scores and a winner bar, and a match not yet playing shows team tags. The winner
 * bar's rect offsets cut it to about half the cell: across the width in the last round, across the
 * height otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComputerRankMatch : MonoBehaviour
{
    public Image Up;
    public Image Down;
    public Image TagUp;
    public Image TagDown;
    public ImageNumberFont PointUp;
    public ImageNumberFont PointDown;
    public Image Right;
    public Image WinTag;

    public Sprite MyTag;
    public Sprite NormalTag;

    /// <summary>
    /// Set on the final cell: it shows the winner tag and trims the winner bar sideways instead of
    /// vertically.
    /// </summary>
    public bool IsLast;

    public void Init(MatchSchedule match)
    {
        Fill(Up, match.BlueTeam);
        Fill(Down, match.RedTeam);
        
        // The cell size is truncated to whole units and used below for the halving.
        var w = (int)GetComponent<RectTransform>().rect.width;
        var h = (int)GetComponent<RectTransform>().rect.height;
        
        if (match.IsPlaying)
        {
            TagUp.gameObject.SetActive(false);
            TagDown.gameObject.SetActive(false);
            PointUp.gameObject.SetActive(true);
            PointDown.gameObject.SetActive(true);
            Right.gameObject.SetActive(true);
            
            PointUp.SetText(match.BlueScore.ToString());
            PointDown.SetText(match.RedScore.ToString());
            Color32 win = new Color32(255, 255, 255, 255);
            Color32 lose = new Color32(114, 114, 114, 255);
            
            // (w+1)/2 is integer division, so this rounds half up; for w = 101, offx is 51 and w -
            // offx is 50.
            var offx = Mathf.FloorToInt((w+1) / 2);
            var offy = Mathf.FloorToInt((h+1) / 2);
            var rsize = Right.GetComponent<RectTransform>();
            if (IsLast)
                FillTag(WinTag, match.Winner);
            // A tie goes to the else branch, which marks red as the winner.
            if (match.BlueScore > match.RedScore)
            {
                PointUp.SetColor(win);
                PointDown.SetColor(lose);
                Fill(Right, match.BlueTeam);
                
                // Blue won: in the last round the right edge moves in by w - offx, otherwise the
                // bottom edge rises by h - offy.
                if (IsLast)
                    rsize.offsetMax = new Vector2(-(w - offx), rsize.offsetMax.y);
                else
                    rsize.offsetMin = new Vector2(rsize.offsetMin.x, h-offy);
            }
            else
            {
                PointUp.SetColor(lose);
                PointDown.SetColor(win);
                Fill(Right, match.RedTeam);
                
                // Red won: the mirror case, moving the left edge right or the top edge down.
                if (IsLast)
                    rsize.offsetMin = new Vector2(w - offx, rsize.offsetMin.y);
                else
                    rsize.offsetMax = new Vector2(rsize.offsetMax.x, -(h-offy));
            }
        }
        else
        {
            Right.gameObject.SetActive(false);
            PointUp.gameObject.SetActive(false);
            PointDown.gameObject.SetActive(false);
            FillTag(TagUp, match.BlueTeam);
            FillTag(TagDown, match.RedTeam);
        }
        
    }

    /// <summary>
    /// A null team hides the image and returns before any colour is set.
    /// </summary>
    void Fill(Image image, TeamInfo team)
    {
        if (team == null)
        {
            image.gameObject.SetActive(false);
            return;
        }
        image.gameObject.SetActive(true);
        Color32 my = new Color32(237, 26, 26, 255);
        Color32 normal = new Color32(135, 255, 242, 255);
        // Team ID 0, the player's team, gets my colour, as FillTag gives it my tag.
        if (team.ID == 0)
        {
            image.color = my;
        }
        else
        {
            image.color = normal;
        }
    }
    
    /// <summary>
    /// Same null handling as Fill, but it swaps the sprite instead of the colour.
    /// </summary>
    void FillTag(Image image, TeamInfo team)
    {
        if (team == null)
        {
            image.gameObject.SetActive(false);
            return;
        }
        image.gameObject.SetActive(true);
        if (team.ID == 0)
        {
            image.sprite = MyTag;
        }
        else
        {
            image.sprite = NormalTag;
        }
    }
}
