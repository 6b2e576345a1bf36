/*
 * Reads a double-quoted string after skipping whitespace. It returns the characters between the
 * quotes and consumes the closing one; there is no escape syntax, so the content cannot contain a
 * quote.
 */
using System.Text;

namespace Syvovan.UI
{
    class QuoteParser : IParser<string>
    {
        public override string Parse(ParsingState s)
        {
            while (!s.IsComplete && char.IsWhiteSpace(s.Peek()))
            {
                s.Next();
            }

            if (s.Peek() != '"')
            {
                throw new ParsingException(s, "invalid character, expected \"");
            }
            s.Next();

            var builder = new StringBuilder();
            while (!s.IsComplete && s.Peek() != '"')
            {
                builder.Append(s.Peek());
                s.Next();
            }
            s.Next();

            return builder.ToString();
        }
    }
}
