/*
 * Consumes a line comment's remaining characters through the next newline or the end of input, and
 * yields null.
 */
namespace Syvovan.UI
{
    class CommentParser : IParser<object>
    {
        public override object Parse(ParsingState s)
        {
            do
            {
            }
            while (!s.IsComplete && s.Next() != '\n');

            return null;
        }

    }
}
