/*
 * Learns a linear score for a draft from per-champion ChampSet tables: one holds synergy with
 * allies and the other holds matchups against enemies. Each table is created on first lookup under
 * the champion's name. Scores add up pairwise entries, each read with the athlete's Attack and
 * Defence, and a lone pick with no enemies falls back to its whole-table score. Adjust compares
 * the predicted sums with the actual team scores. It splits each error into a tier share, applied
 * to every picked champion's own tables, and a pairwise share spread over the same pairs the
 * prediction read.
 */
using System.Collections.Generic;

namespace Banpick
{
    [System.Serializable]
    public class LinearNetwork : INetwork
    {

        /// <summary>
        /// Keyed by champion name; each ChampSet holds that champion's scores toward its teammates
        /// and is read when the champion is on the scoring side.
        /// </summary>
        private readonly Dictionary<string, ChampSet> Allies = new Dictionary<string, ChampSet>();
        /// <summary>
        /// Keyed by the scoring side's champion name; each ChampSet holds that champion's scores
        /// against each opposing champion.
        /// </summary>
        private readonly Dictionary<string, ChampSet> Enemies = new Dictionary<string, ChampSet>();

        public override void CheckSoftReset()
        {
        }

        /// <summary>
        /// Each team is scored from its own side, with the other team as enemies, and the two sums
        /// are subtracted. Positive values favour my.
        /// </summary>
        public override float GetWeightDiff(List<PickInfo> my, List<PickInfo> enemy)
        {
            var myScore = GetWeightSum(my, enemy);
            var enemyScore = GetWeightSum(enemy, my);
            return myScore - enemyScore;
        }
        /// <summary>
        /// Counts every ordered pair of distinct picks, so picks A and B add both A's score toward
        /// B and B's score toward A. A single pick returns its whole-table score instead, and an
        /// empty list returns 0.
        /// </summary>
        public override float GetWeightSum(List<PickInfo> picked)
        {
            float sum = 0;
            if (picked.Count == 1)
                return GetAllScore(picked[0]);
            foreach (var p1 in picked)
            {
                foreach (var p2 in picked)
                {
                    if (p1 != p2)
                        sum += GetAllyScore(p1, p2);
                }
            }
            return sum;
        }

        public override float GetWeightSum(List<PickInfo> picked, List<PickInfo> enemyPicked)
        {
            float sum = 0;

            // Only a lone pick with no enemies takes the whole-table shortcut. One pick facing
            // enemies goes through the pair loops, where its ally loop adds nothing.
            if (picked.Count == 1 && enemyPicked.Count == 0)
                return GetAllScore(picked[0]);

            foreach (var p1 in picked)
            {
                foreach (var p2 in enemyPicked)
                    sum += GetEnemyScore(p1, p2);
                foreach (var p2 in picked)
                {
                    if (p1 != p2)
                        sum += GetAllyScore(p1, p2);
                }
            }
            return sum;
        }

        /// <summary>
        /// Creates both tables if needed, then adds what each ChampSet reports across all its
        /// entries for the athlete's Attack and Defence.
        /// </summary>
        private float GetAllScore(PickInfo pick)
        {
            if (!Allies.ContainsKey(pick.Champ.Name))
                Allies.Add(pick.Champ.Name, new ChampSet());
            if (!Enemies.ContainsKey(pick.Champ.Name))
                Enemies.Add(pick.Champ.Name, new ChampSet());
            int ca = pick.Athlete.Attack;
            int cd = pick.Athlete.Defence;
            return Allies[pick.Champ.Name].GetAllScore(ca, cd) + Enemies[pick.Champ.Name].GetAllScore(ca, cd);
        }

        private float GetEnemyScore(PickInfo ally, PickInfo enemy)
        {
            if (!Enemies.ContainsKey(ally.Champ.Name))
                Enemies.Add(ally.Champ.Name, new ChampSet());
            return Enemies[ally.Champ.Name].Score(enemy.Champ.Name, ally.Athlete.Attack, ally.Athlete.Defence);
        }

        private float GetAllyScore(PickInfo ally, PickInfo target)
        {
            if (!Allies.ContainsKey(ally.Champ.Name))
                Allies.Add(ally.Champ.Name, new ChampSet());
            return Allies[ally.Champ.Name].Score(target.Champ.Name, ally.Athlete.Attack, ally.Athlete.Defence);
        }
        /// <summary>
        /// The name-only overloads move a champion's tier, while the overloads with a target move
        /// one pair entry. Each overload creates the table on first use.
        /// </summary>
        private void AdjustAlly(string allyName, float delta)
        {
            if (!Allies.ContainsKey(allyName))
                Allies.Add(allyName, new ChampSet());
            Allies[allyName].Adjust(delta);
        }

        private void AdjustAlly(string allyName, string targetName, int atk, int def, float total, float delta)
        {
            if (!Allies.ContainsKey(allyName))
                Allies.Add(allyName, new ChampSet());
            Allies[allyName].Adjust(targetName, atk, def, total, delta);
        }

