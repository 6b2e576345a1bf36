/*
 * Coach variant of the resident. The label shows TodayData's coach name, and Act chooses among
 * five activities: wander, bathroom, shower, table and TV. Repeat rolls and missing or busy
 * facilities still skip the pass without updating PreAct. Movement, reservations and MoveToStadium
 * come unchanged from the base class.
 */
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public class GamingHouseCoach : GamingHouseAthlete
{
    protected override void InitName()
    {
        RectTransform canvas = GameObject.FindGameObjectWithTag("Canvas").GetComponent<RectTransform>();
        NameUI = Instantiate(NamePrefab);
        NameUI.transform.SetParent(canvas, false);
        NameUI.GetComponent<Ver2.MemberName>().Init(this, Store.Global.Get<TodayData>().CoachName);
    }

    protected override IEnumerator Act()
    {
        // Rolls 0..4. These numbers are the coach's own, so case 1 here is the bathroom, not the
        // bed as in the base class.
        var act = Random.Range(0, 5);
        if (PreAct == act)
        {
            yield break;
        }
        switch (act)
        {
            case 0:
                yield return RandomMoveAct();
                break;
            case 1:
                if (House.Bathrooms.Count == 0)
                {
                    yield break;
                }
                HouseBathroom bath = House.Bathrooms.RandomSelect(new UnityRandom());
                if (bath.IsUsing)
                {
                    yield break;
                }
                yield return BathroomAct(bath);
                break;
            case 2:
                if (House.Showers.Count == 0)
                {
                    yield break;
                }
                HouseShower shower = House.Showers.RandomSelect(new UnityRandom());
                if (shower.IsUsing)
                {
                    yield break;
                }
                yield return ShowerAct(shower);
                break;
            case 3:
                if (House.Table.IsFull)
                {
                    yield break;
                }
                yield return TableAct();
                break;
            case 4:
                if (House.TV == null || House.TV.IsFull)
                {
                    yield break;
                }
                yield return TVAct();
                break;
        }
        PreAct = act;
    }
}
