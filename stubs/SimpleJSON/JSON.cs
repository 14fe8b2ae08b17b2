// Small replacement for the SimpleJSON library: parses JSON text into JSONNode trees.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
    public static class JSON
    {
        /// <summary>
        /// Parses objects, arrays, strings, numbers, true, false and null; null when the text
        /// holds no JSON value.
        /// </summary>
        public static JSONNode Parse(string text)
        {
            int i = 0;
            try
            {
                JSONNode node = Value(text, ref i);
                Space(text, ref i);
                return i == text.Length ? node : null;
            }
            catch (System.Exception)
            {
                // Any malformed text, or text left over after the value, gives null in this stub,
                // while SimpleJSON throws on some malformed text, such as too many closing
                // brackets.
                return null;
            }
        }

        static void Space(string s, ref int i)
        {
            while (i < s.Length && char.IsWhiteSpace(s[i]))
            {
                i++;
            }
        }

        static void Expect(string s, ref int i, char c)
        {
            Space(s, ref i);
            if (s[i++] != c)
            {
                throw new System.FormatException("Expected " + c);
            }
        }

        static JSONNode Value(string s, ref int i)
        {
            Space(s, ref i);
            char c = s[i];
            if (c == '{')
            {
                var members = new Dictionary<string, JSONNode>();
                i++;
                Space(s, ref i);
                if (s[i] == '}')
                {
                    i++;
                    return new JSONNode(members);
                }
                do
                {
                    Space(s, ref i);
                    string key = String(s, ref i);
                    Expect(s, ref i, ':');
                    members[key] = Value(s, ref i);
                    Space(s, ref i);
                } while (s[i++] == ',');
                if (s[i - 1] != '}')
                {
                    throw new System.FormatException("Expected }");
                }
                return new JSONNode(members);
            }
            if (c == '[')
            {
                var items = new List<JSONNode>();
                i++;
                Space(s, ref i);
                if (s[i] == ']')
                {
                    i++;
                    return new JSONNode(items);
                }
                do
                {
                    items.Add(Value(s, ref i));
                    Space(s, ref i);
                } while (s[i++] == ',');
                if (s[i - 1] != ']')
                {
                    throw new System.FormatException("Expected ]");
                }
                return new JSONNode(items);
            }
            if (c == '"')
            {
                return new JSONNode(String(s, ref i));
            }
            int start = i;
            while (i < s.Length && "+-.0123456789eEtruefalsn".IndexOf(s[i]) >= 0)
            {
                i++;
            }
            string word = s.Substring(start, i - start);
            if (word == "true" || word == "false")
            {
                return new JSONNode(word);
            }
            if (word == "null")
            {
                return new JSONNode(string.Empty);
            }
            double.Parse(word, NumberStyles.Float, CultureInfo.InvariantCulture);
            return new JSONNode(word);
        }

        static string String(string s, ref int i)
        {
            Expect(s, ref i, '"');
            var sb = new StringBuilder();
            while (s[i] != '"')
            {
                char c = s[i++];
                if (c == '\\')
                {
                    c = s[i++];
                    if (c == 'u')
                    {
                        c = (char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber);
                        i += 4;
                    }
                    else
                    {
                        int k = "bfnrt".IndexOf(c);
                        c = k >= 0 ? "\b\f\n\r\t"[k] : c;
                    }
                }
                sb.Append(c);
            }
            i++;
            return sb.ToString();
        }
    }
}
