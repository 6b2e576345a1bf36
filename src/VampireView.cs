/*
 * Shows one entity's bleed count from BleedCountEvent and hides the counter once the count reaches
 * 13.
 */
using UnityEngine;
using UnityEngine.UI;

public class VampireView : MonoBehaviour
{
    public Text StackText;

    public void Init(GameView view, int id)
    {
        view.Subscribe<BleedCountEvent>(id, OnBleedCount);
    }

    private void OnBleedCount(BleedCountEvent context)
    {
        StackText.text = $"{context.Count}";
        if (context.Count == 13)
        {
            StackText.gameObject.SetActive(false);
        }
    }
}
