/*
 * Drives the gunner's cooldown bar in three steps. Each base attack or skill eases the bar from
 * its current step to the next over the action's length in seconds, and an ult turns the ult
 * display off.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MatchChampionGunner : MatchChampion
{
	private int Index = 0;

	public override void Init(GameView view, int id, ChampionInfo info, string name, bool isMine)
	{
		base.Init(view, id, info, name, isMine);
		RectTransform bar = Cooltime.GetComponent<RectTransform>();
		// The bar starts with zero width.
		bar.sizeDelta = new Vector2(0f, bar.sizeDelta.y);
	}

	private IEnumerator CoolRoutine(float time, float from, float to)
	{
		float t = 0f;
		while (t <= time)
		{
			t += Time.deltaTime;
			// The last step can push t past time, so the ratio is clamped to 1.
			float ratio = Mathf.Min(1f, t / time);
			RectTransform bar = Cooltime.GetComponent<RectTransform>();
			EasingFunction.Function easingFunction = EasingFunction.GetEasingFunction(EasingFunction.Ease.EaseInExpo);
			bar.sizeDelta = new Vector2(CoolWidth * easingFunction(from, to, ratio), bar.sizeDelta.y);
			yield return null;
		}
	}

	protected override void OnAction(ActionEvent context)
	{
		if (context.Name == "BaseAttack" || context.Name == "Skill")
		{
			int index = Index;
			// Index cycles 0, 1, 2, so the bar goes 0 to 0.5, then 0.5 to 1.0, then 1.0 back to 0
			// on the third action.
			Index = (Index + 1) % 3;
			StartCoroutine(CoolRoutine((float)context.Length * View.FrameSec, (float)index * 0.5f, (float)Index * 0.5f));
		}
		else if (context.Name == "Ult")
		{
			SetUltOff();
		}
	}
}
