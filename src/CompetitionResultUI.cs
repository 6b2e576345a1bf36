/*
 * On start, looks for an ended competition whose result has not been played yet and shows the
 * popup once for it. It picks the win or lose texts by whether the winner is team 0, fills in the
 * competition name and focuses the submit button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CompetitionResultUI : MonoBehaviour
{
    public GameObject UI;
    public GameObject Win;
    public GameObject Lose;
    public I18nLabel Header;
    public I18nLabel Desc;
    public GameObject Submit;
    
    void Start()
    {
        var comp = Store.Global.QuerySingle<Competition>(c => c.IsEnd && !c.PlayResult);
        if (comp == null) return;

        UI.SetActive(true);
        // Setting PlayResult here keeps the query above from matching this competition again, so
        // the popup is not shown twice.
        comp.PlayResult = true;
        // A null winner falls to the lose branch.
        if (comp.Winner != null && comp.Winner.ID == 0)
        {
            Header.text = "competition.result.win.header";
            Desc.text = "competition.result.win.desc";
            Win.SetActive(true);
            Lose.SetActive(false);
        }
        else
        {
            Header.text = "competition.result.lose.header";
            Desc.text =  "competition.result.lose.desc";
            Win.SetActive(false);
            Lose.SetActive(true);
        }

        // The name is looked up in the i18n table, so both labels show the translated competition
        // name.
        Header.SetBuildParam(new() {{"name", I18n.Info.Table.Get(comp.Info.Name)}});
        Desc.SetBuildParam(new() {{"gold", "1000"}, {"name", I18n.Info.Table.Get(comp.Info.Name)}});
        
        EventSystem.current.SetSelectedGameObject(Submit);
    }

    public void Close()
    {
        UI.SetActive(false);
    }
}
