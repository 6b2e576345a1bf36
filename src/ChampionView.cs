/*
 * Displays one simulated entity in Unity by reacting to events that the GameView delivers under
 * the entity's name. The handlers move the sprite, drive the body Animator and EffectRunner in
 * step, spawn effect prefabs, lay out buff icons and play sounds. GamePosition is the shared
 * simulated position: handlers and coroutines write it, LateUpdate adds the airborne offset and
 * applies it to the transform, and Update derives draw order from it. Init must run first, because
 * it caches the default controllers and the shadow offset and registers the handlers. IsDead is
 * set by HandleDeath and cleared by HandleRespawn, and while it is set, animator parameter changes
 * are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ChampionView : EntityView
{
    public Config Config;
    public GameObject Shadow;
    public Animator EffectRunner;
    public RuntimeAnimatorController Buffed;
    public RuntimeAnimatorController BuffedEffect;
    public GameObject ShieldRange;
    public GameObject InfoUI;
    /// <summary>
    /// Seconds the last action lasts: LastActionLength frames times View.FrameSec, for example 30
    /// frames at 0.02 s gives 0.6 s. Before View is assigned it returns 9999.
    /// </summary>
    public float ActionPlayingTime
    {
        get
        {
            if (View == null)
            {
                return 9999;
            }
            return LastActionLength * View.FrameSec;
        }
    }
    /// <summary>
    /// The running knock-up coroutine, kept so that a new knock-up can stop it first.
    /// </summary>
    IEnumerator Airborne;
    /// <summary>
    /// Constant acceleration in local units per second squared that AirborneRoutine applies; it is
    /// negative, so it pulls downward.
    /// </summary>
    float AirborneSpeed = -300;
    /// <summary>
    /// Height above GamePosition that LateUpdate adds; 0 means on the ground.
    /// </summary>
    float AirborneY;
    /// <summary>
    /// Length in simulation frames of the last ActionEvent.
    /// </summary>
    int LastActionLength;
    /// <summary>
    /// 1 when the last action's target is to the right, -1 when it is to the left.
    /// </summary>
    protected float TargetDir;

    /// <summary>
    /// Effects attached to this view (not separate); HandleEffectEnd ends them and OnDisable
    /// destroys them.
    /// </summary>
    readonly List<GameObject> Effects = new List<GameObject>();
    /// <summary>
    /// Resting local y of the shadow, used as the baseline when the sprite is lifted.
    /// </summary>
    float ShadowYDelta;

    /// <summary>
    /// Alternates between 0 and 1 on each base attack, so the animator can switch between two
    /// attack clips.
    /// </summary>
    int AttackIndex;
    /// <summary>
    /// Controllers captured in Init and restored when the "Ult" buff ends or the entity dies.
    /// </summary>
    internal RuntimeAnimatorController Default;
    internal RuntimeAnimatorController DefaultEffect;
    /// <summary>
    /// Stat icons keyed by stat name plus "Buff" or "Debuff"; timed effect icons are keyed by
    /// effect name.
    /// </summary>
    readonly Dictionary<string, GameObject> BuffIcons = new Dictionary<string, GameObject>();
    readonly Dictionary<string, GameObject> TimeBuffIcons = new Dictionary<string, GameObject>();
    bool IsDead;
    /// <summary>
    /// Next icon slot; each slot sits 15 units further right, and every BuffStateEvent resets it to
    /// 0.
    /// </summary>
    int BuffIndex;
    /// <summary>
    /// Simulated position in the parent's local space, without the airborne lift.
    /// </summary>
    internal Vector3 GamePosition;
    GameObject InfoInstance;

    /// <summary>
    /// Handles to the running flash and move coroutines, so a new flash or move can stop the old
    /// one.
    /// </summary>
    IEnumerator FlashEffect;
    IEnumerator RunningMove;

    GameObject BardUltEffect;

    /// <summary>
    /// Pairs of a key (action name or audio name) and the coroutine playing that sound, so sounds
    /// can be stopped per key or all at once.
    /// </summary>
    readonly List<(string, IEnumerator)> PlayingSound = new List<(string, IEnumerator)>();

    public override void Init(GameView view, Entity e)
    {
        base.Init(view, e);
        // Captured before any buff swaps controllers, so these are the values restored later.
        Default = GetComponent<Animator>().runtimeAnimatorController;
        DefaultEffect = EffectRunner.runtimeAnimatorController;
        ShadowYDelta = Shadow.transform.localPosition.y;
        // Every subscription is keyed by the entity name, so this view only receives its own
        // entity's events.
        View.Subscribe<TargetableSpawnEvent>(e.Name, HandleSpawn);
        View.Subscribe<StopEvent>(e.Name, HandleStop);
        View.Subscribe<MoveEvent>(e.Name, HandleMove);
        View.Subscribe<ActionEvent>(e.Name, HandleAction);
        View.Subscribe<AirborneEvent>(e.Name, HandleAirborne);
        View.Subscribe<HitEvent>(e.Name, HandleHit);
        View.Subscribe<DeathEvent>(e.Name, HandleDeath);
        View.Subscribe<EffectEvent>(e.Name, HandleEffect);
        View.Subscribe<EffectEndEvent>(e.Name, HandleEffectEnd);
        View.Subscribe<PosEffectEvent>(e.Name, HandlePosEffect);
        View.Subscribe<DirEffectEvent>(e.Name, HandleDirEffect);
        View.Subscribe<TargetEffectEvent>(e.Name, HandleTargetEffect);
        View.Subscribe<TeleportEvent>(e.Name, HandleTeleport);
        View.Subscribe<FlagEvent>(e.Name, HandleFlag);
        View.Subscribe<TriggerEvent>(e.Name, HandleTrigger);
        View.Subscribe<StartBuffEvent>(e.Name, HandleStartBuff);
        View.Subscribe<EndBuffEvent>(e.Name, HandleEndBuff);
        View.Subscribe<CastEvent>(e.Name, HandleCast);
        View.Subscribe<FlashEvent>(e.Name, HandleFlash);
        View.Subscribe<BuffStateEvent>(e.Name, HandleBuffState);
        View.Subscribe<SetActiveEvent>(e.Name, HandleSetActive);
        View.Subscribe<CancelEvent>(e.Name, HandleCancel);

        // Without a root tagged "ChampionInfoUI", no info panel is made and InfoInstance stays
        // null; OnDestroy allows for that.
        var uiRoot = GameObject.FindGameObjectWithTag("ChampionInfoUI");
        if (!uiRoot)
        {
            return;
        }
        InfoInstance = Instantiate(InfoUI);
        // Passing false keeps the panel's local layout instead of preserving its world position.
        InfoInstance.GetComponent<RectTransform>().SetParent(uiRoot.GetComponent<RectTransform>(), false);

        var targetable = e as Targetable;
        if (e is Actionable actionable)
        {
            // Info is passed only when the actionable is a Champion; otherwise null reaches
            // MatchChampion.
            InfoInstance.GetComponent<MatchChampion>().Init(View, actionable.Name, (actionable as Champion)?.GetInfo(), e.ViewName, View.PlayerTeam == actionable.Team);
            // The sprite is hue-shifted when this entity is ult-linked, or when it is not and its
            // linked partner is.
            if (actionable.LinkState == LinkType.UltLink || (actionable.LinkState == LinkType.NotUltLink && actionable.Linked.LinkState == LinkType.UltLink))
            {
                GetComponent<SpriteRenderer>().material.SetVector("_HSVAAdjust", new Vector4(-1.3f, 0, 0, 0));
            }
        }
        else
        {
            // Other targetables look for info first as a Champion, then through
            // IChampionable.AsChampion.
            var info = (targetable as Champion)?.GetInfo();
            if (info == null)
            {
                if (targetable is IChampionable championable)
                {
                    info = championable.AsChampion.GetInfo();
                }
            }
            InfoInstance.GetComponent<MatchChampion>().Init(View, targetable.Name, info, targetable.ViewName, View.PlayerTeam == targetable.Team);
        }
    }

    void HandleCancel(CancelEvent context)
    {
        // HandleAction stores sounds under the action name, so a cancel stops only that action's
        // sounds.
        StopSound(context.Name);
    }

    void HandleTargetEffect(TargetEffectEvent e)
    {
        var prefab = View.Config.GetEffect(e.Type);
        if (prefab == null)
        {
            return;
        }
        var instance = Instantiate(prefab);
        // A separate effect is parented beside the entity at its position plus the offset and does
        // not follow it; otherwise it becomes a child and moves with it.
        if (e.IsSeparate)
        {
            instance.transform.SetParent(transform.parent);
            instance.transform.localPosition = transform.localPosition + new Vector3(e.SpawnOffset.x, e.SpawnOffset.y, 0);
        }
        else
        {
            instance.transform.SetParent(transform);
            instance.transform.localPosition = new Vector3(e.SpawnOffset.x, e.SpawnOffset.y, 0);
        }

        var destroy = instance.GetComponent<DestroyAfter>();
        if (destroy)
        {
            // DestroyAfter receives the absolute end frame, start frame plus duration.
            destroy.Set(View, e.Frame + e.Time);
        }

        var effect = instance.GetComponent<EffectView>();
        if (effect)
        {
            effect.EffectName = e.Type;
            effect.Casted = this;
            effect.Target = View.GetChampionView(e.Target);
            if (effect.UseFlip)
            {
                // The effect faces right-flipped when the casted point lies right of this entity.
                instance.GetComponent<SpriteRenderer>().flipX = (e.Casted.x > GamePosition.x);
            }
        }
        // Only attached effects are tracked, so only they can be ended by EffectEndEvent or
        // cleaned up in OnDisable.
        if (!e.IsSeparate)
        {
            Effects.Add(instance);
        }
    }

    /// <summary>
    /// Hides or shows by material colour, leaving the GameObject active, so its coroutines and
    /// effects keep running.
    /// </summary>
    void HandleSetActive(SetActiveEvent e)
    {
        if (e.Active)
        {
            GetComponent<SpriteRenderer>().material.SetColor("_Color", Color.white);
        }
        else
        {
            GetComponent<SpriteRenderer>().material.SetColor("_Color", new Color(0, 0, 0, 0));
        }
    }

    void AddBuffIcon(Dictionary<string, GameObject> buffSet, string buff)
    {
        // An existing icon is only moved to the current slot; for example, with BuffIndex 2 it
        // lands at x = 30.
        if (buffSet.ContainsKey(buff))
        {
            buffSet[buff].transform.localPosition = new Vector3(BuffIndex * 15, 0, 0);
        }
        else
        {
            var prefab = View.Config.GetEffect(buff);
            if (prefab == null)
            {
                // With no prefab the method returns before the increment, so no empty slot is
                // left.
                return;
            }
            var instance = Instantiate(prefab);
            instance.transform.SetParent(transform);
            instance.transform.localPosition = new Vector3(BuffIndex * 15, 0, 0);
            buffSet.Add(buff, instance);
        }
        BuffIndex++;
    }

    /// <summary>
    /// The sign of value chooses the icon: a positive value shows "&lt;name&gt;Buff" and drops the
    /// debuff, a negative value does the opposite, and zero drops both. For example, AttackSpeed -1
    /// removes AttackSpeedBuff and shows AttackSpeedDebuff.
    /// </summary>
    void HandleBuffIcon(string buff, int value)
    {
        var buffKey = buff + "Buff";
        var debuffKey = buff + "Debuff";
        if (value == 0)
        {
            if (BuffIcons.ContainsKey(buffKey))
            {
                Destroy(BuffIcons[buffKey]);
                BuffIcons.Remove(buffKey);
            }
            if (BuffIcons.ContainsKey(debuffKey))
            {
                Destroy(BuffIcons[debuffKey]);
                BuffIcons.Remove(debuffKey);
            }
        }
        if (value > 0)
        {
            if (BuffIcons.ContainsKey(debuffKey))
            {
                Destroy(BuffIcons[debuffKey]);
                BuffIcons.Remove(debuffKey);
            }
            AddBuffIcon(BuffIcons, buffKey);
        }
        if (value < 0)
        {
            if (BuffIcons.ContainsKey(buffKey))
            {
                Destroy(BuffIcons[buffKey]);
                BuffIcons.Remove(buffKey);
            }
            AddBuffIcon(BuffIcons, debuffKey);
        }
    }

    void HandleBuffState(BuffStateEvent e)
    {
        // The layout is rebuilt on each event, so icons pack from slot 0 in a fixed order: the
        // four stats, then the timed effects.
        BuffIndex = 0;
        HandleBuffIcon("AttackSpeed", e.Buff.AttackSpeed);
        HandleBuffIcon("MoveSpeed", e.Buff.MoveSpeedMult);
        HandleBuffIcon("Defence", e.Buff.Defence);
        HandleBuffIcon("Healed", e.Buff.HealedMult);

        // ToList snapshots the keys, since removing from the dictionary while enumerating Keys
        // would throw.
        foreach (var key in TimeBuffIcons.Keys.Where(key => !e.TimeEffects.Contains(key)).ToList())
        {
            Destroy(TimeBuffIcons[key]);
            TimeBuffIcons.Remove(key);
        }

        foreach (var buff in e.TimeEffects)
        {
            AddBuffIcon(TimeBuffIcons, buff);
        }
    }

    public void HandleFlash(FlashEvent context)
    {
        // Coroutines cannot start on an inactive object, so a flash on a hidden view is skipped.
        if (!gameObject.activeSelf)
        {
            return;
        }
        if (FlashEffect != null)
        {
            StopCoroutine(FlashEffect);
        }
        // A new flash cancels the running one and starts again from zero brightness.
        GetComponent<SpriteRenderer>().material.SetFloat("_FlashAmount", 0);
        GetComponent<SpriteRenderer>().material.SetColor("_FlashColor", context.Color);
        FlashEffect = FlashRoutine(0.12f);
        StartCoroutine(FlashEffect);
    }

    IEnumerator FlashRoutine(float duration)
    {
        // Ramps the flash up and back down, each over duration, so the default flash lasts 0.24 s.
        yield return UIAnimations.Ease(0, 1, EasingFunction.Ease.EaseOutExpo, duration, v => GetComponent<SpriteRenderer>().material.SetFloat("_FlashAmount", v));
        yield return UIAnimations.Ease(1, 0, EasingFunction.Ease.EaseOutExpo, duration, v => GetComponent<SpriteRenderer>().material.SetFloat("_FlashAmount", v));
    }

    void HandleEffectEnd(EffectEndEvent e)
    {
        foreach (var obj in Effects)
        {
            // Destroyed effects compare false and are skipped.
            if (obj)
            {
                var effect = obj.GetComponent<EffectView>();
                if (effect && effect.EffectName == e.Type)
                {
                    var animator = obj.GetComponent<Animator>();
                    // Only the first attached effect with a matching name gets "End".
                    animator.SetTrigger("End");
                    Effects.Remove(obj);
                    // Returning right after Remove is needed, because continuing the foreach over
                    // the changed list would throw.
                    return;
                }
            }
        }
    }

    void HandlePosEffect(PosEffectEvent e)
    {
        var prefab = View.Config.GetEffect(e.Type);
        if (prefab == null)
        {
            return;
        }
        var instance = Instantiate(prefab);
        // The effect stays at e.Goal in the parent's space and does not follow the entity.
        instance.transform.SetParent(transform.parent, false);
        instance.transform.localPosition = e.Goal;
        var destroy = instance.GetComponent<DestroyAfter>();
        if (destroy)
        {
            destroy.Set(View, e.Frame + e.Time);
        }
        if (!e.IsSeparate)
        {
            Effects.Add(instance);
        }
    }

    void HandleDirEffect(DirEffectEvent e)
    {
        var prefab = View.Config.GetEffect(e.Type);
        if (prefab == null)
        {
            return;
        }
        var instance = Instantiate(prefab);
        // Placed at the entity's world position and turned to face from its local position toward
        // e.Goal.
        instance.transform.position = transform.position;
        Rotate(instance.transform, transform.localPosition, e.Goal);

        var destroy = instance.GetComponent<DestroyAfter>();
        if (destroy)
        {
            destroy.Set(View, e.Frame + e.Time);
        }
        if (!e.IsSeparate)
        {
            Effects.Add(instance);
        }
    }

    void Rotate(Transform t, Vector3 from, Vector3 to)
    {
        var dir = to - from;
        // Angle of the direction about the z axis; for example, direction (0, 1) gives 90 degrees.
        var angle = Quaternion.AngleAxis(Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg, Vector3.forward);
        // A step of 360 degrees always reaches the target, so this sets the rotation outright.
        t.rotation = Quaternion.RotateTowards(t.rotation, angle, 360);
    }

    void HandleCast(CastEvent e)
    {
        // Equal x leaves the facing unchanged; this holds for every facing check below as well.
        if (e.Position.x < GamePosition.x)
        {
            SetFlipX(true);
        }
        if (e.Position.x > GamePosition.x)
        {
            SetFlipX(false);
        }
    }

    void HandleEndBuff(EndBuffEvent e)
    {
        if (e.Name == "Ult")
        {
            EffectRunner.runtimeAnimatorController = DefaultEffect;
            GetComponent<Animator>().runtimeAnimatorController = Default;
            // Undoes the enlarged scale that the "Ult" buff may have set.
            transform.localScale = new Vector3(1, 1, 1);
        }

        if (e.Name == "BardUlt")
        {
            GetComponent<SpriteRenderer>().material.SetFloat("_Outline", 0.0f);
            if (BardUltEffect)
            {
                Destroy(BardUltEffect);
            }
            if (Info.ID == "Bard")
            {
                // Only a Bard owner stops all its sounds when the BardUlt buff ends.
                StopAllSound();
            }
        }
    }

    void HandleStartBuff(StartBuffEvent e)
    {
        if (e.Name == "Ult")
        {
            // Both animators switch to buffed controllers; HandleEndBuff or HandleDeath restore
            // the defaults.
            GetComponent<Animator>().runtimeAnimatorController = Buffed;
            EffectRunner.runtimeAnimatorController = BuffedEffect;
            if (Info.ID == "Berserker")
            {
                transform.localScale = new Vector3(2, 2, 2);
            }
        }

        if (e.Name == "BardUlt")
        {
            // The outline is turned on before the prefab lookup, so it shows even when no prefab
            // exists.
            GetComponent<SpriteRenderer>().material.SetFloat("_Outline", 1.0f);
            var prefab = View.Config.GetEffect(e.Name);

            if (prefab == null)
            {
                return;
            }

            BardUltEffect = Instantiate(prefab);
            BardUltEffect.transform.SetParent(transform, false);
            BardUltEffect.transform.localPosition = Vector3.zero;
        }
    }

    void HandleTrigger(TriggerEvent e)
    {
        // The trigger is sent even while inactive, but the sound is skipped, since its coroutine
        // could not start.
        SetTrigger(e.Trigger);

        if (!gameObject.activeSelf)
        {
            return;
        }

        var sfx = Config.GetClip(e.Audio);

        if (sfx != null)
        {
            var playing = sfx.Play(GetComponent<AudioSource>());
            StartCoroutine(playing);
            // Stored under the audio name, so CancelEvent must name that audio to stop it.
            PlayingSound.Add((e.Audio, playing));
        }
    }

    void HandleFlag(FlagEvent e)
    {
        if (IsDead)
        {
            return;
        }

        SetFlag(e.Flag, e.Value);
    }

    void HandleAction(ActionEvent e)
    {
        var sfx = Config.GetClip(e.Sound);

        if (sfx != null)
        {
            var playing = sfx.Play(GetComponent<AudioSource>());
            StartCoroutine(playing);
            PlayingSound.Add((e.Name, playing));
        }

        LastActionLength = e.Length;
        // An equal x counts as left (-1).
        TargetDir = e.Target.x > GamePosition.x ? 1f : -1f;
        if (e.Name == "BaseAttack")
        {
            // Starting from 0, the first base attack uses index 1, then 0, then 1.
            AttackIndex = (AttackIndex + 1) % 2;
            if (e.Target.x < GamePosition.x)
            {
                SetFlipX(true);
            }
            if (e.Target.x > GamePosition.x)
            {
                SetFlipX(false);
            }
            if (!GetComponent<Animator>())
            {
                return;
            }
            SetInteger("AttackIndex", AttackIndex);
            SetTrigger("Attack");
        }
        if (e.Name == "Skill")
        {
            if (e.Target.x < GamePosition.x)
            {
                SetFlipX(true);
            }
            if (e.Target.x > GamePosition.x)
            {
                SetFlipX(false);
            }

            SetTrigger("Skill");
        }
        else if (e.Name == "Ult")
        {
            if (e.Target.x < GamePosition.x)
            {
                SetFlipX(true);
            }
            if (e.Target.x > GamePosition.x)
            {
                SetFlipX(false);
            }

            // The Ninja ult always plays unflipped, overriding the facing just set.
            if (Info.ID == "Ninja")
            {
                SetFlipX(false);
            }
            // Clears a stale "UltEnd" so that the new ult is not ended at once.
            ResetTrigger("UltEnd");
            SetTrigger("Ult");
            if (ShieldRange)
            {
                // The shield range is hidden for the ult; TriggerAfter shows it again for the
                // listed IDs.
                ShieldRange.SetActive(false);
            }

            if (Info.ID == "Archer" || Info.ID == "ShieldBearer" || Info.ID == "IceMage" || Info.ID == "Bard")
            {
                // "UltEnd" fires 0.3 s before the action ends; for example, 50 frames at 0.02 s
                // gives 0.7 s.
                if(gameObject.activeSelf) StartCoroutine(TriggerAfter("UltEnd", (e.Length * View.FrameSec) - 0.3f));
            }
        }
    }

    void OnDestroy()
    {
        // The info panel lives under the UI root, not under this object, so it has to be destroyed
        // here.
        if (InfoInstance)
        {
            Destroy(InfoInstance);
        }
    }

    IEnumerator TriggerAfter(string name, float sec)
    {
        yield return new WaitForSeconds(sec);
        SetTrigger(name);
        if (ShieldRange)
        {
            ShieldRange.SetActive(true);
        }
    }

    void HandleTeleport(TeleportEvent e)
    {
        if (RunningMove != null)
        {
            // Stops the move interpolation, which would otherwise overwrite the jump on its next
            // frame.
            StopCoroutine(RunningMove);
        }
        GamePosition = new Vector3(e.Next.x, e.Next.y, 0);
    }

    void HandleSpawn(TargetableSpawnEvent e)
    {
        GamePosition = new Vector3(e.Position.x, e.Position.y, 0);
        // Only champions get the spawn effect; the position is still recorded for every entity.
        if (!e.IsChampion)
        {
            return;
        }
        var effect = Instantiate(View.Config.GetEffect("SpawnEffect"));
        effect.transform.SetParent(transform.parent);
        effect.transform.localPosition = new Vector3(e.Position.x, e.Position.y, 0);
    }

    void HandleStop(StopEvent e)
    {
        SetFlag("Move", false);
    }

    void HandleMove(MoveEvent e)
    {
        // IsAni controls only the walk animation and facing; the position is interpolated either
        // way.
        if (e.IsAni)
        {
            SetFlag("Move", true);
            if (e.Next.x < GamePosition.x)
            {
                SetFlipX(true);
            }
            if (e.Next.x > GamePosition.x)
            {
                SetFlipX(false);
            }
        }
        // While inactive, no coroutine can run, so GamePosition is not updated by this event.
        if (gameObject.activeSelf)
        {
            if (RunningMove != null)
            {
                StopCoroutine(RunningMove);
            }
            RunningMove = MoveRoutine(new Vector3(e.Next.x, e.Next.y, 0));
            StartCoroutine(RunningMove);
        }
    }

    /// <summary>
    /// Moves GamePosition from its current value to the target over one simulation frame. Clamping
    /// t makes the last step land exactly on the target: with FrameSec 0.1 and 0.04 s frames, t
    /// goes 0.04, 0.08, 0.1, giving fractions 0.4, 0.8, 1.
    /// </summary>
    IEnumerator MoveRoutine(Vector3 to)
    {
        var sec = View.FrameSec;
        var from = GamePosition;
        var t = 0f;
        while (t < sec)
        {
            t = Mathf.Min(t + Time.deltaTime, sec);
            var next = Vector3.Lerp(from, to, t / sec);
            GamePosition = next;
            yield return null;
        }
    }

    void HandleAirborne(AirborneEvent e)
    {
        // Faces the source of the knock-up: a source to the right leaves the sprite unflipped.
        if (e.From.x > GamePosition.x)
        {
            SetFlipX(false);
        }
        if (e.From.x < GamePosition.x)
        {
            SetFlipX(true);
        }
        // The event's duration is in frames, so it is converted to seconds.
        AirborneEffect(e.Time * View.FrameSec);
        SetTrigger("Hit");
    }

    void HandleHit(HitEvent e)
    {
        // Faces the attacker, using the same rule as HandleAirborne.
        if (e.From.x > GamePosition.x)
        {
            SetFlipX(false);
        }
        if (e.From.x < GamePosition.x)
        {
            SetFlipX(true);
        }
        SetTrigger("Hit");
    }

    /// <summary>
    /// Animator parameter changes are mirrored to EffectRunner so the effect layer stays in step.
    /// They do nothing when there is no Animator or the entity is dead; SetFlag, SetInteger and
    /// ResetTrigger follow the same rule.
    /// </summary>
    protected virtual void SetTrigger(string trigger)
    {
        var animator = GetComponent<Animator>();
        if (!animator || IsDead)
        {
            return;
        }
        animator.SetTrigger(trigger);
        EffectRunner.SetTrigger(trigger);
    }

    void ResetTrigger(string trigger)
    {
        var animator = GetComponent<Animator>();
        if (!animator || IsDead)
        {
            return;
        }
        animator.ResetTrigger(trigger);
        EffectRunner.ResetTrigger(trigger);
    }

    protected virtual void SetFlag(string flag, bool type)
    {
        var animator = GetComponent<Animator>();
        if (!animator || IsDead)
        {
            return;
        }
        animator.SetBool(flag, type);
        EffectRunner.SetBool(flag, type);
    }

    void SetInteger(string flag, int value)
    {
        var animator = GetComponent<Animator>();
        if (!animator || IsDead)
        {
            return;
        }
        animator.SetInteger(flag, value);
        EffectRunner.SetInteger(flag, value);
    }

    /// <summary>
    /// Flips the body and the effect layer together so that they never face opposite ways.
    /// </summary>
    void SetFlipX(bool flip)
    {
        GetComponent<SpriteRenderer>().flipX = flip;
        EffectRunner.GetComponent<SpriteRenderer>().flipX = flip;
    }

    protected void StopAllSound()
    {
        foreach (var tuple in PlayingSound)
        {
            var coroutine = tuple.Item2;
            StopCoroutine(coroutine);
        }
        PlayingSound.Clear();
        // Also stops the AudioSource itself, cutting any clip already playing.
        GetComponent<AudioSource>().Stop();
    }

    void StopSound(string action)
    {
        // ToList takes the matching entries before RemoveAll changes the list.
        foreach (var tuple in PlayingSound.Where(tuple => tuple.Item1 == action).ToList())
        {
            var coroutine = tuple.Item2;
            StopCoroutine(coroutine);
        }

        PlayingSound.RemoveAll(tuple => tuple.Item1 == action);
    }

    protected virtual void HandleDeath(DeathEvent e)
    {
        StopAllSound();

        var animator = GetComponent<Animator>();
        if (!animator)
        {
            // A view without an Animator has no death animation and is simply hidden.
            gameObject.SetActive(false);
            return;
        }

        // The default controllers are restored before "Dead" is sent, so the death plays with them
        // even during an ult.
        EffectRunner.runtimeAnimatorController = DefaultEffect;

        animator.runtimeAnimatorController = Default;

        animator.SetTrigger("Dead");
        EffectRunner.SetTrigger("Dead");

        // Set after the triggers, because SetTrigger and the other helpers ignore calls once
        // IsDead is true, until HandleRespawn.
        IsDead = true;
    }

    /// <summary>
    /// Runs when the object is deactivated, so attached effects do not outlive their owner's
    /// visibility.
    /// </summary>
    public void OnDisable()
    {
        foreach (var effect in Effects)
        {
            Destroy(effect);
        }
        Effects.Clear();
    }

    public void HandleRespawn(RespawnEvent e)
    {
        // Clears the dead state, any leftover knock-up height and flash, then reactivates both
        // objects.
        IsDead = false;
        AirborneY = 0;
        GetComponent<SpriteRenderer>().material.SetFloat("_FlashAmount", 0);
        EffectRunner.gameObject.SetActive(true);
        gameObject.SetActive(true);
        GamePosition = new Vector3(e.Position.x, e.Position.y, 0);
        if (ShieldRange)
        {
            ShieldRange.SetActive(true);
        }
    }

    /// <summary>
    /// Works like HandleTargetEffect, but also gives the EffectView its duration in seconds, its
    /// caster's view and the casted point.
    /// </summary>
    void HandleEffect(EffectEvent e)
    {
        var prefab = View.Config.GetEffect(e.Type);
        if (prefab == null)
        {
            return;
        }
        var instance = Instantiate(prefab);
        if (e.IsSeparate)
        {
            instance.transform.SetParent(transform.parent);
            instance.transform.localPosition = transform.localPosition + new Vector3(e.SpawnOffset.x, e.SpawnOffset.y, 0);
        }
        else
        {
            instance.transform.SetParent(transform);
            instance.transform.localPosition = new Vector3(e.SpawnOffset.x, e.SpawnOffset.y, 0);
        }

        var destroy = instance.GetComponent<DestroyAfter>();
        if (destroy)
        {
            destroy.Set(View, e.Frame + e.Time);
        }
        var effect = instance.GetComponent<EffectView>();
        if (effect)
        {
            effect.EffectName = e.Type;
            effect.Duration = e.Time * View.FrameSec;
            effect.Caster = View.GetChampionView(e.Caster);
            effect.Casted = this;
            effect.CastedTo = new Vector3(e.Casted.x, e.Casted.y);
            if (effect.UseFlip)
            {
                instance.GetComponent<SpriteRenderer>().flipX = (e.Casted.x > GamePosition.x);
            }
        }
        if (!e.IsSeparate)
        {
            Effects.Add(instance);
        }
    }

    void AirborneEffect(float time)
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        // A new knock-up replaces the running one; AirborneY is kept, so the new arc starts from
        // the current height.
        if (Airborne != null)
        {
            StopCoroutine(Airborne);
            Airborne = null;
        }
        Airborne = AirborneRoutine(time);
        StartCoroutine(Airborne);
    }
    
    void LateUpdate()
    {
        var position = GamePosition;
        position.y += AirborneY;
        // Applied in LateUpdate, after this frame's coroutines have updated GamePosition and
        // AirborneY.
        transform.localPosition = position;

        // The shadow is moved down by the lift, divided by its world y scale to convert to its
        // local units, so it stays on the ground. For example, a lift of 30 at scale 2 gives
        // ShadowYDelta - 15.
        Shadow.transform.localPosition = new Vector3(0, ShadowYDelta - AirborneY / Shadow.transform.lossyScale.y, 0);
    }

    protected override void Update()
    {
        var renderer = GetComponent<SpriteRenderer>();
        if (renderer)
        {
            // A higher y draws behind; for example, y 120 gives sorting order -120.
            renderer.sortingOrder = -(int)GamePosition.y;
        }
    }

    /// <summary>
    /// Moves along a parabola y(t) = startY + v0·t + a·t²/2 with a = AirborneSpeed. Here v0 is
    /// chosen so that y reaches 0 exactly at time. For example, startY 0 and time 0.5 give v0 = 75,
    /// a peak of 9.375 at 0.25 s, and 0 at 0.5 s.
    /// </summary>
    IEnumerator AirborneRoutine(float time)
    {
        float startSpeed = -AirborneY / time - AirborneSpeed * time * 0.5f;
        float startY = AirborneY;
        float now = 0;
        while (now < time)
        {
            // Yields before the first update, so the height changes from the next frame on.
            yield return null;
            now = Mathf.Min(now + Time.deltaTime, time);
            AirborneY = startY + startSpeed * now + AirborneSpeed * now * now * 0.5f;
        }
        // Forces the landing to exactly ground level.
        AirborneY = 0;
    }
}
