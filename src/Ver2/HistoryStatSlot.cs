/*
 * Fills one stat row for a champion from counters in the event data stored under
 * "Ending/Champ/<champ>/". It shows picks as wins plus losses, the win rate and a
 * kill-assist-to-death ratio.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ver2
{
	public class HistoryStatSlot : MonoBehaviour
	{
		public Text Rank;

		public Image Face;

		public I18nLabel Name;

		public Text Pick;

		public Text Win;

		public Text Lose;

		public Text WinRate;

		public Text Rate;

		public void Init(int rank, string champ)
		{
			EventData eventData = Store.Global.Get<EventData>();
			GameObject viewPrefab = Store.Global.Config.GetEntityViewInfo(champ).ViewPrefab;
			Rank.text = $"{rank}";
			int win = eventData.GetInt("Ending/Champ/" + champ + "/Win");
			int lose = eventData.GetInt("Ending/Champ/" + champ + "/Lose");
			int kill = eventData.GetInt("Ending/Champ/" + champ + "/Kill");
			int death = eventData.GetInt("Ending/Champ/" + champ + "/Death");
			int assist = eventData.GetInt("Ending/Champ/" + champ + "/Assist");
			float killAssist = kill + assist;
			// With no deaths the ratio is kills plus assists times 1.2, so 5 kills and 5 assists
			// give 12.00:1; with 2 deaths the same totals give 5.00:1.
			float kda = ((death != 0) ? (killAssist / death) : (killAssist * 1.2f));
			Name.text = "champion." + champ.ToEnLower();
			Face.sprite = viewPrefab.GetComponent<SpriteRenderer>().sprite;
			Pick.text = $"{win + lose}";
			Win.text = $"{win}";
			Lose.text = $"{lose}";
			// Max(1, …) keeps the divisor above zero, so no games shows 0.00%; 3 wins and 1 loss
			// show 75.00%.
			WinRate.text = $"{win * 100f / Mathf.Max(1, win + lose):0.00}%";
			Rate.text = $"{kda:0.00}:1";
		}
	}
}
