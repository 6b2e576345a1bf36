/*
 * Turns a translation entry into display text. Build fetches the entry by key, or takes the key
 * itself as a template, then splits it into tokens with a small character state machine. It builds
 * each token against the table and the parameters, and passes the joined result through
 * Korean.ReplaceJosa. Plain text, {name} parameters, [name] parameters whose value is itself a
 * key, and '$'-prefixed key references each get their own token class. The last two build nested
 * I18nString instances, so references resolve recursively with the same parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

class Token
{
    protected readonly string data;
    public Token(string data)
    {
        this.data = data;
    }

    public virtual string Build(StringBuilder builder, I18nTable table, Dictionary<string, string> param)
    {
        return this.data;
    }
}

class VarToken : Token
{
    public VarToken(string data) : base(data) { }
    public override string Build(StringBuilder builder, I18nTable table, Dictionary<string, string> param)
    {
        // A missing parameter renders as its own name, so "{n}" with no n prints "n".
        if (param != null && param.ContainsKey(this.data))
        {
            return param[this.data];
        }
        return this.data;
    }
}

class I18nToken : Token
{
    public I18nToken(string data) : base(data) { }
    public override string Build(StringBuilder builder, I18nTable table, Dictionary<string, string> param)
    {
        // The parameter value is used as a table key, not as text; e.g. [item] with item="menu.ok"
        // prints the table entry at menu.ok.
        if (param != null && param.ContainsKey(this.data))
        {
            return new I18nString(param[this.data], table).Build(param);
        }
        return this.data;
    }
}

class KeyToken : Token
{
    public KeyToken(string data) : base(data) { }
    public override string Build(StringBuilder builder, I18nTable table, Dictionary<string, string> param)
    {
        return new I18nString(this.data, table).Build(param);
    }
}

public class I18nString
{
    readonly string key;
    readonly I18nTable table;
    readonly bool isTemplate;

    public I18nString(string key, I18nTable table, bool isTemplate = false)
    {
        this.key = key;
        this.table = table;
        this.isTemplate = isTemplate;
    }

    public string Build()
    {
        return this.Build(new Dictionary<string, string>());
    }

    public string Build(Dictionary<string, string> param)
    {
        // With no table the result is empty, even for templates.
        if (this.table == null) return "";
        var str = this.isTemplate ? this.key : this.table.Get(this.key);

        var sb = new StringBuilder();
        var toks = new List<Token>();
        // 0 is plain text, 1 is inside {}, 2 is inside [], 3 is inside a key reference; adding 10
        // records that a '$' was read, which makes '[' and ']' literal and lets '<' and '>' act as
        // delimiters. The '$' itself is never output.
        var state = 0;
        foreach (var ch in str)
        {
            if (ch == '{')
            {
                toks.Add(this.CreateToken(sb.ToString(), state % 10));
                sb.Clear();
                state = 1;
            }
            else if (ch == '}')
            {
                // Unbalanced delimiters throw; e.g. "a}" reaches this check with state 0.
                if (state != 1) throw new System.InvalidOperationException();
                toks.Add(this.CreateToken(sb.ToString(), state % 10));
                sb.Clear();
                state = 0;
            }
            else if (ch == '[' && state < 10)
            {
                toks.Add(this.CreateToken(sb.ToString(), state % 10));
                sb.Clear();
                state = 2;
            }
            else if (ch == ']' && state < 10)
            {
                if (state != 2) throw new System.InvalidOperationException();
                toks.Add(this.CreateToken(sb.ToString(), state % 10));
                sb.Clear();
                state = 0;
            }
            else if (ch == '<' && state >= 10)
            {
                toks.Add(this.CreateToken(sb.ToString(), state % 10));
                sb.Clear();
                state = 3;
            }
            else if (ch == '>' && state >= 10)
            {
                // '>' closes only after another '$': in "$<menu.title$>", '$' sets 10, '<' sets 3,
                // the second '$' sets 13, and here a KeyToken("menu.title") is emitted.
                toks.Add(this.CreateToken(sb.ToString(), state % 10));
                sb.Clear();
                state = 0;
            }
            else if (state == 4)
            {
                toks.Add(this.CreateToken(new string(ch, 1), state));
                sb.Clear();
                state = 0;
            }
            else if (ch == '$')
            {
                state = state % 10 + 10;
            }
            else
            {
                sb.Append(ch);
            }
        }

        // Text left open at the end keeps the current state, so "Score {n" still yields a
        // parameter token for n.
        if (sb.Length > 0)
        {
            toks.Add(this.CreateToken(sb.ToString(), state % 10));
        }
        sb.Clear();

        foreach (var tok in toks)
        {
            sb.Append(tok.Build(sb, this.table, param));
        }

        return this.Postprocess(sb.ToString());
    }

    Token CreateToken(string str, int state)
    {
        if (state == 0) return new Token(str);
        if (state == 1) return new VarToken(str);
        if (state == 2) return new I18nToken(str);
        if (state == 3) return new KeyToken(str);
        throw new System.InvalidOperationException();
    }

    string Postprocess(string str)
    {
        return Korean.ReplaceJosa(str);
    }
}
