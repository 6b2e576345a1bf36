/*
 * Ban/pick contract: register athletes to a team, record picks and bans, apply random weighting
 * over a range, and ask for recommended picks, bans or a team's best picks.
 */
using System.Collections.Generic;
using UnityEngine;
using Ver2;

namespace Banpick
{
    public interface IBanPick
    {
        void Add(Athlete athlete, TeamType team);
        void Pick(ChampionInfo champ, TeamType team, Athlete athlete);
        void Ban(ChampionInfo champ);
        void ApplyRandomWeight(RangeInfo range);
        ChampionInfo RecommendPick(TeamType team, bool isMine);
        ChampionInfo RecommendBan(TeamType team, bool isMine);
        List<PickInfo> GetBest(TeamType team);
    }
}
