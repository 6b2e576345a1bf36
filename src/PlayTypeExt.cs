/// <summary>
/// Gives a weight for each play type at level -1, 0, 1 or above, and a localized label for reports;
/// unknown types get 0 and an empty string.
/// </summary>
public static class PlayTypeExt
{
    public static float Factor(this PlayType type, int level)
    {
        // One peaks sharply at level 0 (1.5, then 0.5 and 0.4), Balance less so (1.0, 0.7, 0.5),
        // and All stays flattest (0.7, then 0.6 from level 1 up). Any level not tested, including
        // values below -1, falls to the last branch.
        if (type == PlayType.One)
        {
            if (level == -1)
                return 0.2f;
            else if(level == 0)
                return 1.5f;
            else if(level == 1)
                return 0.5f;
            else 
                return 0.4f;
        }
        else if (type == PlayType.Balance)
        {
            if (level == -1)
                return 0.3f;
            else if(level == 0)
                return 1.0f;
            else if(level == 1)
                return 0.7f;
            else 
                return 0.5f;
        }
        else if (type == PlayType.All)
        {
            if (level == -1)
                return 0.5f;
            else if(level == 0)
                return 0.7f;
            else 
                return 0.6f;
        }
        
        return 0f;
    }


    public static string ToReport(this PlayType type)
    {
        if (type == PlayType.All)
        {
            return I18n.Info.Table.Get("recruit.scouter.play_type.all");
        }
        else if (type == PlayType.One)
        {
            return I18n.Info.Table.Get("recruit.scouter.play_type.one");
        }
        else if (type == PlayType.Balance)
        {
            return I18n.Info.Table.Get("recruit.scouter.play_type.balance");
        }

        return "";
    }
}
