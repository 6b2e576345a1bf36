/*
 * One cell of the new-game symbol grid. Ids past the logo list show an empty normal frame and
 * ignore clicks. A pick goes to the panel, which redraws the page with the new selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewGameSymbolSelector : MonoBehaviour
{
    public TeamLogoConfig Logo;
    public Image Symbol;

    public GameObject Normal;
    public GameObject Selected;

    private NewGamePanel Panel;

    private int ID;

    public void Init(NewGamePanel panel, int id, int sel)
    {
        Panel = panel;
        ID = id;

        if (id >= Logo.Symbol.Count)
        {
            Symbol.gameObject.SetActive(false);
            Normal.SetActive(true);
            Selected.SetActive(false);
            return;
        }

        Symbol.gameObject.SetActive(true);
        Symbol.sprite = Logo.Symbol[id];
        Normal.SetActive(id != sel);
        Selected.SetActive(id == sel);
    }

    public void Select()
    {
        if (ID >= Logo.Symbol.Count)
            return;

        Panel.Select(ID);
    }
}
