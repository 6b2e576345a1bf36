/*
 * Init shows the Image sprite for the Dealer, Healer or Tanker position; any other MatchPosition
 * value leaves the current sprite unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClassTag : MonoBehaviour
{
    public Sprite Healer;
    public Sprite Dealer;
    public Sprite Tanker;
    public void Init(MatchPosition pos)
    {
        switch (pos)
        {
            case MatchPosition.Dealer:
                GetComponent<Image>().sprite = Dealer;
                break;
            case MatchPosition.Healer:
                GetComponent<Image>().sprite = Healer;
                break;
            case MatchPosition.Tanker:
                GetComponent<Image>().sprite = Tanker;
                break;
        }
    }
}
