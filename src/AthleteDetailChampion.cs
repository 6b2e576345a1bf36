/*
 * Panel that lists an athlete's champion records. Init writes a localized title with the athlete's
 * name, fills the grid container from athlete.GetExps() with one ChampionExpSlot per entry, sizes
 * the grid to its content, and then binds the list view to the container's data. Focus selects the
 * close button, and Close pops the focus stack and hides the panel.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Syvovan.UI;

public class AthleteDetailChampion : MonoBehaviour
{
    public TextMeshProUGUI NamePro;
    public GameObject ChampionPrefab;
    public GridContainer Container;
    public ListView View;
    public GameObject CloseButton;

    public void Init(Athlete athlete)
    {
        this.NamePro.text = new I18nString("athlete.stat.champion_list", I18n.Info.Table, false)
                .Build(new Dictionary<string, string>() { { "name", athlete.Name } });
        // RenderChampion is called for each ChampionExp in the list to set up the instantiated
        // prefab.
        this.Container.Init<ChampionExp>(this.ChampionPrefab, this.RenderChampion, athlete.GetExps());
        this.Container.FitHeight();
        // Assigned after FitHeight, so the view gets the data only once the grid has its final
        // size.
        this.View.List = (this.Container.Data);
    }

    private void RenderChampion(GameObject obj, ChampionExp data)
    {
        obj.GetComponent<ChampionExpSlot>().Init(data);
    }

    public void Close()
    {
        FocusStack.Pop(false);
        this.gameObject.SetActive(false);
    }

    public virtual void OnCanvasGroupFocused()
    {
        EventSystem.current.SetSelectedGameObject(this.CloseButton);
    }
}
