/*
 * New-game setup screen where the player pages through team symbols and coach hairs, types team
 * and coach names, and starts a save. Each page change or pick re-initialises every selector cell
 * with its id and the current selection. Shoulder and trigger buttons page through the grids, Y
 * starts and View closes, all ignored while a console input field has focus. StartGame creates a
 * new save slot and store, builds the game data and loads the in-game scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class NewGamePanel : MonoBehaviour
{
    public Config Config;
    public TeamLogoConfig LogoConfig;
    public HairConfig HairConfig;
    public InputHandler Input;

    #region Symbol

    public TeamLogoImage Logo;

    public Text LeftPage;
    public Text RightPage;
    public GameObject Left;
    public GameObject Right;

    public string TitleScene;

    #endregion

    #region Info

    public Text TeamName;

    public Image HairImage;

    public Text CoachName;

    #endregion

    public Text LeftHairPage;
    public Text RightHairPage;

    public GameObject LeftHairButton;
    public GameObject RightHairButton;

    /// <summary>
    /// Picked symbol index; symbol 0 is never offered on any page.
    /// </summary>
    public int Symbol = 1;

    public List<NewGameSymbolSelector> Symbols;
    public List<NewGameHairSelector> Hairs;

    [System.NonSerialized] private TeamInfo NewTeam;

    private int SymbolPage = 0;
    private int HairPage = 0;

    public int Hair = 0;

    public NewGamePlusPanel Plus;

    public void LeftSymbol()
    {
        if (SymbolPage == 0)
            return;

        --SymbolPage;

        UpdatePage();
    }

    public void RightSymbol()
    {
        // Paging right stops when the next page would begin past the last symbol. With 8 cells and
        // 17 symbols, page 0 may advance (9 < 17) but page 1 may not (17 >= 17).
        if ((SymbolPage + 1) * Symbols.Count + 1 >= LogoConfig.Symbol.Count)
            return;

        ++SymbolPage;

        UpdatePage();
    }

    private void UpdatePage()
    {
        Logo.Init(Symbol);

        LeftPage.text = $"{SymbolPage}";
        RightPage.text = $"{SymbolPage + 2}";

        Left.SetActive(SymbolPage != 0);
        Right.SetActive((SymbolPage + 1) * Symbols.Count + 1 < LogoConfig.Symbol.Count);

        for (var i = 0; i < Symbols.Count; ++i)
        {
            // Ids start at 1, so with 8 cells page 0 shows symbols 1 to 8 and page 1 shows 9 to
            // 16.
            Symbols[i].Init(this, SymbolPage * Symbols.Count + i + 1, Symbol);
        }
    }

    public void Select(int data)
    {
        Symbol = data;

        UpdatePage();
    }


    public void LeftHair()
    {
        if (HairPage == 0)
            return;

        --HairPage;

        UpdateHair();
    }

    public void RightHair()
    {
        // Hair ids start at 0, so unlike symbols there is no +1 offset.
        if ((HairPage + 1) * Hairs.Count >= HairConfig.Hairs.Count)
            return;

        ++HairPage;

        UpdateHair();
    }

    private void UpdateHair()
    {
        HairImage.sprite = HairConfig.Hairs[Hair];

        LeftHairPage.text = $"{HairPage}";
        RightHairPage.text = $"{HairPage + 2}";

        LeftHairButton.SetActive(HairPage != 0);
        RightHairButton.SetActive((HairPage + 1) * Hairs.Count < HairConfig.Hairs.Count);

        for (var i = 0; i < Hairs.Count; ++i)
        {
            Hairs[i].Init(this, HairPage * Hairs.Count + i, Hair);
        }
    }

    public void SelectHair(int data)
    {
        Hair = data;

        UpdateHair();
    }

    /// <summary>
    /// Creates the team StartGame fills in, binds the pad buttons, then draws both grids.
    /// </summary>
    private void Start()
    {
        NewTeam = new TeamInfo();

        Input.BindButton(ButtonType.LB, h => NoInputAct(), LeftSymbol);
        Input.BindButton(ButtonType.RB, h => NoInputAct(), RightSymbol);
        Input.BindButton(ButtonType.LT, h => NoInputAct(), LeftHair);
        Input.BindButton(ButtonType.RT, h => NoInputAct(), RightHair);
        Input.BindButton(ButtonType.Y, h => NoInputAct(), StartGame);
        Input.BindButton(ButtonType.View, h => NoInputAct(), Close);

        UpdatePage();
        UpdateHair();
    }

    /// <summary>
    /// Returns false when any console input field in the active scene, inactive ones included, has
    /// focus, so typing a name doesn't trigger button shortcuts.
    /// </summary>
    private bool NoInputAct()
    {
        var list = new List<GameObject>();
        SceneManager.GetActiveScene().GetRootGameObjects(list);

        for (var i = 0; i < list.Count; ++i)
        {
            foreach (var s in list[i].GetComponentsInChildren<ConsoleInputField>(true))
            {
                if (s.isFocused)
                    return false;
            }
        }

        return true;
    }

    public void StartGame()
    {
        // Both the team name and the coach name must be non-empty.
        if (TeamName.text.Length == 0)
            return;
        if (CoachName.text.Length == 0)
            return;

        NewTeam.NameKey = TeamName.text;
        NewTeam.Symbol = Symbol;

        // The slot file name comes from the current UTC tick count and is stored as the most
        // recent save.
        var recentPlaying = $"slot_{System.DateTime.UtcNow.Ticks}.{"tfm"}";
        PlayerPrefs.SetString("RecentPlaying", recentPlaying);

        // The global store is replaced before CreateNewGame runs; extra data comes from the Plus
        // panel when one is assigned.
        Store.Global = new Store(Config, recentPlaying, false);

        GameData.CreateNewGame(NewTeam, CoachName.text, Hair, Config, HairConfig, Plus != null ? Plus.Data : null);

        SceneManager.LoadScene("InGameScene");
    }

    public void Open()
    {
        gameObject.SetActive(true);
        GetComponent<Syvovan.UI.UIElement>().TriggerFocus();
    }

    /// <summary>
    /// Without a Plus panel, closing returns to the title scene; otherwise it goes back to the Plus
    /// panel and focuses it.
    /// </summary>
    public void Close()
    {
        if (!Plus)
        {
            SceneManager.LoadScene(TitleScene);
        }
        else
        {
            gameObject.SetActive(false);
            Plus.gameObject.SetActive(true);
            Plus.GetComponent<Syvovan.UI.UIElement>().TriggerFocus();
        }
    }
}
