/*
 * Counts respawns of every champion on the same team as the given champion and shows the total. It
 * listens to respawn events from all entities and filters them by team, and the count never
 * resets.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShadowmancerView : MonoBehaviour
{
	public Text StackText;

	private GameView View;

	private int Stack = 0;

	private TeamType Team;

	public void Init(GameView view, int id)
	{
		View = view;
		Team = (View.GetChampionView(id).GetComponent<ChampionView>().Info as Champion).Team;
		view.Subscribe<RespawnEvent>(OnRespawn);
	}

	private void OnRespawn(RespawnEvent context)
	{
		if ((View.GetChampionView(context.Entity).GetComponent<ChampionView>().Info as Champion).Team == Team)
		{
			Stack++;
			StackText.text = $"{Stack}";
		}
	}
}
