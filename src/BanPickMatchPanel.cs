/*
 * Shows one ban/pick match. Init stores the Network, then fills the blue and red grids with one
 * slot per pick through RenderValue, which needs that Network. Result later writes the score.
 */
using System.Collections.Generic;
using Banpick;
using Syvovan.UI;
using UnityEngine;
using UnityEngine.UI;
using Syvovan.Tool;

/// <summary>
/// 一场比赛的内容界面
/// </summary>
public class BanPickMatchPanel : MonoBehaviour
{
    public GameObject ChampSlot;
    public GridContainer BlueContainer;
    public GridContainer RedContainer;

    public Text Score;
    public Text BluePoint;
    public Text RedPoint;

    private Network Network;

    public void Init(Network network, List<PickInfo> blue, List<PickInfo> red)
    {
        Network = network;
        BlueContainer.Init(ChampSlot, RenderValue, blue);
        RedContainer.Init(ChampSlot, RenderValue, red);
        // The custom format "#.####" keeps up to four decimals and drops a leading zero, so 0.5
        // shows as ".5".
        BluePoint.text = $"{network.GetWeightSum(blue, red):#.####}";
    }

    private void RenderValue(GameObject obj, PickInfo pick)
    {
        var str = pick.Champ.Name;
        var tierValue = Network.GetTierValue(Store.Global.Config.Game.GetChampionIndex(pick.Champ.Name));

        obj.GetComponent<MatchValueSlot>().Init(str, tierValue, Color.white);
    }

    public void Result(Game game)
    {
        Score.text = $"{game.BlueScore}:{game.RedScore}";
    }
}
