/*
 * Serializable holder for two float coefficients, attack speed and skill speed.
 */
using UnityEngine;
using System;

[Serializable]
public class StatBuffCoef
{
	public float AttackSpeed;
	public float SkillSpeed;
}
