using System.Text.RegularExpressions;

/// <summary>
/// Resolves Korean particles written with both forms, as "을(를)" or "(으)로", to the one that fits
/// the syllable before them. Text without them, or after a non-Hangul character, is left as it is.
/// </summary>
public static class Korean
{
    // The form after a final consonant, then the form after a vowel.
    private static readonly string[][] Pairs =
    {
        new[] { "을", "를" }, new[] { "이", "가" }, new[] { "은", "는" }, new[] { "과", "와" }, new[] { "아", "야" },
    };

    private static readonly Regex Josa = new Regex(@"(?<=[가-힣])(을\(를\)|를\(을\)|이\(가\)|가\(이\)|은\(는\)|는\(은\)|과\(와\)|와\(과\)|아\(야\)|야\(아\)|\(으\)로)");

    public static string ReplaceJosa(string str)
    {
        return Josa.Replace(str, m =>
        {
            int final = (str[m.Index - 1] - '가') % 28;
            if (m.Value == "(으)로")
            {
                // ㄹ (final 8) takes 로 like a vowel.
                return final == 0 || final == 8 ? "로" : "으로";
            }
            var pair = System.Array.Find(Pairs, p => m.Value.Contains(p[0]));
            return final != 0 ? pair[0] : pair[1];
        });
    }
}
