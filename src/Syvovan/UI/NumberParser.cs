/*
 * Parses one optionally signed decimal number into a float after skipping leading whitespace. It
 * throws ParsingException when no number starts there or when a letter follows it.
 */
using System.Globalization;
using System.Text;

namespace Syvovan.UI
{
    class NumberParser : IParser<float>
    {
        public override float Parse(ParsingState s)
        {
            while (!s.IsComplete && char.IsWhiteSpace(s.Peek()))
            {
                s.Next();
            }

            if (s.IsComplete)
            {
                throw new ParsingException(s, "can't find number value");
            }

            var droped = s.Peek();
            switch (droped)
            {
                case '+':
                case '-':
                    break;
                default:
                    if (!char.IsDigit(droped))
                    {
                        throw new ParsingException(s, $"invalid character: {droped}");
                    }
                    break;
            }

            // The sign is consumed but not appended, and the value is negated after parsing. So
            // "-3.5" builds "3.5" and returns -3.5, while a lone "+" leaves an empty string that
            // fails to parse.
            var minus = droped == '-';

            var builder = new StringBuilder();
            if (char.IsDigit(droped))
            {
                builder.Append(droped);
            }
            s.Next();
            while (!s.IsComplete && (char.IsDigit(s.Peek()) || s.Peek() == '.'))
            {
                builder.Append(s.Peek());
                s.Next();
            }

            var style = NumberStyles.Float;
            // A fixed en-US culture keeps '.' as the decimal separator whatever the player's
            // locale.
            var culture = CultureInfo.CreateSpecificCulture("en-US");

            if (!float.TryParse(builder.ToString(), style, culture, out var value))
            {
                throw new ParsingException(s, $"float parsing error: {value}");
            }

            if (minus)
            {
                value = -value;
            }

            // Rejects units written directly after the number, such as "12px".
            if (!s.IsComplete && char.IsLetter(s.Peek()))
            {
                throw new ParsingException(s, "int parsing error");
            }

            return value;
        }
    }
}
