/*
 * Sortable column header. Init shows the arrow only when this header's category is the active
 * sort, with the down sprite for descending order. A click asks the panel to sort by this
 * category.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ver2
{
	public class ChampStatPanelHeader : MonoBehaviour
	{
		public ChampStatPanel.SortCategory Category;

		public Sprite UpCategory;

		public Sprite DownCategory;

		public Image UpDown;

		private IStatSortPanel Panel;

		public void Init(IStatSortPanel panel, ChampStatPanel.SortCategory category, bool isDesc)
		{
			Panel = panel;
			UpDown.gameObject.SetActive(category == Category);
			UpDown.sprite = (isDesc ? DownCategory : UpCategory);
		}

		public void Click()
		{
			Panel.SetCategory(Category);
		}
	}
}
