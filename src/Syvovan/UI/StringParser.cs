/*
 * Reads a bare token after skipping leading whitespace, stopping at the first character the
 * Accepter rejects or at the end of input.
 */
using System.Text;

namespace Syvovan.UI
{
    class StringParser : IParser<string>
    {
        private readonly Accepter Accept;

        public override string Parse(ParsingState s)
        {
            while (!s.IsComplete && char.IsWhiteSpace(s.Peek()))
            {
                s.Next();
            }

            var builder = new StringBuilder();
            while (!s.IsComplete && Accept(s.Peek()))
            {
                builder.Append(s.Peek());
                s.Next();
            }
            return builder.ToString();
        }
        public StringParser()
        {
            // By default only the space character ends a token. Tabs and newlines are kept, so a
            // header needs a space after it.
            Accept = (char c) => {
                return c != ' ';
            };
        }
        public StringParser(Accepter accept)
        {
            Accept = accept;
        }

        public delegate bool Accepter(char c);
    }
}
