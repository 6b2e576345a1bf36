/*
 * One cell of the new-game hair grid. Ids past the configured hairs show an empty normal frame and
 * ignore clicks. A pick goes back to the panel, which re-initialises every cell.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewGameHairSelector : MonoBehaviour
{
    public HairConfig Config;
    public Image Hair;

    public GameObject Normal;
    public GameObject Selected;

    private NewGamePanel Panel;

    private int ID;

    public void Init(NewGamePanel panel, int id, int sel)
    {
        Panel = panel;
        ID = id;

        if (id >= Config.Hairs.Count)
        {
            Hair.gameObject.SetActive(false);
            Normal.SetActive(true);
            Selected.SetActive(false);
            return;
        }

        Hair.gameObject.SetActive(true);
        Hair.sprite = Config.Hairs[id];
        Normal.SetActive(id != sel);
        Selected.SetActive(id == sel);
    }

    public void Select()
    {
        if (ID >= Config.Hairs.Count)
            return;

        Panel.SelectHair(ID);
    }
}
