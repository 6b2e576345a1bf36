/*
 * Death effect that spawns an extra effect prefab in its place. It copies the dead champion's
 * facing and hit sprite, then flashes that sprite by raising _FlashRange from 0 to 1 over 0.4
 * seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShadowmancerUltDeath : DeathEffectView
{
	public Config Config;

	private GameObject Dead;

	public GameObject Effect;

	public override void Init(ChampionView champ)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(Effect);
		gameObject.transform.SetParent(transform.parent, false);
		gameObject.transform.position = transform.position;
		Dead = champ.gameObject;
		GetComponent<SpriteRenderer>().flipX = champ.GetComponent<SpriteRenderer>().flipX;
		GetComponent<SpriteRenderer>().sprite = Config.GetEntityViewInfo(champ.Info.ID).Hit;
		StartCoroutine(FlashRoutine());
	}

	private IEnumerator FlashRoutine()
	{
		yield return UIAnimations.Ease(0f, 1f, EasingFunction.Ease.Linear, 0.4f, delegate(float r)
		{
			GetComponent<SpriteRenderer>().material.SetFloat("_FlashRange", r);
		});
		GetComponent<SpriteRenderer>().material.SetFloat("_FlashRange", 1f);
	}

	private void Update()
	{
		// Stays while the dead champion's object exists and is hidden, and destroys itself once
		// that object is shown again or destroyed.
		if ((bool)Dead && !Dead.activeSelf)
		{
			return;
		}
		Destroy(gameObject);
	}
}
