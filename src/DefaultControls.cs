/*
 * Builds UI GameObjects from code: a localized text label, and a console input field that uses the
 * input sprite from Unity's DefaultControls.Resources. Each creator starts from a root with a
 * RectTransform and adds children through CreateUIObject. That method parents each child without
 * keeping its world position and copies the parent's layer to the child's whole tree. The creators
 * then apply a shared text color, the Arial font and the selectable color tints.
 */
using UnityEngine;
using UnityEngine.UI;

public static class DefaultControls
{
    private const float kWidth = 160f;
    private const float kThickHeight = 30f;
    private const float kThinHeight = 20f;
    /// <summary>
    /// The size is 160 by 30, matching kWidth and kThickHeight, and it is the root size of both
    /// created controls.
    /// </summary>
    private static Vector2 s_ThickElementSize = new Vector2(160f, 30f);
    private static Color s_TextColor = new Color(50f / 255f, 50f / 255f, 50f / 255f, 1f);
    private static Color s_DefaultSelectableColor = new Color(1f, 1f, 1f, 1f);

    private static GameObject CreateUIElementRoot(string name, Vector2 size)
    {
        var parent = new GameObject(name);
        var r = parent.AddComponent<RectTransform>();
        r.sizeDelta = size;
        return parent;
    }

    public static GameObject CreateI18nText()
    {
        GameObject root = CreateUIElementRoot("Text", s_ThickElementSize);
        var lbl = root.AddComponent<I18nLabel>();
        lbl.text = "New Text";
        SetDefaultTextValues(lbl);
        return root;
    }

    /// <summary>
    /// Layers an image background, a text child and a placeholder child, and links the two text
    /// components to the ConsoleInputField.
    /// </summary>
    public static GameObject CreateConsoleInputField(UnityEngine.UI.DefaultControls.Resources resources)
    {
        GameObject gameObject = DefaultControls.CreateUIElementRoot("InputField", s_ThickElementSize);
        // The placeholder is created before the text, so it comes first among the children and
        // renders behind the typed text.
        GameObject placeholderObject = DefaultControls.CreateUIObject("Placeholder", gameObject);
        GameObject textObject = DefaultControls.CreateUIObject("Text", gameObject);
        Image image = gameObject.AddComponent<Image>();
        image.sprite = resources.inputField;
        image.type = Image.Type.Sliced;
        image.color = DefaultControls.s_DefaultSelectableColor;
        ConsoleInputField inputField = gameObject.AddComponent<ConsoleInputField>();
        DefaultControls.SetDefaultColorTransitionValues(inputField);
        Text text = textObject.AddComponent<Text>();
        text.text = "";
        text.supportRichText = false;
        DefaultControls.SetDefaultTextValues(text);
        Text placeholderText = placeholderObject.AddComponent<Text>();
        placeholderText.text = "Enter text...";
        placeholderText.fontStyle = FontStyle.Italic;
        // The placeholder reuses the text's default color at half alpha, so SetDefaultTextValues
        // must run first.
        Color color = text.color;
        color.a *= 0.5f;
        placeholderText.color = color;
        RectTransform textRect = textObject.GetComponent<RectTransform>();
        textRect.anchorMin = Vector2.zero;
        textRect.anchorMax = Vector2.one;
        textRect.sizeDelta = Vector2.zero;
        // Both children stretch to fill the root and are inset 10 px on each side, 6 px at the
        // bottom and 7 px at the top.
        textRect.offsetMin = new Vector2(10f, 6f);
        textRect.offsetMax = new Vector2(-10f, -7f);
        RectTransform placeholderRect = placeholderObject.GetComponent<RectTransform>();
        placeholderRect.anchorMin = Vector2.zero;
        placeholderRect.anchorMax = Vector2.one;
        placeholderRect.sizeDelta = Vector2.zero;
        placeholderRect.offsetMin = new Vector2(10f, 6f);
        placeholderRect.offsetMax = new Vector2(-10f, -7f);
        inputField.textComponent = text;
        inputField.placeholder = placeholderText;
        return gameObject;
    }

    /// <summary>
    /// Only the highlighted, pressed and disabled tints change; the normal color keeps its existing
    /// value.
    /// </summary>
    private static void SetDefaultColorTransitionValues(Selectable slider)
    {
        ColorBlock colors = slider.colors;
        colors.highlightedColor = new Color(0.882f, 0.882f, 0.882f);
        colors.pressedColor = new Color(0.698f, 0.698f, 0.698f);
        colors.disabledColor = new Color(0.521f, 0.521f, 0.521f);
        slider.colors = colors;
    }

    /// <summary>
    /// A null parent leaves the child at the scene root, on its own layer.
    /// </summary>
    private static void SetParentAndAlign(GameObject child, GameObject parent)
    {
        if (parent == null)
        {
            return;
        }
        child.transform.SetParent(parent.transform, false);
        SetLayerRecursively(child, parent.layer);
    }

    private static void SetLayerRecursively(GameObject go, int layer)
    {
        go.layer = layer;
        Transform transform = go.transform;
        for (int i = 0; i < transform.childCount; i++)
        {
            SetLayerRecursively(transform.GetChild(i).gameObject, layer);
        }
    }

    private static GameObject CreateUIObject(string name, GameObject parent)
    {
        GameObject result = new GameObject(name);
        result.AddComponent<RectTransform>();
        SetParentAndAlign(result, parent);
        return result;
    }

    private static void SetDefaultTextValues(Text lbl)
    {
        lbl.color = s_TextColor;
        lbl.font = Resources.GetBuiltinResource<Font>("Arial.ttf");
    }
}
