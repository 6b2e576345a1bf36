/*
 * Chooses and performs at most one action per Run call for a unit. It builds one candidate per
 * valid action with a chosen target, sorts the candidates by descending score, and applies the
 * first one that can be used. Move candidates get a destination computed here, either by path
 * finding with a speed-limited step or, for moves that ignore collision, by straight-line or
 * eight-direction geometry, kept inside the field bounds. When the enemy breaker reports running
 * away, non-move actions are tried regardless of score, and otherwise the unit steps along a path
 * found over its enemy list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// Pairs an action with one target and memoizes its score after the first Score call; the cache is
/// private and never cleared, so a new candidate is needed to rescore.
/// </summary>
public class ActionCandidate
{
    public ActionPlayer Action;
    public ActionTarget Target;

    private float CachedScore;
    private bool Cached;

    public ActionCandidate(ActionPlayer action, ActionTarget target)
    {
        Action = action;
        Target = target;
        Cached = false;
        CachedScore = 0.0f;
    }
    public void Apply(Targetable user)
    {
        Action.Apply(user, Target);
    }

    public float Score(Actionable user)
    {
        if (Cached) return CachedScore;
        Cached = true;
        CachedScore = 0;
        if (Action.Action.IsUlt)
        {
            // An unlinked user at or below 40% HP is scored -1 (Hp*10 <= MaxHp*4, e.g. 400 of 1000
            // HP gives 4000 <= 4000), but only while at least 10 seconds of frames remain and no
            // DeathlessState is present.
            if (user.LinkState == LinkType.None && user.Hp * 10 <= user.MaxHp * 4 && user.Game.Config.Setting.GameLength - user.Game.Frame >= user.Game.Config.Setting.FramePerSecond * 10 && user.FindState<DeathlessState>() == null)
            {
                CachedScore = -1;
                return CachedScore;
            }

            if (Action.IsUltWaiting(new ActionTarget(user))) return -1;
            // Ultimates take the largest UltScore among effects that can apply or must apply, not
            // the sum.
            foreach (ActionEffect effect in Action.Effects)
            {
                if (effect.CanUseTo(new ActionTarget(user), Target) || effect.MustApply)
                    CachedScore = Mathf.Max(CachedScore, effect.UltScore(user, Target));
            }
            if (CachedScore == 0)
            {
                return CachedScore;
            }
            // Any positive ultimate score is offset by 100, while a zero result is returned
            // unchanged.
            CachedScore = 100 + CachedScore;
        }
        else
        {
            // Non-ultimate actions sum the scores of every effect that can apply or must apply.
            foreach (ActionEffect effect in Action.Effects)
            {
                if (effect.CanUseTo(new ActionTarget(user), Target) || effect.MustApply)
                    CachedScore += effect.Score(user, Target);
            }
        }
        return CachedScore;
    }
}

/// <summary>
/// Holds the unit it controls and a lazily built enemy target breaker, which is used both to pick
/// enemy targets and to decide whether to run away.
/// </summary>
public class Agent
{
    public Actionable Self;
    ActionTargetBreaker EnemyBreaker;
    public Champion Champ => Self is IChampionable c ? c.AsChampion : null;

    public Agent(Actionable self)
    {
        Self = self;
    }

    /// <summary>
    /// Builds the breaker once, with the Nearest policy and range 9999 by default. For units that
    /// are neither a Ghoul nor non-champions, it is replaced by the athlete's first target property
    /// breaker when that property exists. Run calls this first, so EnemyBreaker is set before any
    /// use.
    /// </summary>
    public void InitAgent()
    {
        if (EnemyBreaker != null) return;
        EnemyBreaker = new ActionTargetBreaker(ActionTargetPolicy.Nearest, Self.Game.Random, 9999);
        if (Self is Ghoul || Champ == null) return;
        var property = Champ.Athlete.FirstTargetProperty();
        if (property == null) return;
        EnemyBreaker = property.CreateEnemyBreaker(Self.Game.Random);
    }

    public void Run()
    {
        InitAgent();
        var actions = GetAction();
        // Running away applies only when the unit can both move and act. Any usable non-move
        // candidate is then taken whatever its score, and TryRunAway runs only if none applies.
        if (Self.CanMove && Self.CanAct && EnemyBreaker.RunAway(Self))
        {
            foreach (ActionCandidate cand in actions)
            {
                if (cand.Action.Action.Name == "Move") continue;
                if (UseAction(cand, actions)) return;
            }
            TryRunAway();
        }
        else
            foreach (ActionCandidate cand in actions)
            {
                // Candidates arrive sorted highest first; those scoring zero or below are skipped,
                // and the first usable one ends the turn.
                if (cand.Score(Self) <= 0) continue;
                if (UseAction(cand, actions)) return;
            }
    }

    /// <summary>
    /// Returns false when the action cannot reach the candidate target or no move can be planned.
    /// Move destinations are clamped into [radius, width - radius] on x and [radius, height -
    /// radius] on y, e.g. width 1000 and radius 20 keeps x in 20..980.
    /// </summary>
    private bool UseAction(ActionCandidate cand, List<ActionCandidate> actions)
    {
        if (!cand.Action.CanUseTo(new ActionTarget(Self), cand.Target)) return false;

        if (cand.Action.Has<MoveEffect>())
        {
            if (!JudgeMove(cand, actions)) return false;

            int width = Self.Game.Config.Setting.Width;
            int height = Self.Game.Config.Setting.Height;
            int radius = Self.Game.Config.Setting.Radius;
            cand.Target.Position.x = Mathf.Clamp(cand.Target.Position.x, radius, width - radius);
            cand.Target.Position.y = Mathf.Clamp(cand.Target.Position.y, radius, height - radius);
        }
        cand.Apply(Self);
        return true;
    }
    private void TryRunAway()
    {
        // Uses the action named "Move" with the unit itself as the target, so only the destination
        // position matters.
        ActionCandidate c = new ActionCandidate(Self.Actions.Find(a => a.Action.Name == "Move"), new ActionTarget(Self));
        var path = FindPath(true, 210, Self.Team, SideType.None);
        if (path.Count == 0) return;
        int speed = c.Action.Get<MoveEffect>().Speed;

        // Step length is (move speed + unit move speed) * (100 + multiplier) / 100, at least 1,
        // e.g. (10 + 5) * 120 / 100 = 18.
        c.Target.Position = NextPos(path, Mathf.Max(1, (speed + Self.MoveSpeed) * (100 + Self.MoveSpeedMult) / 100));
        c.Apply(Self);
    }

    /// <summary>
    /// Collision-ignoring moves always succeed. DirTeleport goes speed*duration along the line to
    /// the target, MoveToPos lands on the target, and other types take the farthest of eight
    /// directions. All other moves go through path finding.
    /// </summary>
    private bool JudgeMove(ActionCandidate cand, List<ActionCandidate> actions)
    {
        MoveEffect move = cand.Action.Get<MoveEffect>();
        if (move.IgnoreCollision)
        {
            if (move.Type == MoveType.DirTeleport)
                cand.Target.Position = GetLineDir(cand.Target.Target.Position, move.Speed * move.Duration);
            else if (move.Type == MoveType.MoveToPos)
                cand.Target.Position = cand.Target.Target.Position;
            else
                cand.Target.Position = GetIgnoreMoveDir(cand.Target.Target.Position, move.Speed * move.Duration, move.Type == MoveType.Teleport);
            return true;
        }
        return NormalMove(cand, actions);
    }

    private bool MoveByOrder(ActionCandidate cand, List<ActionCandidate> actions)
    {
        MoveEffect move = cand.Action.Get<MoveEffect>();
        // The reference action is the CheckMove candidate with the smallest UsableFrame. When
        // MinBy yields null, BaseAttack with a target from GetMoveTarget is used instead.
        ActionCandidate dd = actions.Where(a => a.Action.Action.CheckMove).ToList().MinBy(a => a.Action.UsableFrame);
        var BaseAttack = Self.Actions.Find(a => a.Action.Name == "BaseAttack");
        Targetable d = GetMoveTarget(BaseAttack.Action, BaseAttack.Effects[0].TargetType);
        ActionPlayer act = dd == null ? BaseAttack : dd.Action;
        Targetable t = dd == null ? d : dd.Target.Target;
        ActionEffect effect = act.Effects[0];
        // The range comes from the action's IRange option and falls back to 200 when there is
        // none.
        int range = act.GetByOption<IRange>()?.GetEffectRange() ?? 200;
        return Move(t, act, effect, range, move, cand.Target);
    }

    /// <summary>
    /// Enemy-targeting actions reuse EnemyBreaker; any other target type uses a new breaker with
    /// the action's ally policy over allies.
    /// </summary>
    private Targetable GetMoveTarget(Action action, ActionTargetType baseType)
    {
        if (baseType == ActionTargetType.Enemy)
            return EnemyBreaker.GetTarget(Self, Self.Enemies);
        else
            return new ActionTargetBreaker(action.AllyPolicy, Self.Game.Random, 9999).GetTarget(Self, Self.Allies);
    }
    private bool Move(Targetable target, ActionPlayer action, ActionEffect effect, int range, MoveEffect move, ActionTarget mover)
    {
        List<Vector2Int> path = new List<Vector2Int>();
        if (target != null)
        {
            // The path range is the action range minus the unit's diameter minus 2, e.g. 200 -
            // 2*20 - 2 = 158.
            int doorRange = range - Self.Radius * 2 - 2;
            int distSquare = target.Distance(Self);
            // On four of every five frames, movement is skipped while the distance, compared as a
            // squared value, already lies between (range - speed - 2)² and range², e.g.
            // 35344..40000 for range 200 and speed 10.
            if (Self.Game.Frame % 5 != 0 &&
                distSquare <= range * range && distSquare >= (range - move.Speed - 2) * (range - move.Speed - 2)) return false;
            path = FindPath(target, doorRange, action.Action.Side);
            if (path.Count == 0) return false;
            mover.Position = NextPos(path, Mathf.Max(1, (move.Speed + Self.MoveSpeed) * (100 + Self.MoveSpeedMult) / 100));
            return true;
        }
        else
        {
            // With no target, only actions whose first effect does not target enemies fall back to
            // a path over the enemy list with range 210; other actions then return false.
            if (effect.TargetType != ActionTargetType.Enemy && path.Count == 0)
            {
                path = FindPath(true, 210, Self.Team, SideType.None);
            }
            if (path.Count == 0) return false;
            mover.Position = NextPos(path, Mathf.Max(1, (move.Speed + Self.MoveSpeed) * (100 + Self.MoveSpeedMult) / 100));
            return true;
        }
    }

    private bool NormalMove(ActionCandidate cand, List<ActionCandidate> actions)
    {
        return MoveByOrder(cand, actions);
    }

    /// <summary>
    /// Walks path points while the summed squared segment lengths fit within speed². The first
    /// point that would overshoot is approached by sqrt(speed² - used). Example: speed 10 from
    /// (0,0) with path (6,0),(6,10) uses 36 of 100, then moves 8 toward (6,10), ending at (6,8). An
    /// empty path returns the current position.
    /// </summary>
    private Vector2Int NextPos(List<Vector2Int> path, int speed)
    {
        Vector2Int cur = Self.Position;
        Vector2Int result = cur;
        float needed = 0;
        float speedSq = speed * speed;
        for (int i = 0; i < path.Count && needed < speedSq; i++)
        {
            if (needed + path[i].DistanceSq(cur) <= speedSq)
            {
                needed += path[i].DistanceSq(cur);
                result = path[i];
                cur = result;
            }
            else
            {
                Vector2 v = new Vector2(path[i].x - cur.x, path[i].y - cur.y);
                v.Normalize();
                v *= Mathf.Sqrt(speedSq - needed);
                result = Vector2Int.RoundToInt(new Vector2(cur.x + v.x, cur.y + v.y));

                break;
            }
        }
        return result;
    }

    private List<Vector2Int> FindPath(Targetable c, int range, SideType side)
    {
        return Self.Game.FindPath(Self, new List<Targetable>() { c }, range, Self.Team, side);
    }
    private List<Vector2Int> FindPath(bool toEnemy, int range, TeamType team, SideType side)
    {
        List<Targetable> objs = toEnemy ? Self.Enemies : Self.Allies;
        return Self.Game.FindPath(Self, objs, range, team, side);

    }
    /// <summary>
    /// For each valid action, keeps targets allowed by the first effect's target type, by all
    /// conditions, and by a non-negative score. A breaker then picks one target: a new ally-policy
    /// breaker limited by the first effect's range (9999 if none) for ally actions, otherwise
    /// EnemyBreaker. The result has at most one candidate per action.
    /// </summary>
    List<ActionCandidate> GetAction()
    {
        List<ActionCandidate> CandidateList = new List<ActionCandidate>();
        foreach (ActionPlayer act in Self.ValidActions)
        {
            List<Targetable> ChampionsCanTarget = new List<Targetable>();
            ActionTargetType baseType = act.Effects[0].TargetType;
            foreach (Targetable champ in Self.Targets)
            {
                if (!ActionTargetTypeExt.CanTarget(baseType, Self, champ)) continue;
                if (act.Action.Conditions.Any(c => !c.CanUseTo(Self, champ))) continue;
                ActionCandidate cand = new ActionCandidate(act, new ActionTarget(champ));
                if (cand.Score(Self) < 0) continue;
                ChampionsCanTarget.Add(champ);
            }
            ActionTargetBreaker terminator = act.Action.ToAlly ? new ActionTargetBreaker(act.Action.AllyPolicy, Self.Game.Random, (act.Effects[0] as IRange)?.GetEffectRange() ?? 9999) : EnemyBreaker;
            Targetable champTarget = terminator.GetTarget(Self, ChampionsCanTarget);
            if (champTarget != null)
                CandidateList.Add(new ActionCandidate(act, new ActionTarget(champTarget)));
        }
        CandidateList.Sort((a, b) =>
        {
            var ascore = a.Score(Self);
            return (b.Score(Self)).CompareTo(ascore);
        });
        return CandidateList;
    }

    /// <summary>
    /// Pulls a point past a border back onto it along the line from the unit, solving the other
    /// coordinate by proportion. Example: unit (100,100), point (1100,600), width 1000, radius 20
    /// gives y = 100 + 880*500/1000 = 540 and x = 980.
    /// </summary>
    private Vector2Int ClampLine(Vector2Int p)
    {
        int width = Self.Game.Config.Setting.Width;
        int height = Self.Game.Config.Setting.Height;
        int radius = Self.Game.Config.Setting.Radius;
        if (p.x > width - radius)
        {
            float x = p.x - Self.Position.x;
            float y = p.y - Self.Position.y;
            p.y = Mathf.FloorToInt(Self.Position.y + (width - radius - Self.Position.x) * y / x);
            p.x = width - radius;
        }
        if (p.x < radius)
        {
            float x = p.x - Self.Position.x;
            float y = p.y - Self.Position.y;
            p.y = Mathf.FloorToInt(Self.Position.y + (radius - Self.Position.x) * y / x);
            p.x = radius;
        }
        if (p.y > height - radius)
        {
            float x = p.x - Self.Position.x;
            float y = p.y - Self.Position.y;
            p.x = Mathf.FloorToInt(Self.Position.x + (height - radius - Self.Position.y) * x / y);
            p.y = height - radius;
        }
        if (p.y < radius)
        {
            float x = p.x - Self.Position.x;
            float y = p.y - Self.Position.y;
            p.x = Mathf.FloorToInt(Self.Position.x + (radius - Self.Position.y) * x / y);
            p.y = radius;
        }
        return p;
    }

    private Vector2Int GetLineDir(Vector2Int target, int distance)
    {
        Vector2Int a = target - Self.Position;
        Vector2 dir = new Vector2(a.x, a.y);
        dir.Normalize();
        dir *= distance;
        Vector2Int result = Vector2Int.FloorToInt(Self.Position + dir);
        // A second pass catches a coordinate pushed out of range by the first pass's correction of
        // the other axis.
        result = ClampLine(result);
        result = ClampLine(result);
        return result;
    }

    /// <summary>
    /// Tries the eight unit directions at the given distance, starting from the unit or, for
    /// teleports, from the target. Each point is clamped inside the field with margin radius + 3,
    /// and the one with the largest squared distance from the target is kept; if none exceeds 0,
    /// the target itself is returned.
    /// </summary>
    private Vector2Int GetIgnoreMoveDir(Vector2Int target, int distance, bool isTeleport)
    {
        Vector2Int best = target;
        int maxDis = 0;
        GameSetting stg = Self.Game.Config.Setting;
        for (int x = -1; x <= 1; x++)
            for (int y = -1; y <= 1; y++)
            {
                if (x == 0 && y == 0) continue;
                Vector2 n = new Vector2(x, y);
                n.Normalize();
                var d = Vector2Int.FloorToInt(Self.Position + n * distance);
                if (isTeleport) d = Vector2Int.FloorToInt(target + n * distance);
                d.x = Mathf.Clamp(d.x, Self.Radius + 3, stg.Width - Self.Radius - 3);
                d.y = Mathf.Clamp(d.y, Self.Radius + 3, stg.Height - Self.Radius - 3);
                int dis = target.DistanceSq(d);
                if (dis > maxDis)
                {
                    maxDis = dis;
                    best = d;
                }
            }
        return best;
    }
}
