/*
 * Fills a donation message label with a random viewer nickname and the donated gold amount.
 */
using UnityEngine;

public class StreamingDonation : MonoBehaviour
{
    public StreamingConfig Config;

    public void Init(int gold)
    {
        var label = GetComponent<I18nLabel>();
        label.SetBuildParam(new System.Collections.Generic.Dictionary<string, string>{
            { "name", Config.RandomNick },
            { "value", $"{gold}" }
        });
    }
}
