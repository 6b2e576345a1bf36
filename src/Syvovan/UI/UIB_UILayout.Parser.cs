/*
 * Holds the shared parsing machinery. ParsingState is a cursor over the layout text that tracks
 * the index together with line and column. IParser subclasses consume input from that cursor, and
 * ParsingException reports the line and column where parsing failed. Peek runs a parser on a
 * copied cursor, which allows lookahead without consuming input.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Syvovan.UI
{
    internal class ParsingException : Exception
    {
        private readonly int Line;
        private readonly int Col;
        private readonly string Info;

        /// <summary>
        /// Captures the position when the exception is created, so it should be built before the
        /// state moves on.
        /// </summary>
        public ParsingException(ParsingState s, string info)
        {
            Line = s.Line;
            Col = s.Col;
            Info = info;
        }

        public override string Message => $"Parsing Error: {Line} line {Col} col, info: {Info}";
    }

    internal class ParsingState
    {
        public string Text;

        public int Line;
        public int Col;
        public int Index;

        public ParsingState(ParsingState s)
        {
            Text = s.Text;
            Line = s.Line;
            Col = s.Col;
            Index = s.Index;
        }

        public ParsingState(string text)
        {
            Text = text;
            Line = 1;
            Col = 1;
            Index = 0;
        }

        /// <summary>
        /// Peek(len) and Next(len) clamp to the text end and return a shorter string near it.
        /// </summary>
        public bool IsComplete => Index >= Text.Length;

        public string Peek(int len)
        {
            return Text.Substring(Index, Mathf.Min(len, Text.Length - Index));
        }

        public string Next(int len)
        {
            var s = Peek(len);
            // Only Index moves here; Line and Col keep their earlier values.
            Index = Mathf.Min(Text.Length, Index + len);
            return s;
        }

        /// <summary>
        /// Throws when the cursor is complete, so check IsComplete first.
        /// </summary>
        public char Peek()
        {
            return Text[Index];
        }

        /// <summary>
        /// Returns the length of the first token in list order that matches at the cursor, or -1.
        /// When tokens share a prefix, the order of the list decides which one matches.
        /// </summary>
        public int PeekTokens(List<string> tokens)
        {
            foreach (var token in tokens)
            {
                if (Peek(token.Length) == token)
                {
                    return token.Length;
                }
            }

            return -1;
        }

        /// <summary>
        /// A newline increments Line and resets Col to 1 for the following character.
        /// </summary>
        public char Next()
        {
            var res = Peek();
            Index++;
            Col++;
            if (res == '\n')
            {
                Line++;
                Col = 1;
            }

            return res;
        }
    }

    internal abstract class IParser<T>
    {
        public abstract T Parse(ParsingState s);

        /// <summary>
        /// Parses from a copy, so the caller's cursor stays where it was.
        /// </summary>
        public T Peek(ParsingState s)
        {
            return Parse(new ParsingState(s));
        }
    }
}
