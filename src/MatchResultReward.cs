/*
 * Counts up the last reward gold and four material amounts from zero, using the values stored in
 * KeepData.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MatchResultReward : MonoBehaviour
{
    public Text Gold;
    public List<Text> Materials;

    public void Run()
    {
        var keep = Store.Global.Get<KeepData>(KeepData.Player);
        this.StartCoroutine(RunAni(Gold, keep.LastGetGold, 0.5f, 0.8f, ""));
        // Uses exactly four slots, so Materials and LastGetMaterials need at least four entries
        // each.
        for (int i = 0; i < 4; i++)
        {
            this.StartCoroutine(RunAni(this.Materials[i], keep.LastGetMaterials[i], 0.5f, 0.8f, "x"));
        }
    }

    private IEnumerator RunAni(Text text, int goalValue, float wait, float ani, string pre)
    {
        yield return new WaitForSeconds(wait);
        yield return UIAnimations.Ease(0, goalValue, EasingFunction.Ease.EaseOutCirc, ani,
        (x) =>
        {
            // Values are floored while easing; materials get an "x" prefix, for example x12.
            text.text = $"{pre}{Mathf.FloorToInt(x)}";
        });
    }

}