        private void AdjustEnemy(string allyName, string enemyName, int atk, int def, float total, float delta)
        {
            if (!Enemies.ContainsKey(allyName))
                Enemies.Add(allyName, new ChampSet());
            Enemies[allyName].Adjust(enemyName, atk, def, total, delta);
        }

        private void AdjustEnemy(string enemyName, float delta)
        {
            if (!Enemies.ContainsKey(enemyName))
                Enemies.Add(enemyName, new ChampSet());
            Enemies[enemyName].Adjust(delta);
        }

        private float GetAllyTier(PickInfo ally)
        {
            if (!Allies.ContainsKey(ally.Champ.Name))
                Allies.Add(ally.Champ.Name, new ChampSet());
            return Allies[ally.Champ.Name].Tier;
        }

        private float GetEnemyTier(PickInfo enemy)
        {
            if (!Enemies.ContainsKey(enemy.Champ.Name))
                Enemies.Add(enemy.Champ.Name, new ChampSet());
            return Enemies[enemy.Champ.Name].Tier;
        }

        /// <summary>
        /// The tier part of a side's prediction: its own picks' ally tiers plus the opposing picks'
        /// enemy tiers.
        /// </summary>
        private float GetTierSum(List<PickInfo> myPick, List<PickInfo> enemyPick)
        {
            float sum = 0;
            foreach (var p in myPick)
                sum += GetAllyTier(p);
            foreach (var p in enemyPick)
                sum += GetEnemyTier(p);
            return sum;
        }

        /// <summary>
        /// Example: blueS 10 with predicted blueSum 8 and tiersum 2 gives blueDelta 2,
        /// blueTierDelta 2 * 2 / 8 = 0.5 and blueWeightDelta 1.5. Every prediction is computed
        /// before any table changes, so the updates below never read partly adjusted values.
        /// </summary>
        public override void Adjust(List<PickInfo> bluePick, List<PickInfo> redPick, int blueS, int redS)
        {
            var blueSum = GetWeightSum(bluePick, redPick);
            var redSum = GetWeightSum(redPick, bluePick);
            var blueDelta = blueS - blueSum;
            var redDelta = redS - redSum;
            var tiersum = GetTierSum(bluePick, redPick);
            var rtiersum = GetTierSum(redPick, bluePick);
            // Divides by blueSum; a predicted sum of zero sends the whole delta to tier.
            var blueTierDelta = blueSum != 0 ? blueDelta * (tiersum / blueSum) : blueDelta;// tier could be negative. (countering)
            var redTierDelta = redSum != 0 ? redDelta * (rtiersum / redSum) : redDelta;
            var blueWeightDelta = blueDelta - blueTierDelta;
            var redWeightDelta = redDelta - redTierDelta;

            // Each blue champion's ally tier takes blue's tier share and its enemy tier takes
            // red's share. This matches how GetTierSum counts a blue pick in each side's
            // prediction.
            foreach (var p in bluePick)
            {
                AdjustAlly(p.Champ.Name, blueTierDelta);
                AdjustEnemy(p.Champ.Name, redTierDelta);
            }
            // Red champions receive the tier shares, as blue does above.
            foreach (var p in redPick)
            {
                AdjustAlly(p.Champ.Name, redTierDelta);
                AdjustEnemy(p.Champ.Name, blueTierDelta);
            }

            // Pair entries receive the weight share. blueSum - tiersum is the pairwise part of
            // blue's prediction (6 in the example above) and is passed as the total for those
            // pairs.
            foreach (var p1 in bluePick)
            {
                var atk = p1.Athlete.Attack;
                var def = p1.Athlete.Defence;
                foreach (var p2 in redPick)
                    AdjustEnemy(p1.Champ.Name, p2.Champ.Name, atk, def, blueSum - tiersum, blueWeightDelta);
                foreach (var p2 in bluePick)
                {
                    if (p1 != p2)
                        AdjustAlly(p1.Champ.Name, p2.Champ.Name, atk, def, blueSum - tiersum, blueWeightDelta);
                }
            }
            foreach (var p1 in redPick)
            {
                var atk = p1.Athlete.Attack;
                var def = p1.Athlete.Defence;
                foreach (var p2 in bluePick)
                    AdjustEnemy(p1.Champ.Name, p2.Champ.Name, atk, def, redSum - rtiersum, redWeightDelta);
                foreach (var p2 in redPick)
                {
                    if (p1 != p2)
                        AdjustAlly(p1.Champ.Name, p2.Champ.Name, atk, def, redSum - rtiersum, redWeightDelta);
                }
            }
        }

        public override void SoftReset()
        {

        }

        /// <summary>
        /// Returns the sum of the champion's ally and enemy tiers, creating empty tables for a name
        /// not seen before.
        /// </summary>
        public override float GetTierValue(string champ)
        {
            if (!Allies.ContainsKey(champ))
                Allies.Add(champ, new ChampSet());
            if (!Enemies.ContainsKey(champ))
                Enemies.Add(champ, new ChampSet());
            return Allies[champ].Tier + Enemies[champ].Tier;
        }
    }
}
