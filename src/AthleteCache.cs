/*
 * Copies an athlete's stats, per-champion experience and property flags into a serializable
 * snapshot, so later queries read fixed values rather than the live athlete. AthleteMatch adds the
 * name and derives an in-game condition from how many other champions in a game carry the
 * moodmaker property.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class AthleteCache
{
	public int ID;

	public int Order;
	public int Attack;
	public int Defence;
	public int AttackSpeed;
	public int SkillSpeed;
	public int Vamp;
	public int Condition;

	public int[] Exps;

	public bool[] Props;
	public List<int> HasProp;
	public AthleteTargetProperty Target;

	public AthleteCache(Athlete athlete)
	{
		ID = athlete.ID;
		Order = athlete.Order;
		Attack = athlete.Attack;
		Defence = athlete.Defence;
		AttackSpeed = athlete.AttackSpeed;
		SkillSpeed = athlete.SkillSpeed;
		Vamp = athlete.Vamp;
		Condition = athlete.Condition;

		Exps = new int[100];
		for (int i = 0; i < 100; ++i)
			Exps[i] = athlete.GetExp(i);

		// Props is indexed by property ID, so IDs must lie in 0..99; ID 0 is skipped and never
		// flagged.
		Props = new bool[100];
		HasProp = new List<int>();
		foreach (var p in athlete.Properties)
			if (p.ID != 0)
			{
				Props[p.ID] = true;
				HasProp.Add(p.ID);
			}

		Target = athlete.Properties.Find(p => p is AthleteTargetProperty) as AthleteTargetProperty;
	}

	public int GetExp(int champ)
	{
		return Exps[champ];
	}

	public int GetStatSum(int champ)
	{
		// Experience counts double: Attack 10, Defence 5 and Exps 3 give 21.
		return Attack + Defence + 2 * Exps[champ];
	}

	public bool HasProperty<T>() where T : AthleteProperty, new()
	{
		return Props[new T().ID];
	}
}

[Serializable]
public class AthleteMatch : AthleteCache
{
	public string Name;

	public AthleteMatch(Athlete athlete) : base(athlete)
	{
		Name = athlete.Name;
	}

	public int GetConditionInGame(Game game)
	{
		var me = game.FindChampions(c => c.Athlete == this);
		if (me.Count == 0)
			return Condition;

		// Counts every other champion with the moodmaker property, whatever its team.
		var enemy = game.FindChampions(c => c != me[0] && c.Athlete != null && c.Athlete.HasProperty<AthleteMoodmakerProperty>()).Count;
		// Each counts +20; with Condition 10, two of them give 50, the clamp ceiling.
		return Mathf.Clamp(Condition + enemy * 20, -50, 50);
	}

	public AthleteTargetProperty FirstTargetProperty()
	{
		return Target;
	}
}
