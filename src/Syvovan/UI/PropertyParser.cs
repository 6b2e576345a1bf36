
/*
 * Parses one "@Name: value" entry. Names in objectProps open a brace block whose @ entries are
 * parsed recursively into a LayoutProperty. Names in valueProps take a number, vector, string or
 * bool from PropertyValueParser, and any other name throws.
 */
using Ver2;

using ZeroFormatter;
using Newtonsoft.Json.Linq;
using UnityEngine.UI.Extensions;

using UnityEngine.UI;
using UnityEngine;
using System;
using System.Linq;

namespace Syvovan.UI
{
    class PropertyParser : IParser<Property>
    {
        public override Property Parse(ParsingState s)
        {
            s.Next();

            var stringParser = new StringParser();
            var name = stringParser.Parse(s);
            // The name token runs to the next space and loses its final character, the separator:
            // "@Anchor: 0.5;" reads "Anchor:" and becomes "Anchor". An empty token makes Remove
            // throw ArgumentOutOfRangeException.
            name = name.Remove(name.Length - 1);

            var objectProps = new string[] { "XPos", "XFill", "YPos", "YFill", "Pos", "Fill", "Hover", "Disabled", "Focused", "FocusedHover", "CanvasGroup", "Scroll", "Normal", "Open", "Item" };
            var valueProps = new string[] { "Anchor", "Value", "Pivot", "Size", "OffMin", "OffMax", "XAnchor", "YAnchor", "XOffset", "YOffset", "Scale", "XFitter", "YFitter", "Sprite", "Color", "Text", "Sliced", "IgnoreParent", "XAlign", "YAlign", "Masked", "FirstFocus", "Selectable", "Background", "BackgroundColor", "Bar", "BarColor", "XCell", "YCell", "Height", "HoverColor", "Active", "NormalText"};

            // Example: "@Hover: { @Color: 1, 0, 0; }" returns Key "Hover" with a LayoutProperty
            // that holds Color as a Vector3.
            if (objectProps.Contains(name))
            {
                new TokenParser("{").Parse(s);
                
                var node = new LayoutProperty();
                var commentParser = new CommentParser();
                while (s.Peek() != '}')
                {
                    var droped = s.Peek();
                    if (char.IsWhiteSpace(droped))
                    {
                        s.Next();
                    }
                    else if (s.Peek(2) == "//")
                    {
                        s.Next(2);
                        commentParser.Parse(s);
                    }
                    else if (droped == '@')
                    {
                        // Recursion lets object properties nest to any depth.
                        var prop = this.Parse(s);
                        node.Add(prop.Key, prop.Value);
                    }
                    else
                    {
                        throw new ParsingException(s, "invalid character");
                    }
                }

                // Consumes the closing brace so the caller resumes after the block.
                s.Next();
                
                return new Property{
                    Key = name,
                    Value = node,
                };
            }

            

            // Value properties end at ';', which PropertyValueParser consumes.
            if (valueProps.Contains(name))
            {
                var valueParser = new PropertyValueParser();
                var value = valueParser.Parse(s);

                return new Property{
                    Key = name,
                    Value = value,
                };
            }

            throw new ParsingException(s, "invalid property name: " + name);
        }
    }
}
