/*
 * Shows how many stack events the given entity has raised; the count never resets.
 */
using UnityEngine;
using UnityEngine.UI;

public class StackView : MonoBehaviour
{
	public Text StackText;

	private int Stack = 0;

	public void Init(GameView view, int id)
	{
		view.Subscribe<StackEvent>(id, OnStack);
	}

	private void OnStack(StackEvent context)
	{
		Stack++;
		StackText.text = $"{Stack}";
	}
}
