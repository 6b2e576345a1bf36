/// <summary>
/// Team rule for targeting: Self matches only the user, Ally matches allowed same-team entities
/// other than the user, AllyWithSelf adds the user, Enemy matches any other team, and every
/// remaining type passes.
/// </summary>
public static class ActionTargetTypeExt {
    public static bool CanTarget(this ActionTargetType type, Targetable user, Targetable target) {
        switch (type) {
            case ActionTargetType.Self:
                return user == target;
            case ActionTargetType.Ally:
                return target.CanAllyTarget && target.Team == user.Team && target != user;
            case ActionTargetType.AllyWithSelf:
                return (target.CanAllyTarget || target == user) && target.Team == user.Team;
            case ActionTargetType.Enemy:
                return target.Team != user.Team;
            default:
                return true;
        }
    }
}
