/*
 * Makes an illusion's view look like the champion it copies. It takes the body and effect animator
 * controllers from that champion's view prefab and stores them as the view's defaults. It then
 * fades the sprite in by easing a shader noise threshold from 0 to 1 over half a second.
 */
using System.Collections;
using UnityEngine;

public class IllusionView : EntityViewComponent
{
	public Config Config;

	public override void Init(GameView view, Entity e)
	{
		ChampionView illusion = GetComponent<ChampionView>();
		GameObject viewPrefab = Config.GetEntityViewInfo((e as Illusion).GetInfo().Name).ViewPrefab;
		ChampionView original = viewPrefab.GetComponent<ChampionView>();
		GetComponent<Animator>().runtimeAnimatorController = viewPrefab.GetComponent<Animator>().runtimeAnimatorController;
		illusion.EffectRunner.runtimeAnimatorController = original.EffectRunner.runtimeAnimatorController;
		illusion.Default = GetComponent<Animator>().runtimeAnimatorController;
		illusion.DefaultEffect = illusion.EffectRunner.runtimeAnimatorController;
		StartCoroutine(CreateRoutine(0.5f));
	}

	private IEnumerator CreateRoutine(float time)
	{
		GetComponent<SpriteRenderer>().material.SetFloat("_NoiseThreshold", 0f);
		yield return UIAnimations.Ease(0f, 1f, EasingFunction.Ease.EaseOutExpo, time, delegate(float r)
		{
			GetComponent<SpriteRenderer>().material.SetFloat("_NoiseThreshold", r);
		});
		// Set after the ease so the fade ends at exactly 1 whatever the ease's last sample was.
		GetComponent<SpriteRenderer>().material.SetFloat("_NoiseThreshold", 1f);
	}
}
