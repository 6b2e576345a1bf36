/*
 * Reads a property value up to and including the terminating ';'. Number lists are mapped by
 * count: one number becomes a float, two to four become Vector2 to Vector4, and five or more stay
 * a List<float>.
 */
using System;

using Ver2;
using UnityEngine;


namespace Syvovan.UI
{
    class PropertyValueParser : IParser<object>
    {
        public override object Parse(ParsingState s)
        {
            object result = null;

            var numberListParser = new NumberListParser();
            var quoteParser = new QuoteParser();
            while (s.Peek() != ';')
            {

                var droped = s.Peek();
                if (char.IsWhiteSpace(droped))
                {
                    s.Next();
                }
                else if (char.IsDigit(droped) || droped == '+' || droped == '-')
                {
                    // NumberListParser stops at ';' without consuming it, so the outer loop ends
                    // on its next check; for example "0.5, 1;" gives Vector2(0.5, 1).
                    var nodeDesc = numberListParser.Parse(s);
                    if (nodeDesc.Count == 1)
                    {
                        result = nodeDesc[0];
                    }
                    else if (nodeDesc.Count == 2)
                    {
                        result = new Vector2(nodeDesc[0], nodeDesc[1]);
                    }
                    else if (nodeDesc.Count == 3)
                    {
                        result = new Vector3(nodeDesc[0], nodeDesc[1], nodeDesc[2]);
                    }
                    else if (nodeDesc.Count == 4)
                    {
                        result = new Vector4(nodeDesc[0], nodeDesc[1], nodeDesc[2], nodeDesc[3]);
                    }
                    else
                    {
                        // Reached only with five or more values, since the list always holds at
                        // least one.
                        result = nodeDesc;
                    }
                }
                else if (droped == '"') {
                    result = quoteParser.Parse(s);
                }
                else if (s.Peek(4) == "true")
                {
                    result = true;
                    s.Next(4);
                }
                else if (s.Peek(5) == "false")
                {
                    result = false;
                    s.Next(5);
                }
                else
                {
                    throw new ParsingException(s, $"invalid character: {s.Peek()}");
                }
            }

            // Each token overwrites result, so only the last value before ';' is kept; if there is
            // none, the result is null.
            s.Next();

            return result;
        }
    }
}
