/*
 * Draws a string as a row of image digits. BuildText destroys the previous digit objects, then
 * creates one prefab instance for each digit or colon and places them from left to right. SetText
 * rebuilds only when the text changes. SetColor recolors the existing digits and keeps the color
 * for later builds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ImageNumberFont : MonoBehaviour
{
    public List<Sprite> Sprites;
    public GameObject Prefab;
    public float Spacing;
    public string Text;
    public TextAlignment Alignment;
    public bool FitSize;

    public Color Color = new Color(1f, 1f, 1f, 1f);
    private readonly List<GameObject> Numbers = new List<GameObject>();

    private void Start()
    {
        BuildText(Text);
    }

    public void SetColor(Color c)
    {
        Color = c;
        foreach (var p in Numbers)
        {
            p.GetComponent<Image>().color = c;
        }
    }

    public void SetText(string text)
    {
        if (text == Text)
        {
            return;
        }
        BuildText(text);
        Text = text;
    }

    private void BuildText(string text)
    {
        foreach (var p in Numbers)
        {
            Destroy(p);
        }
        Numbers.Clear();

        float x_pos = 0;
        var ipp = Prefab.GetComponent<RectTransform>().sizeDelta.x;
        // The width counts every character of the string, even those skipped below; for example,
        // three characters of width 20 with spacing 4 give 3*20 + 2*4 = 68.
        var sum = (text.Length * ipp) + (Spacing * (text.Length - 1));
        if (FitSize)
        {
            GetComponent<RectTransform>().sizeDelta = new Vector2(sum, GetComponent<RectTransform>().sizeDelta.y);
        }
        var abs = GetComponent<RectTransform>().sizeDelta.x;
        if (Alignment == TextAlignment.Left)
        {
            x_pos = 0f;
        }
        else if (Alignment == TextAlignment.Center)
        {
            // Centering starts at half of the leftover width, so a 68-wide row inside 100 starts
            // at 16.
            x_pos = (abs - sum) / 2f;
        }
        else
        {
            x_pos = (abs - sum);
        }

        foreach (var c in text)
        {
            if (char.IsNumber(c) || c == ':')
            {
                GameObject child = Instantiate(Prefab);
                child.transform.SetParent(transform);
                child.transform.localScale = new Vector3(1, 1, 1);
                child.GetComponent<RectTransform>().anchoredPosition = new Vector3(x_pos, 0);
                // Sprites must hold the digits 0 to 9 at indices 0 to 9 and the colon at index 10.
                child.GetComponent<Image>().sprite = Sprites[c == ':' ? 10 : (c - '0')];
                child.GetComponent<Image>().color = Color;
                x_pos += ipp + Spacing;
                Numbers.Add(child);
            }
        }
    }
}
