/*
 * Defines the layout tree and its property bags. A LayoutNode holds a name, a LayoutProperty set
 * and its child nodes. Build walks the tree top-down: for each node it applies the Prebuild view
 * of the properties to a GameObject (RectTransform layout, common components, then the subclass
 * hook BuildInternal), deletes stale element children and creates or reuses one child per node.
 * SetLayout instead walks an existing hierarchy and attaches each UIElement to the node with the
 * same name. LayoutProperty is a string-keyed dictionary read through Use, which runs a callback
 * only when the key holds a value of the requested type.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Syvovan.UI
{
    [Serializable]
    public class LayoutNode
    {
        /// <summary>
        /// Child nodes in declaration order. They are matched to GameObject children by Name in
        /// Build and SetLayout, so the first node with a given name wins.
        /// </summary>
        private readonly System.Collections.Generic.List<LayoutNode> Contains = new System.Collections.Generic.List<LayoutNode>();
        /// <summary>
        /// Resource lookup for sprites and colours, shared by the whole tree that one parse
        /// produces.
        /// </summary>
        protected UILayoutConfig Config;

        private LayoutProperty Properties { get; }

        public string Name { get; }

        public LayoutNode(UILayoutConfig config, string name, LayoutProperty properties)
        {
            Config = config;
            Name = name;
            Properties = properties;
        }

        /// <summary>
        /// Find-or-add: the requested component is always returned, and it is added when the object
        /// lacks one.
        /// </summary>
        protected T Get<T>(GameObject obj) where T : Component
        {
            var res = obj.GetComponent<T>();
            if (!res) res = obj.AddComponent<T>();
            return res;
        }

        public void Add(LayoutNode node)
        {
            Contains.Add(node);
        }

        /// <summary>
        /// Prebuild passes the top-level properties merged with the Normal sub-set, Normal values
        /// winning. Every other state passes only that state's own sub-set, and states not listed
        /// here pass nothing. Nothing runs when the node has no properties.
        /// </summary>
        public void UseState(UIState state, LayoutProperty.UseFunc<LayoutProperty> func)
        {
            if (Properties == null) return;
            if (state == UIState.Prebuild)
            {
                func(Properties.Merge("Normal"));
                return;
            }

            if (state == UIState.Normal)
            {
                Properties.Use("Normal", func);
            }
            else if (state == UIState.Hover)
            {
                Properties.Use("Hover", func);
            }
            else if (state == UIState.Disabled)
            {
                Properties.Use("Disabled", func);
            }
            else if (state == UIState.Focused)
            {
                Properties.Use("Focused", func);
            }
            else if (state == UIState.FocusedHover)
            {
                // FocusedHover falls back to Focused when FocusedHover is absent or is not a
                // property set.
                if (Properties.Use("FocusedHover", func))
                {
                    return;
                }

                Properties.Use("Focused", func);
            }
        }

        /// <summary>
        /// A string value is looked up as a named colour in Config. A Vector3 or Vector4 is read as
        /// 0–255 channels, so (255, 128, 0) becomes (1, about 0.502, 0) with alpha 1. Any other
        /// value type is ignored.
        /// </summary>
        protected void UseColor(LayoutProperty prop, string key, LayoutProperty.UseFunc<Color> func)
        {
            prop?.Use<object>(key, value =>
            {
                if (value is string s)
                {
                    func(Config.GetColor(s));
                }

                if (value is Vector3 v3)
                {
                    func(new Color(v3.x / 255.0f, v3.y / 255.0f, v3.z / 255.0f));
                }

                if (value is Vector4 v4)
                {
                    func(new Color(v4.x / 255.0f, v4.y / 255.0f, v4.z / 255.0f, v4.w / 255.0f));
                }
            });
        }

        /// <summary>
        /// The value must be a string naming a sprite in Config.
        /// </summary>
        protected void UseSprite(LayoutProperty prop, string key, LayoutProperty.UseFunc<Sprite> func)
        {
            prop?.Use<string>(key, value => { func(Config.GetSprite(value)); });
        }

        /// <summary>
        /// The sections are applied in the order Scale, Pos, Fill, XPos, XFill, YPos, YFill, so a
        /// later section overwrites the axis values that an earlier one set.
        /// </summary>
        protected void SetLayout(GameObject obj, LayoutProperty prop)
        {
            var rt = Get<RectTransform>(obj);
            prop.Use<Vector3>("Scale", scale => { rt.localScale = scale; });
            prop.Use<LayoutProperty>("Pos", pos =>
            {
                pos.Use<Vector2>("Anchor", anchor =>
                {
                    rt.anchorMin = anchor;
                    rt.anchorMax = anchor;
                });
                pos.Use<Vector2>("Pivot", pivot => { rt.pivot = pivot; });
                pos.Use<Vector2>("Value", value => { rt.anchoredPosition = value; });
                pos.Use<Vector2>("Size", size => { rt.sizeDelta = size; });
            });
            prop.Use<LayoutProperty>("Fill", fill =>
            {
                fill.Use<Vector2>("XAnchor", xAnchor =>
                {
                    rt.anchorMin = new Vector2(xAnchor.x, rt.anchorMin.y);
                    rt.anchorMax = new Vector2(xAnchor.y, rt.anchorMax.y);
                });
                fill.Use<Vector2>("YAnchor", yAnchor =>
                {
                    rt.anchorMin = new Vector2(rt.anchorMin.x, yAnchor.x);
                    rt.anchorMax = new Vector2(rt.anchorMax.x, yAnchor.y);
                });
                fill.Use<Vector2>("XOffset", xOffset =>
                {
                    rt.offsetMin = new Vector2(xOffset.x, rt.offsetMin.y);
                    // offsetMax is negated so that the second component reads as a positive inset
                    // from the right edge, matching Fill.
                    rt.offsetMax = new Vector2(-xOffset.y, rt.offsetMax.y);
                });
                fill.Use<Vector2>("YOffset", yOffset =>
                {
                    rt.offsetMin = new Vector2(rt.offsetMin.x, yOffset.x);
                    rt.offsetMax = new Vector2(rt.offsetMax.x, -yOffset.y);
                });
            });
            prop.Use<LayoutProperty>("XPos", xPos =>
            {
                xPos.Use<float>("Anchor", anchor => { rt.anchorMin = new Vector2(anchor, rt.anchorMin.y); rt.anchorMax = new Vector2(anchor, rt.anchorMax.y); });
                xPos.Use<float>("Pivot", pivot => { rt.pivot = new Vector2(pivot, rt.pivot.y); });
                xPos.Use<float>("Value", value => { rt.anchoredPosition = new Vector2(value, rt.anchoredPosition.y); });
                xPos.Use<float>("Size", size => { rt.sizeDelta = new Vector2(size, rt.sizeDelta.y); });
            });
            prop.Use<LayoutProperty>("XFill", xFill =>
            {
                xFill.Use<Vector2>("Anchor", anchor => { rt.anchorMin = new Vector2(anchor.x, rt.anchorMin.y); rt.anchorMax = new Vector2(anchor.y, rt.anchorMax.y); });
                xFill.Use<float>("OffMin", offMin => { rt.offsetMin = new Vector2(offMin, rt.offsetMin.y); });
                xFill.Use<float>("OffMax", offMax => { rt.offsetMax = new Vector2(-offMax, rt.offsetMax.y); });
            });
            prop.Use<LayoutProperty>("YPos", yPos =>
            {
                yPos.Use<float>("Anchor", anchor => { rt.anchorMin = new Vector2(rt.anchorMin.x, anchor); rt.anchorMax = new Vector2(rt.anchorMax.x, anchor); });
                yPos.Use<float>("Pivot", pivot => { rt.pivot = new Vector2(rt.pivot.x, pivot); });
                yPos.Use<float>("Value", value => { rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, value); });
                yPos.Use<float>("Size", size => { rt.sizeDelta = new Vector2(rt.sizeDelta.x, size); });
            });
            prop.Use<LayoutProperty>("YFill", yFill =>
            {
                yFill.Use<Vector2>("Anchor", anchor => { rt.anchorMin = new Vector2(rt.anchorMin.x, anchor.x); rt.anchorMax = new Vector2(rt.anchorMax.x, anchor.y); });
                yFill.Use<float>("OffMin", offMin => { rt.offsetMin = new Vector2(rt.offsetMin.x, offMin); });
                yFill.Use<float>("OffMax", offMax => { rt.offsetMax = new Vector2(rt.offsetMax.x, -offMax); });
            });
        }

        /// <summary>
        /// With exist true, the component is added if missing; with exist false, an existing one is
        /// removed at once. The return value is always the exist argument.
        /// </summary>
        protected bool Declare<T>(GameObject obj, bool exist) where T : Component
        {
            var car = obj.GetComponent<T>();

            if (exist && !car)
            {
                obj.AddComponent<T>();
                return exist;
            }

            if (!exist && car)
            {
                UnityEngine.Object.DestroyImmediate(car);
                return exist;
            }

            return exist;
        }

        /// <summary>
        /// A bool value adds or removes the component. Any other non-null value under the key
        /// counts as true. A missing or null value leaves the object untouched and returns false,
        /// so the result is true only when the component was declared.
        /// </summary>
        protected bool Declare<T>(GameObject obj, LayoutProperty prop, string key) where T : Component
        {
            var res = false;
            if (prop.Use<bool>(key, exist => { res = Declare<T>(obj, exist); }))
            {
                return res;
            }

            return prop.Use<object>(key, value => { res = Declare<T>(obj, true); }) && res != false;
        }

        /// <summary>
        /// Stretches to the parent's full rectangle with positive insets per side; right and top
        /// are negated into offsetMax. For example, Fill(handle, 1, 1, 1, 1) leaves a 1 unit
        /// border.
        /// </summary>
        protected void Fill(GameObject obj, float left, float right, float top, float bottom)
        {
            var rt = obj.GetComponent<RectTransform>();
            rt.anchorMin = new Vector2(0, 0);
            rt.anchorMax = new Vector2(1, 1);
            rt.offsetMin = new Vector2(left, bottom);
            rt.offsetMax = new Vector2(-right, -top);
        }

        /// <summary>
        /// Stretches horizontally, with both anchors at the height yPivot (1 is the parent's top)
        /// and the pivot at the top-left. The height extends downward from the anchor, so
        /// FillX(content, 0, 0, 300, 1) makes a 300-tall strip hanging from the top.
        /// </summary>
        protected void FillX(GameObject obj, float left, float right, float height, float yPivot = 1.0f)
        {
            var rt = obj.GetComponent<RectTransform>();
            rt.pivot = new Vector2(0, 1);
            rt.anchorMin = new Vector2(0, yPivot);
            rt.anchorMax = new Vector2(1, yPivot);
            rt.offsetMin = new Vector2(left, -height);
            rt.offsetMax = new Vector2(-right, 0);
        }

        /// <summary>
        /// Makes a strip of the given width along the parent's right edge that stretches
        /// vertically, with insets at top and bottom.
        /// </summary>
        protected void FillY(GameObject obj, float width, float top, float bottom)
        {
            var rt = obj.GetComponent<RectTransform>();
            rt.pivot = new Vector2(1, 1);
            rt.anchorMin = new Vector2(1, 0);
            rt.anchorMax = new Vector2(1, 1);
            rt.offsetMin = new Vector2(-width, bottom);
            rt.offsetMax = new Vector2(0, -top);
        }

        /// <summary>
        /// The cast truncates, so a Size of 14.7 becomes 14.
        /// </summary>
        protected void SetSize(Ver2.TextResizer resizer, LayoutProperty prop)
        {
            prop.Use<float>("Size", sz => { resizer.Size = (int)sz; });
        }

        /// <summary>
        /// TextAnchor runs UpperLeft = 0 to LowerRight = 8 as row * 3 + column, so the column and
        /// row can be changed on their own. An unrecognised XAlign or YAlign string counts as Left
        /// or Up.
        /// </summary>
        protected void SetAlign(Text text, LayoutProperty prop)
        {
            prop?.Use<string>("XAlign", xa =>
            {
                var xAlign = 0;
                var now = (int)text.alignment;
                // Keeps only the row; for example MiddleRight (5) becomes 3, and adding Left gives
                // MiddleLeft.
                now -= now % 3;

                if (xa == "Left")
                {
                    xAlign = 0;
                }

                if (xa == "Center")
                {
                    xAlign = 1;
                }

                if (xa == "Right")
                {
                    xAlign = 2;
                }

                now += xAlign;
                text.alignment = (TextAnchor)now;
            });

            prop?.Use<string>("YAlign", ya =>
            {
                var yAlign = 0;
                var now = (int)text.alignment;
                // Keeps only the column; for example UpperCenter (1) plus Down (6) gives
                // LowerCenter (7).
                now %= 3;

                if (ya == "Up")
                {
                    yAlign = 0;
                }

                if (ya == "Center")
                {
                    yAlign = 3;
                }

                if (ya == "Down")
                {
                    yAlign = 6;
                }

                now += yAlign;
                text.alignment = (TextAnchor)now;
            });
        }

        private void SetCommonProperties(GameObject obj, LayoutProperty prop)
        {
            prop.Use<LayoutProperty>("CanvasGroup", canvas =>
            {
                var comp = Get<CanvasGroup>(obj);
                canvas.Use<bool>("IgnoreParent", val => { comp.ignoreParentGroups = val; });
            });

            Declare<RectMask2D>(obj, prop, "Masked");
            Declare<UIFirstFocus>(obj, prop, "FirstFocus");

            // A declared Selectable gets no visual transition and always brings a UIHover with it.
            if (Declare<Selectable>(obj, prop, "Selectable"))
            {
                Get<Selectable>(obj).transition = Selectable.Transition.None;
                Declare<UIHover>(obj, true);
            }

            // A false value returns early, so it leaves any existing ContentSizeFitter setting as
            // it was.
            prop.Use<bool>("XFitter", xFit =>
            {
                if (!xFit)
                {
                    return;
                }

                Get<ContentSizeFitter>(obj).horizontalFit = xFit ? ContentSizeFitter.FitMode.PreferredSize : ContentSizeFitter.FitMode.Unconstrained;
            });

            prop.Use<bool>("YFitter", yFit =>
            {
                if (!yFit)
                {
                    return;
                }

                Get<ContentSizeFitter>(obj).verticalFit = yFit ? ContentSizeFitter.FitMode.PreferredSize : ContentSizeFitter.FitMode.Unconstrained;
            });

            prop.Use<bool>("Active", active =>
            {
                obj.SetActive(active);
            });
        }

        /// <summary>
        /// The name "_" keeps the GameObject's current name. Layout, common properties and the
        /// subclass hook run in that order, so BuildInternal sees the RectTransform that SetLayout
        /// has already configured.
        /// </summary>
        public void BuildProperty(GameObject obj, UIState state)
        {
            UseState(state, prop =>
            {
                if (Name != "_")
                {
                    obj.name = Name;
                }

                SetLayout(obj, prop);
                SetCommonProperties(obj, prop);
                BuildInternal(obj, state, prop);
            });
        }

        /// <summary>
        /// UIElement is declared first; the stale check below uses it to tell generated children
        /// from others.
        /// </summary>
        public void Build(GameObject obj)
        {
            Declare<UIElement>(obj, true);
            BuildProperty(obj, UIState.Prebuild);

            // Removal is collected first so that no child is destroyed while the transform's
            // children are being enumerated. Children without a UIElement, or with a UILayout, are
            // never removed.
            var stale = new System.Collections.Generic.List<GameObject>();
            foreach (Transform child in obj.transform)
            {
                if (child.gameObject.GetComponent<UIElement>()
                        && !child.gameObject.GetComponent<UILayout>()
                        && Contains.Find(n => n.Name == child.gameObject.name) == null)
                {
                    stale.Add(child.gameObject);
                }
            }

            foreach (var staleObj in stale)
            {
                UnityEngine.Object.DestroyImmediate(staleObj);
            }

            // Each child is reused by name or created, so a rebuild keeps matching objects and
            // their components.
            foreach (var node in Contains)
            {
                node.Build(DeclareChild(obj, node.Name));
            }
        }

        /// <summary>
        /// transform.Find with a plain name searches only direct children. SetParent with false
        /// keeps the new object's local values rather than its world position.
        /// </summary>
        protected GameObject DeclareChild(GameObject obj, string name)
        {
            var tr = obj.transform.Find(name);
            if (tr)
            {
                return tr.gameObject;
            }

            var go = new GameObject(name);
            go.AddComponent<RectTransform>();
            go.transform.SetParent(obj.transform, false);
            return go;
        }

        /// <summary>
        /// Elements whose WithLayout is false stop the walk, and their subtree is not bound.
        /// Children without a UIElement or without a node of the same name are skipped.
        /// </summary>
        public void SetLayout(UIElement start)
        {
            if (!start.WithLayout)
            {
                return;
            }

            start.Layout = this;
            var children = start.transform;
            foreach (Transform child in children)
            {
                var element = child.GetComponent<UIElement>();
                if (!element)
                {
                    continue;
                }

                var node = Contains.Find(c => c.Name == element.gameObject.name);
                node?.SetLayout(element);
            }
        }

        /// <summary>
        /// Hook for node types to add their own components; the base node adds nothing.
        /// </summary>
        protected virtual void BuildInternal(GameObject obj, UIState state, LayoutProperty prop)
        {
        }
    }

    /// <summary>
    /// String-keyed values that may themselves be LayoutProperty sets, which gives the nested
    /// sections read by Use&lt;LayoutProperty&gt;.
    /// </summary>
    [Serializable]
    public class LayoutProperty
    {
        private readonly System.Collections.Generic.Dictionary<string, object> Objects = new System.Collections.Generic.Dictionary<string, object>();

        /// <summary>
        /// Overwrites an existing key, so the last value added wins; AddOrIgnore below keeps the
        /// first value instead.
        /// </summary>
        public void Add(string key, object value)
        {
            if (Objects.ContainsKey(key))
            {
                Objects[key] = value;
                return;
            }

            Objects.Add(key, value);
        }

        /// <summary>
        /// Shallow copy: nested sets are shared, not cloned. The entries of the otherKey sub-set
        /// are copied over the top-level ones, and the otherKey entry itself stays in the result.
        /// When otherKey is missing or is not a set, the result is a plain copy.
        /// </summary>
        public LayoutProperty Merge(string otherKey)
        {
            var newProp = new LayoutProperty();

            foreach (var pair in Objects)
            {
                newProp.Add(pair.Key, pair.Value);
            }

            if (Objects.ContainsKey(otherKey))
            {
                if (Objects[otherKey] is LayoutProperty otherProp)
                {
                    foreach (var pair in otherProp.Objects)
                    {
                        newProp.Add(pair.Key, pair.Value);
                    }
                }
            }

            return newProp;
        }

        public void AddOrIgnore(string key, object value)
        {
            if (Objects.ContainsKey(key))
            {
                return;
            }

            Objects.Add(key, value);
        }

        /// <summary>
        /// Returns false without calling func when the key is missing or its value is not a T; a
        /// null value never matches.
        /// </summary>
        public bool Use<T>(string key, UseFunc<T> func)
        {
            if (!Objects.ContainsKey(key))
            {
                return false;
            }

            if (Objects[key] is T a)
            {
                func(a);
                return true;
            }

            return false;
        }

        public delegate void UseFunc<T>(T value);
    }
}
