/*
 * Scores a draft for the blue side. Pairwise synergy inside each team adds for blue and subtracts
 * for red. Pairwise counter values between the two teams add or subtract. Sigmoid turns the total
 * into a value between 0 and 1. The synergy and counter tables are static and shared by all
 * instances, so Init must load them before any Predict call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Newtonsoft.Json;

namespace Banpick
{
	[Serializable]
	public class Regression : INewNetwork, IModel
	{
		private static List<List<float>> Synergy;

		private static List<List<float>> Counter;

		public float Mid
		{
			get
			{
				return 1f;
			}
		}

		/// <summary>
		/// Both JSON texts must hold a list of float rows; each call replaces the tables for every
		/// instance.
		/// </summary>
		public static void Init(string synergyJson, string counterJson)
		{
			Synergy = JsonConvert.DeserializeObject<List<List<float>>>(synergyJson);
			Counter = JsonConvert.DeserializeObject<List<List<float>>>(counterJson);
		}

		public void Fit(List<PickInfo> blue, List<PickInfo> red, int blueScore, int redScore, Strategy blueStrategy, Strategy redStrategy)
		{
		}

		public void Fit(List<PickInfo> blue, List<PickInfo> red, Strategy blueStrategy, Strategy redStrategy, float weight)
		{
		}

		/// <summary>
		/// A total of 0 maps to 0.5; positive totals lean toward 1 (blue favoured) and negative
		/// ones toward 0.
		/// </summary>
		private float Sigmoid(float x)
		{
			return 1f / (1f + Mathf.Exp(0f - x));
		}

		public float Predict(List<PickInfo> blue, List<PickInfo> red, Strategy blueStrategy, Strategy redStrategy)
		{
			List<int> bluePicks = blue.Select((PickInfo bl) => bl.ChampIndex).ToList();
			List<int> redPicks = red.Select((PickInfo rl) => rl.ChampIndex).ToList();
			// Sorting means that for i > j, picks[i] >= picks[j], so only the [larger][smaller]
			// half of the Synergy table is ever read.
			bluePicks.Sort();
			redPicks.Sort();
			float score = 0f;
			for (int i = 0; i < 4; i++)
			{
				for (int j = 0; j < i; j++)
				{
					score += Synergy[bluePicks[i]][bluePicks[j]];
					score -= Synergy[redPicks[i]][redPicks[j]];
				}
			}
			foreach (int bluePick in bluePicks)
			{
				foreach (int redPick in redPicks)
				{
					// Counter is also read as [larger][smaller], and the sign follows which team
					// holds the larger index: blue 2 vs red 5 adds Counter[5][2], blue 7 vs red 3
					// subtracts Counter[7][3], and equal indices subtract Counter[x][x].
					if (bluePick < redPick)
					{
						score += Counter[redPick][bluePick];
					}
					else
					{
						score -= Counter[bluePick][redPick];
					}
				}
			}
			return Sigmoid(score);
		}
	}
}
