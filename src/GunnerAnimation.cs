/*
 * Animates a gunner champion in code instead of through the Animator. One tracked coroutine at a
 * time writes the sprites: the idle/run loop, an attack or skill, a hit, death or the ultimate.
 * The lower body draws on the main renderer, while the upper body and effect use separate
 * renderers, so attacks can play over running legs. Triggers and flags from the base view pick
 * which routine replaces the current one. Every one-shot routine except death restarts the idle
 * loop when it finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One sprite that stays on screen for Time seconds.
/// </summary>
[Serializable]
public class SpriteKeyFrame
{
	public Sprite Frame;

	public float Time;
}
[Serializable]
public class CustomClip
{
	public List<SpriteKeyFrame> Frames;

	/// <summary>
	/// Total length of one pass; frames of 0.1, 0.2 and 0.1 give 0.4.
	/// </summary>
	public float Duration => Frames.Sum((SpriteKeyFrame f) => f.Time);

	/// <summary>
	/// Wraps the scaled time into one pass, then walks the frames, subtracting each frame's time
	/// until one covers the rest. With frames 0.1/0.2/0.1 and time 0.65 at speed 1, 0.65 % 0.4 =
	/// 0.25; after subtracting 0.1, 0.15 &lt;= 0.2 picks the second frame. A zero Duration makes
	/// the modulo NaN, so no frame matches and null is returned.
	/// </summary>
	public Sprite GetSprite(float time, float speed)
	{
		float loopTime = time * speed % Duration;
		for (int i = 0; i < Frames.Count; i++)
		{
			if (loopTime <= Frames[i].Time)
			{
				return Frames[i].Frame;
			}
			loopTime -= Frames[i].Time;
		}
		return null;
	}

	/// <summary>
	/// Plays each frame once in real time without looping; callers yield on it to wait for the
	/// whole clip.
	/// </summary>
	public IEnumerator Run(SpriteRenderer renderer)
	{
		foreach (SpriteKeyFrame f in Frames)
		{
			renderer.sprite = f.Frame;
			yield return new WaitForSeconds(f.Time);
		}
	}
}
public class GunnerAnimation : ChampionView
{
	public SpriteRenderer UpperBody;

	public CustomClip Idle;

	public CustomClip RunningDown;

	public CustomClip RunningUp;

	public CustomClip IdleAttack;

	public CustomClip AttackForward;

	public CustomClip AttackBackward;

	public CustomClip AttackEffect;

	public CustomClip AttackForwardEffect;

	public CustomClip AttackBackwardEffect;

	public CustomClip SkillEffect;

	public CustomClip SkillForwardEffect;

	public CustomClip SkillBackwardEffect;

	public CustomClip Dead;

	public CustomClip Hit;

	public CustomClip UltPre;

	public CustomClip UltAim;

	public CustomClip UltLoop;

	public CustomClip UltEnd;

	private bool IsMoving = false;

	/// <summary>
	/// Shared clock for the run and idle loops; AttackRoutine also advances it so the legs keep
	/// their phase through an attack.
	/// </summary>
	private float MovingTime = 0f;

	/// <summary>
	/// The one routine that writes the sprites; each Run* method stops it before starting a new
	/// one.
	/// </summary>
	private IEnumerator RunningRoutine;

	private float XDir = 0f;

	private bool UltEndTrigger = false;

	public override void Init(GameView view, Entity e)
	{
		base.Init(view, e);
		// Both animators are switched off so they do not overwrite the sprites these coroutines
		// set.
		GetComponent<Animator>().enabled = false;
		EffectRunner.enabled = false;
	}

	/// <summary>
	/// Runs on every activation, so a champion hidden by death starts in the idle loop when shown
	/// again.
	/// </summary>
	private void OnEnable()
	{
		MovingTime = 0f;
		RunningRoutine = RunIdle();
		StartCoroutine(RunningRoutine);
	}

	private IEnumerator RunIdle()
	{
		bool preMoving = false;
		EffectRunner.GetComponent<SpriteRenderer>().sprite = null;
		while (true)
		{
			MovingTime += Time.deltaTime;
			if (IsMoving)
			{
				UpperBody.sprite = RunningUp.GetSprite(MovingTime, 1f);
				GetComponent<SpriteRenderer>().sprite = RunningDown.GetSprite(MovingTime, 1f);
			}
			else
			{
				UpperBody.sprite = null;
				GetComponent<SpriteRenderer>().sprite = Idle.GetSprite(MovingTime, 1f);
			}
			// When the moving state flips, the clock restarts so the new loop begins at its first
			// frame on the next tick.
			if (preMoving != IsMoving)
			{
				MovingTime = 0f;
			}
			preMoving = IsMoving;
			yield return null;
		}
	}

	private IEnumerator AttackRoutine(CustomClip effect, CustomClip forwardEffect, CustomClip backwardEffect)
	{
		// Scales clip playback so the length of the IdleAttack clip stretches over the action's
		// playing time.
		float speed = IdleAttack.Duration / ActionPlayingTime;
		float t = 0f;
		while (t <= ActionPlayingTime)
		{
			t += Time.deltaTime;
			MovingTime += Time.deltaTime;
			// Facing decides which way counts as forward: with flipX set, TargetDir 1 gives XDir
			// -1 (the backward clips); otherwise TargetDir 1 gives XDir 1.
			if (GetComponent<SpriteRenderer>().flipX)
			{
				if (TargetDir == 1f)
				{
					XDir = -1f;
				}
				else
				{
					XDir = 1f;
				}
			}
			else if (TargetDir == 1f)
			{
				XDir = 1f;
			}
			else
			{
				XDir = -1f;
			}
			// While running, the legs keep playing RunningDown on MovingTime and the upper body
			// plays the attack. Standing still, the main sprite plays IdleAttack and the upper
			// body is cleared.
			if (IsMoving)
			{
				EffectRunner.GetComponent<SpriteRenderer>().sprite = ((XDir > 0f) ? forwardEffect : backwardEffect).GetSprite(t, speed);
				UpperBody.sprite = ((XDir > 0f) ? AttackForward : AttackBackward).GetSprite(t, speed);
				GetComponent<SpriteRenderer>().sprite = RunningDown.GetSprite(MovingTime, 1f);
			}
			else
			{
				EffectRunner.GetComponent<SpriteRenderer>().sprite = effect.GetSprite(t, speed);
				UpperBody.sprite = null;
				GetComponent<SpriteRenderer>().sprite = IdleAttack.GetSprite(t, speed);
			}
			yield return null;
		}
		RunningRoutine = RunIdle();
		StartCoroutine(RunningRoutine);
	}

	private IEnumerator HitRoutine()
	{
		UpperBody.sprite = null;
		EffectRunner.GetComponent<SpriteRenderer>().sprite = null;
		yield return Hit.Run(GetComponent<SpriteRenderer>());
		RunningRoutine = RunIdle();
		StartCoroutine(RunningRoutine);
	}

	private IEnumerator DeadRoutine()
	{
		UpperBody.sprite = null;
		EffectRunner.GetComponent<SpriteRenderer>().sprite = null;
		yield return Dead.Run(GetComponent<SpriteRenderer>());
		// Death ends without restarting idle; hiding the object leaves the next OnEnable to start
		// the loop again.
		gameObject.SetActive(value: false);
	}

	private IEnumerator UltRoutine()
	{
		UltEndTrigger = false;
		UpperBody.sprite = null;
		EffectRunner.GetComponent<SpriteRenderer>().sprite = null;
		yield return UltPre.Run(GetComponent<SpriteRenderer>());
		yield return UltAim.Run(GetComponent<SpriteRenderer>());
		// After the aim clip its last frame stays on screen until an "UltEnd" trigger sets the
		// flag.
		while (!UltEndTrigger)
		{
			yield return null;
		}
		yield return UltLoop.Run(GetComponent<SpriteRenderer>());
		yield return UltLoop.Run(GetComponent<SpriteRenderer>());
		yield return UltEnd.Run(GetComponent<SpriteRenderer>());
		RunningRoutine = RunIdle();
		StartCoroutine(RunningRoutine);
	}

	protected override void SetFlag(string flag, bool type)
	{
		if (flag == "Move")
		{
			IsMoving = type;
		}
	}

	protected override void SetTrigger(string trigger)
	{
		if (trigger == "Attack")
		{
			RunAttack();
		}
		if (trigger == "Skill")
		{
			RunSkill();
		}
		if (trigger == "Hit")
		{
			RunHit();
		}
		if (trigger == "Dead")
		{
			RunDead();
		}
		if (trigger == "Ult")
		{
			RunUlt();
		}
		if (trigger == "UltEnd")
		{
			UltEndTrigger = true;
		}
	}

	/// <summary>
	/// During an attack, AttackRoutine overwrites this value every frame.
	/// </summary>
	public void SetFloat(string flag, float value)
	{
		if (flag == "XDir")
		{
			XDir = value;
		}
	}

	/// <summary>
	/// When the death carries an effect, that effect's prefab is spawned at the same place and
	/// parent, given this view, and the champion is hidden at once. Otherwise the gunner's own dead
	/// clip plays.
	/// </summary>
	protected override void HandleDeath(DeathEvent e)
	{
		StopAllSound();
		if (e.Effect != null)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(Config.GetEffect(e.Effect));
			gameObject.transform.SetParent(base.transform.parent, false);
			gameObject.transform.position = base.transform.position;
			gameObject.GetComponent<DeathEffectView>().Init(this);
			base.gameObject.SetActive(value: false);
		}
		else
		{
			SetTrigger("Dead");
		}
	}

	/// <summary>
	/// Stopping the current routine first keeps two routines from writing the same renderers.
	/// </summary>
	private void RunHit()
	{
		StopCoroutine(RunningRoutine);
		RunningRoutine = HitRoutine();
		StartCoroutine(RunningRoutine);
	}

	private void RunDead()
	{
		StopCoroutine(RunningRoutine);
		RunningRoutine = DeadRoutine();
		StartCoroutine(RunningRoutine);
	}

	private void RunUlt()
	{
		StopCoroutine(RunningRoutine);
		RunningRoutine = UltRoutine();
		StartCoroutine(RunningRoutine);
	}

	private void RunAttack()
	{
		StopCoroutine(RunningRoutine);
		RunningRoutine = AttackRoutine(AttackEffect, AttackForwardEffect, AttackBackwardEffect);
		StartCoroutine(RunningRoutine);
	}

	private void RunSkill()
	{
		StopCoroutine(RunningRoutine);
		RunningRoutine = AttackRoutine(SkillEffect, SkillForwardEffect, SkillBackwardEffect);
		StartCoroutine(RunningRoutine);
	}
}
