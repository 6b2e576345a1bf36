using UnityEngine;
using UnityEngine.UI;

//챔피언의 능력치 중 하나 해석
public class ChampionDescStat : MonoBehaviour
{
    public RectTransform Fill;		//채워질 위치
    public float Width;             //채워질 총 폭
    public DescType Type;           //능력치 종류

    //챔피언 정보로 생성
    public void Init(ChampionInfo info)
    {
        // Stats are read on a 0 to 5 scale, e.g. value 3 with Width 200 gives a fill of 120. A
        // Type that matches no branch leaves value 0 and an empty bar.
        int value = 0;

        if(Type == DescType.Attack)
            value = info.Attribute.Damage;

        if(Type == DescType.Defence)
            value = info.Attribute.Defence;

        if(Type == DescType.Heal)
            value = info.Attribute.Heal;

        if(Type == DescType.Range)
            value = info.Attribute.Range;

        if(Type == DescType.Speed)
            value = info.Attribute.Speed;

        //총 폭에 비율을 곱하여 최종 크기 조절
		Fill.sizeDelta = new Vector2(Width * value / 5f, Fill.sizeDelta.y);
    }
}
