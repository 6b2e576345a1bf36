/*
 * Learns a linear model of match outcome over 50 champion slots: one value per champion in Tiers
 * and one per ordered pair of own and enemy champion in MyAntis. A lineup's predicted margin is
 * its own tiers minus the enemy tiers plus the pair values. Adjust compares that prediction with
 * the real score difference and feeds the error back, part across each side's tiers and part
 * evenly across every own-enemy pair.
 */
using UnityEngine;
using ZeroFormatter;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

public class MidNetwork
{
	const int Count = 50;

	const float KTierWeight = 0.3f;
	const float KPairWeight = 0.7f;

	public List<float> Tiers = new List<float>();
	public virtual List<List<float>> MyAntis { get; set; } = new List<List<float>>();

	public MidNetwork()
	{
		Init();
	}

	public void Init()
	{
		Tiers.Clear();
		for (int i = 0; i < Count; ++i)
			Tiers.Add(0);

		MyAntis.Clear();
		for (int i = 0; i < Count; ++i)
		{
			MyAntis.Add(new List<float>());

			for (int j = 0; j < Count; ++j)
			{
				MyAntis[i].Add(0);
			}
		}
	}

	List<Banpick.PickInfo> GetPick(Game game, TeamType team)
	{
		var result = new List<Banpick.PickInfo>();
		var champs = game.FindChampions(c => c.Team == team);
		foreach (var champ in champs)
			result.Add(new Banpick.PickInfo(champ.Athlete, champ.InfoIndex));

		return result;
	}

	public void Adjust(Game game, TeamType my)
	{
		var bluePick = GetPick(game, TeamType.Blue);
		var redPick = GetPick(game, TeamType.Red);

		if(my == TeamType.Blue)
			Adjust(bluePick, redPick, game.BlueScore, game.RedScore);
		else
			Adjust(redPick, bluePick, game.RedScore, game.BlueScore);
	}

	public void Adjust(List<Banpick.PickInfo> myPick, List<Banpick.PickInfo> enemyPick, int myScore, int enemyScore)
	{
		var Max = GetWeightSum(myPick, enemyPick);
		// Prediction error; scores 3 to 1 against a predicted 0.5 give 1.5.
		var toBeFilled = myScore - enemyScore - Max;

		// Tier
		var TierSum = GetTierSum(myPick, enemyPick);
		// The tier share of the error, less what tiers already explain, is damped by 0.3 and
		// halved; own picks receive it positive and enemy picks negative.
		var toBeFilledTier = (toBeFilled * KTierWeight - TierSum) * KTierWeight * 0.5f;
		foreach (var info in myPick)
		{
			AdjustTier(info, toBeFilledTier / myPick.Count);
		}

		foreach (var info in enemyPick)
		{
			AdjustTier(info, -toBeFilledTier / enemyPick.Count);
		}


		// Pair
		var PairSum = GetPairSum(myPick, enemyPick);
		// The pair step is also damped by KTierWeight and then split over twice the number of
		// pairs.
		var toBeFilledPair = (toBeFilled * KPairWeight - PairSum) * KTierWeight;

		var n = myPick.Count * enemyPick.Count * 2;

		foreach (var info in myPick)
		{
			foreach (var info2 in enemyPick)
			{
				AdjustAnti(info, info2, toBeFilledPair / n);
			}
		}
	}

	void AdjustAnti(Banpick.PickInfo c1, Banpick.PickInfo c2, float w)
	{
		MyAntis[c1.ChampIndex][c2.ChampIndex] += w;
	}

	void AdjustTier(Banpick.PickInfo c, float w)
	{
		// Scales the step by stat sum: a sum of 0 gives 0.5 + 0.5 * 100/100 = 1, while a sum of
		// 100 or more gives 0.5 + 0.5 * 1/100 = 0.505.
		Tiers[c.ChampIndex] += w * (0.5f + 0.5f * Mathf.Max(1, 100 - c.Cache.GetStatSum(c.ChampIndex)) / 100f);
	}

	public float GetPairSum(List<Banpick.PickInfo> picked, List<Banpick.PickInfo> enemyPicked)
	{
		float ret = 0;

		foreach (var info1 in picked)
			foreach (var info2 in enemyPicked)
				ret += MyAntis[info1.ChampIndex][info2.ChampIndex];

		return ret;
	}

	public float GetTierSum(List<Banpick.PickInfo> picked, List<Banpick.PickInfo> enemyPicked)
	{
		float ret = 0;
		foreach (var info in picked)
			ret += Tiers[info.ChampIndex];

		foreach (var info in enemyPicked)
			ret -= Tiers[info.ChampIndex];

		return ret;
	}

	public float GetWeightSum(List<Banpick.PickInfo> picked, List<Banpick.PickInfo> enemyPicked)
	{
		return GetTierSum(picked, enemyPicked) + GetPairSum(picked, enemyPicked);
	}

	public float GetTierValue(int idx)
	{
		return 0;
	}
}
