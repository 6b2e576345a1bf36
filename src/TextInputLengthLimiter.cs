/*
 * Limits an InputField by a weighted length. Spaces and ASCII letters cost 1, every other
 * character costs 2, and '#', '&' and '|' are removed.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(InputField))]
public class TextInputLengthLimiter : MonoBehaviour
{
    public int Limit;

    void Start()
    {
        GetComponent<InputField>().onValueChanged.AddListener(LimitLength);
    }

    void LimitLength(string s)
    {
        // Setting the text without notifying keeps this listener from firing again on its own
        // change.
        GetComponent<InputField>().SetTextWithoutNotify(LimitText(s));
    }

    // size 2 : 그 외 문자
    // size 1 : 영어, 공백
    int GetSize(char c)
    {
        if (c == ' '
            || (c >= 'a' && c <= 'z')
            || (c >= 'A' && c <= 'Z'))
            return 1;

        return 2;
    }

    // 제한된 사이즈의 문자열만 반환
    string LimitText(string s)
    {
        var result = new StringBuilder();

        var count = 0;
        foreach (var c in s)
        {
            if (c == '#' || c == '&' || c == '|')
                continue;

            count += GetSize(c);
            // Cuts at the first character that overflows. With Limit 5, "ab12" costs 1, 2, 4 and
            // 6, so it becomes "ab1".
            if (count > Limit)
                break;

            result.Append(c);
        }

        return result.ToString();
    }
}
