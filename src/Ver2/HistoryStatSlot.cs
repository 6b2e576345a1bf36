using UnityEngine;
using UnityEngine.UI;

namespace Ver2
{
	/// <summary>
	/// Per-champion ending statistics, read from EventData under the
	/// "Ending/Champ/&lt;name&gt;/..." keys.
	/// </summary>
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
			int @int = eventData.GetInt("Ending/Champ/" + champ + "/Win");
			int int2 = eventData.GetInt("Ending/Champ/" + champ + "/Lose");
			int int3 = eventData.GetInt("Ending/Champ/" + champ + "/Kill");
			int int4 = eventData.GetInt("Ending/Champ/" + champ + "/Death");
			int int5 = eventData.GetInt("Ending/Champ/" + champ + "/Assist");
			float num = (float)int3 + (float)int5;
			// With no deaths, (kills+assists) is scaled by 1.2 instead of dividing. For example, 4
			// kills, 6 assists and 0 deaths give 12.00:1.
			float num2 = ((int4 != 0) ? (num / (float)int4) : (num * 1.2f));
			Name.text = "champion." + champ.ToEnLower();
			Face.sprite = viewPrefab.GetComponent<SpriteRenderer>().sprite;
			Pick.text = $"{@int + int2}";
			Win.text = $"{@int}";
			Lose.text = $"{int2}";
			// Max(1, …) keeps an unpicked champion at 0.00% instead of dividing by zero.
			WinRate.text = $"{(float)@int * 100f / Mathf.Max(1, @int + int2):0.00}%";
			Rate.text = $"{num2:0.00}:1";
		}
	}
}
