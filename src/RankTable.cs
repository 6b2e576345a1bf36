/*
 * Rebuilds a league ranking table. It destroys the old rows, looks up the league by name in
 * Store.Global, sorts its results best first, and stacks one RankSlot prefab per result.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class RankTable : MonoBehaviour
{
    public GameObject RankSlotPrefab;

    private List<GameObject> Ranks = new List<GameObject>();

    public void Init(string name, LeagueLevel level)
    {
        Clear();

        // The null-conditional cast makes competitions that are not leagues yield a null name, so
        // they never match.
        var results = new List<MatchResult>((Store.Global.QuerySingle<Competition>(l => (l as League)?.Info.Name == name) as League).MatchResults);
        results.Sort();
        results.Reverse();
        float height = RankSlotPrefab.GetComponent<RectTransform>().rect.height;

        int rankCount = 1;
        for (int i = 0; i < results.Count; i++)
        {

            // The rank jumps to the position whenever the previous result is strictly better, so
            // ties share a rank and leave a gap. For example, W > X = Y > Z gives 1, 2, 2, 4.
            if (i > 0 && results[i - 1].CompareTo(results[i]) == 1)
            {
                rankCount = i + 1;
            }
            
            // Rows start one prefab height below the top; with a height of 40 they land at -40,
            // -80, and so on.
            var obj = AddObject(RankSlotPrefab, -height * (i + 1));
            obj.GetComponent<RankSlot>().Init(rankCount, results[i]);
            Ranks.Add(obj);
        }
    }

    private GameObject AddObject(GameObject prefab, float y)
    {
        GameObject obj = Instantiate(prefab);
        RectTransform rt = obj.GetComponent<RectTransform>();
        rt.SetParent(transform);
        rt.localScale = new Vector3(1, 1, 1);
        rt.anchoredPosition = new Vector2(0, y);
        // Left and right edge offsets are zeroed and vertical ones kept, so the row's horizontal
        // span follows its anchors.
        rt.offsetMin = new Vector2(0, rt.offsetMin.y);
        rt.offsetMax = new Vector2(0, rt.offsetMax.y);
        return obj;
    }

    public void Clear()
    {
        foreach (var rank in Ranks)
        {
            Destroy(rank);
        }
        Ranks.Clear();
    }

}
