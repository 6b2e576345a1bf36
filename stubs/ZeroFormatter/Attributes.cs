// Stand-in for ZeroFormatter's two attributes (ZeroFormatter package, not rebuilt); nothing is serialized with them.
using System;

namespace ZeroFormatter
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class ZeroFormattableAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class IndexAttribute : Attribute
    {
        public int Index { get; }
        public IndexAttribute(int index) { Index = index; }
    }
}
