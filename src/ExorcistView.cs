/*
 * Shows a stack count for one entity. Each stack event adds one until the stacks are applied.
 * Applying animates the shown number down to zero. The next respawn after an apply resets the
 * count to zero.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ExorcistView : MonoBehaviour
{
	public Text StackText;

	private GameView View;

	private int Stack = 0;

	private bool IsApplyed = false;

	public void Init(GameView view, int id)
	{
		View = view;
		view.Subscribe<RespawnEvent>(id, OnRespawn);
		view.Subscribe<StackEvent>(id, OnStack);
		view.Subscribe<StackApplyEvent>(id, OnStackApply);
	}

	private void OnStack(StackEvent context)
	{
		if (!IsApplyed)
		{
			Stack++;
			StackText.text = $"{Stack}";
		}
	}

	private void OnRespawn(RespawnEvent context)
	{
		if (IsApplyed)
		{
			Stack = 0;
			IsApplyed = false;
		}
		StackText.text = $"{Stack}";
	}

	private void OnStackApply(StackApplyEvent e)
	{
		IsApplyed = true;
		// Duration is counted in frames; multiplying by FrameSec turns it into seconds for the
		// ease.
		float time = (float)e.Duration * View.FrameSec;
		StartCoroutine(UIAnimations.Ease(Stack, 0f, EasingFunction.Ease.Linear, time, delegate(float r)
		{
			StackText.text = $"{Mathf.RoundToInt(r)}";
		}));
	}
}
