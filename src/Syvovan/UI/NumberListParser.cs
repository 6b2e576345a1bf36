/*
 * Reads a semicolon-terminated list of numbers separated by commas, whitespace or both, and leaves
 * the ';' unconsumed for the caller.
 */
using System;
using System.Collections.Generic;

namespace Syvovan.UI
{
    class NumberListParser : IParser<List<float>>
    {
        public override List<float> Parse(ParsingState s)
        {
            var parser = new NumberParser();
            // At least one number is required, so the list is never empty; for example "1, 2 3;"
            // gives [1, 2, 3].
            var list = new List<float>
            {
                parser.Parse(s)
            };

            while (true)
            {
                var droped = s.Peek();
                if (char.IsWhiteSpace(droped))
                {
                    s.Next();
                }
                else if (droped == ',')
                {
                    s.Next();
                } else if (droped == ';')
                {
                    break;
                }
                else
                {
                    list.Add(parser.Parse(s));
                }
            }
            return list;
        }
    }
}
