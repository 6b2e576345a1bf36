/*
 * Plots a line graph. Data values are mapped linearly from ValueRect into local coordinates, and
 * points accumulate in the UILineRenderer. Labels are instantiated along the axes and tracked so
 * that Clear can destroy them.
 */
using UnityEngine;
using UnityEngine.UI.Extensions;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace Ver2
{
public class UILineGraph : MonoBehaviour
{
    readonly private List<GameObject> Labels = new List<GameObject>();
    public Rect ValueRect;
    public Rect CoordRect;
    public GameObject LabelPrefab;

    public Vector2 ValueToCoord(Vector2 value)
    {
        // Example: ValueRect x from 0 to 10 and a CoordRect width of 200 give a scale of 20, so x
        // 2.5 maps to 50. ValueRect.min lands at (0, 0), not at CoordRect.min, and a zero-width
        // ValueRect yields infinity or NaN.
        var xScale = (CoordRect.xMax - CoordRect.xMin) / (ValueRect.xMax - ValueRect.xMin);
        var yScale = (CoordRect.yMax - CoordRect.yMin) / (ValueRect.yMax - ValueRect.yMin);

        return new Vector2((value.x - ValueRect.xMin) * xScale, (value.y - ValueRect.yMin) * yScale);
    }


    public void SetXLabel(float x, string label)
    {
        var pos = ValueToCoord(new Vector2(x, 0));

        var obj = Instantiate(LabelPrefab);
        obj.transform.SetParent(transform, false);

        var rt = obj.GetComponent<RectTransform>();
        // The top-center pivot hangs the label 2 units below the axis at the point's x.
        rt.pivot = new Vector2(0.5f, 1);
        rt.anchoredPosition = new Vector2(pos.x, -2);
        obj.GetComponent<Text>().text = label;

        Labels.Add(obj);
    }

    public void SetYLabel(float y, string label)
    {
        var pos = ValueToCoord(new Vector2(0, y));

        var obj = Instantiate(LabelPrefab);
        obj.transform.SetParent(transform, false);

        var rt = obj.GetComponent<RectTransform>();
        // The right-middle pivot puts the label 2 units left of the axis at the point's y.
        rt.pivot = new Vector2(1f, 0.5f);
        rt.anchoredPosition = new Vector2(-2, pos.y);
        obj.GetComponent<Text>().text = label;

        Labels.Add(obj);
    }


    public void Clear()
    {
        foreach (var label in Labels)
        {
            Destroy(label);
        }
        Labels.Clear();
        GetComponent<UILineRenderer>().Points = new Vector2[0];
    }

    public void AddPoint(float x, float y)
    {
        AddPoint(new Vector2(x, y));
    }

    public void AddPoint(Vector2 value)
    {
        var renderer = GetComponent<UILineRenderer>();
        // The whole point array is copied, extended and assigned back, so each call costs time
        // proportional to the point count.
        var points = renderer.Points.ToList();
        points.Add(ValueToCoord(value));

        renderer.Points = points.ToArray();
    }
}
}
