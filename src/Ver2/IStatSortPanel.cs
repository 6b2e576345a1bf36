/*
 * Contract for a panel that re-sorts its champion stats by a given category.
 */
namespace Ver2 {

public interface IStatSortPanel {

    void SetCategory(ChampStatPanel.SortCategory category);

}
}
