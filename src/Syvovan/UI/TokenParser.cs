/*
 * Matches a fixed literal after skipping whitespace, consuming and returning it on success and
 * throwing ParsingException otherwise, as NodeParser does for "#" and "{".
 */
namespace Syvovan.UI
{
    class TokenParser : IParser<string>
    {
        private readonly string Token;

        public TokenParser(string token)
        {
            Token = token;
        }

        public override string Parse(ParsingState s)
        {
            while (!s.IsComplete && char.IsWhiteSpace(s.Peek()))
            {
                s.Next();
            }

            if (s.Peek(Token.Length) == Token)
            {
                s.Next(this.Token.Length);
                return this.Token;
            }
            throw new ParsingException(s, "can't find token " + this.Token);
        }
    }
}
