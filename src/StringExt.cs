/*
 * Case conversion extensions pinned to the en-US culture, so results do not depend on the device's
 * culture, for example with the Turkish dotted and dotless i.
 */
using System.Globalization;

public static class StringExt
{
    public static string ToEnLower(this string str) => str.ToLower(new CultureInfo("en-US", false));
    public static string ToEnUpper(this string str) => str.ToUpper(new CultureInfo("en-US", false));
    public static char ToEnUpper(this char c) => char.ToUpper(c, new CultureInfo("en-US", false));
}
