
/*
 * Recursively parses a layout block of the form "#Type:Name { ... }" into a LayoutNode. It reads
 * child nodes, @ properties and // comments until the closing brace.
 */
namespace Syvovan.UI
{
    class NodeParser : IParser<LayoutNode>
    {
        private readonly UILayoutConfig Config;
        private readonly PropertyParser Property;

        public NodeParser(UILayoutConfig config)
        {
            Config = config;
            Property = new PropertyParser();
        }

        public override LayoutNode Parse(ParsingState s)
        {
            new TokenParser("#").Parse(s);

            // The header is read up to the next space, so "#Panel:Main {" yields type "Panel" and
            // name "Main". A header without a colon leaves no strs[1].
            var strs = new StringParser().Parse(s).Split(':');
            var type = strs[0];
            var name = strs[1];

            var props = new LayoutProperty();
            // The node is created before its properties are read; props is filled in by the loop
            // below.
            var node = UILayout.CreateByType(Config,type, name, props);

            var leftParser = new TokenParser("{");
            var commentParser = new CommentParser();
            leftParser.Parse(s);
            while (s.Peek() != '}')
            {
                // Comments are checked before the other cases, and a nested "#" recurses into
                // Parse to build a child node.
                if (s.Peek(2) == "//")
                {
                    s.Next(2);
                    commentParser.Parse(s);
                }
                else if (char.IsWhiteSpace(s.Peek()))
                {
                    s.Next();
                }
                else if (s.Peek() == '#')
                {
                    node.Add(this.Parse(s));
                }
                else if (s.Peek() == '@')
                {
                    var property = Property.Parse(s);
                    props.Add(property.Key, property.Value);
                }
                else
                {
                    throw new ParsingException(s, "invalid character");
                }
            }

            s.Next();

            return node;
        }
    }
}
