/*
 * Turns a whole UTF-8 stream into a tree of JsonObject, List<object>, string, bool, null and
 * JsonNumber values by recursive descent over one in-memory string. Parse reads the stream once
 * into text, then ParseValue looks at the next character and hands off to the object, array,
 * string, number or literal parser. Each parser moves the shared position cursor past what it
 * consumed. Failures are FormatExceptions carrying that cursor. JsonObject lets a consumer read
 * properties of the same name one after another.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace GalriVo.Base.RW.Serializers
{
    /// <summary>
    /// Parses the JSON text that <see cref="JsonWriter"/> writes into a tree: objects keep their
    /// properties in order (a name may appear more than once), arrays are lists, numbers keep their
    /// text, strings, booleans and null are plain values.
    /// </summary>
    public sealed class JsonParser
    {
        #region Types

        /// <summary>
        /// A JSON object: its properties in the order they were written.
        /// </summary>
        public sealed class JsonObject
        {
            public readonly List<KeyValuePair<string, object>> Properties = new List<KeyValuePair<string, object>>();

            /// <summary>
            /// Indices into Properties already handed out by TryTake. With two properties named
            /// "x", the first TryTake returns index 0, and the second skips 0 as taken and returns
            /// the next match.
            /// </summary>
            private readonly HashSet<int> taken = new HashSet<int>();

            /// <summary>
            /// Takes the first property of that name not taken yet.
            /// </summary>
            public bool TryTake(string inName, out object outValue)
            {
                if (!TryPeek(inName, out outValue, out int index))
                {
                    return false;
                }
                // The index is marked rather than removed, so Properties keeps its order and
                // TryPeek can still see the entries that are left.
                taken.Add(index);
                return true;
            }

            /// <summary>
            /// Looks at the first property of that name not taken yet, without taking it.
            /// </summary>
            public bool TryPeek(string inName, out object outValue)
            {
                return TryPeek(inName, out outValue, out _);
            }

            private bool TryPeek(string inName, out object outValue, out int outIndex)
            {
                // A linear scan, so each lookup costs time in proportion to the property count;
                // the earliest untaken match wins.
                for (int i = 0; i < Properties.Count; i++)
                {
                    if (!taken.Contains(i) && string.Equals(Properties[i].Key, inName, StringComparison.Ordinal))
                    {
                        outValue = Properties[i].Value;
                        outIndex = i;
                        return true;
                    }
                }
                outValue = null;
                outIndex = -1;
                return false;
            }
        }

        /// <summary>
        /// A JSON number, kept as written.
        /// </summary>
        public sealed class JsonNumber
        {
            /// <summary>
            /// The number is left unconverted so the consumer chooses the numeric type.
            /// </summary>
            public readonly string Text;

            public JsonNumber(string inText)
            {
                Text = inText;
            }

            public override string ToString() => Text;
        }

        #endregion

        private readonly Stream stream;
        private string text;
        /// <summary>
        /// Index of the next unread character in text, shared and advanced by every parsing method.
        /// </summary>
        private int position;

        public JsonParser(Stream inStream)
        {
            stream = inStream;
        }

        /// <summary>
        /// Gets the parsed root value (null before <see cref="Parse"/>).
        /// </summary>
        public object Root { get; private set; }

        /// <summary>
        /// Reads the whole stream and parses it.
        /// </summary>
        /// <exception cref="FormatException">The text is not JSON.</exception>
        public object Parse()
        {
            // Leaving the stream open keeps the caller's stream usable; a byte order mark, if
            // present, overrides the UTF-8 default.
            using (var reader = new StreamReader(stream, Encoding.UTF8, true, 4096, true))
            {
                text = reader.ReadToEnd();
            }
            position = 0;
            SkipWhiteSpace();
            // Empty or whitespace-only input gives a null Root without an error, the same result
            // as a document that is just null.
            Root = position < text.Length ? ParseValue() : null;
            SkipWhiteSpace();
            // Anything after the root value fails, e.g. "{} x" throws at the 'x'.
            if (position < text.Length)
            {
                throw Error("unexpected text after the value");
            }
            return Root;
        }

        #region Parsing

        private object ParseValue()
        {
            SkipWhiteSpace();
            if (position >= text.Length)
            {
                throw Error("unexpected end");
            }
            char c = text[position];
            switch (c)
            {
                case '{':
                    return ParseObject();
                case '[':
                    return ParseArray();
                case '"':
                    return ParseString();
                // Only the first letter picks the literal; Expect checks the rest, so "tru" or
                // "nul" throws.
                case 't':
                    Expect("true");
                    return true;
                case 'f':
                    Expect("false");
                    return false;
                case 'n':
                    Expect("null");
                    return null;
                default:
                    if (c == '-' || (c >= '0' && c <= '9'))
                    {
                        return ParseNumber();
                    }
                    throw Error("unexpected character '" + c + "'");
            }
        }

        private JsonObject ParseObject()
        {
            var result = new JsonObject();
            position++; // {
            SkipWhiteSpace();
            // Peek gives '\0' at the end, so an unterminated "{" enters the loop and fails with
            // "property name expected".
            if (Peek() == '}')
            {
                position++;
                return result;
            }
            while (true)
            {
                SkipWhiteSpace();
                if (Peek() != '"')
                {
                    throw Error("property name expected");
                }
                string name = ParseString();
                SkipWhiteSpace();
                if (Peek() != ':')
                {
                    throw Error("':' expected");
                }
                position++;
                object value = ParseValue();
                // Duplicate names are all kept in order rather than overwritten, which is what
                // TryTake relies on.
                result.Properties.Add(new KeyValuePair<string, object>(name, value));
                SkipWhiteSpace();
                char c = Peek();
                // The delimiter is consumed before it is checked, so the error for a bad one
                // reports the position just after it.
                position++;
                if (c == '}')
                {
                    return result;
                }
                if (c != ',')
                {
                    throw Error("',' or '}' expected");
                }
            }
        }

        private List<object> ParseArray()
        {
            var result = new List<object>();
            position++; // [
            SkipWhiteSpace();
            // As in ParseObject, an input ending right after "[" reaches ParseValue and fails with
            // "unexpected end".
            if (Peek() == ']')
            {
                position++;
                return result;
            }
            while (true)
            {
                result.Add(ParseValue());
                SkipWhiteSpace();
                char c = Peek();
                position++;
                if (c == ']')
                {
                    return result;
                }
                if (c != ',')
                {
                    throw Error("',' or ']' expected");
                }
            }
        }

        private string ParseString()
        {
            var builder = new StringBuilder();
            position++; // "
            while (position < text.Length)
            {
                char c = text[position++];
                if (c == '"')
                {
                    return builder.ToString();
                }
                if (c != '\\')
                {
                    builder.Append(c);
                    continue;
                }
                if (position >= text.Length)
                {
                    // A backslash as the last character leaves the loop and is reported as an
                    // unterminated string.
                    break;
                }
                char e = text[position++];
                switch (e)
                {
                    case '"': builder.Append('"'); break;
                    case '\\': builder.Append('\\'); break;
                    case '/': builder.Append('/'); break;
                    case 'b': builder.Append('\b'); break;
                    case 'f': builder.Append('\f'); break;
                    case 'n': builder.Append('\n'); break;
                    case 'r': builder.Append('\r'); break;
                    case 't': builder.Append('\t'); break;
                    case 'u':
                        // The four hex digits become one UTF-16 code unit, so a character outside
                        // the basic plane arrives as two escapes that combine in the built string.
                        // Non-hex digits make int.Parse throw its own FormatException, which lacks
                        // the position.
                        if (position + 4 > text.Length)
                        {
                            throw Error("bad \\u escape");
                        }
                        builder.Append((char)int.Parse(text.Substring(position, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                        position += 4;
                        break;
                    default:
                        // An escape JSON does not define is kept as written.
                        builder.Append('\\').Append(e);
                        break;
                }
            }
            throw Error("unterminated string");
        }

        private JsonNumber ParseNumber()
        {
            int start = position;
            // Takes the longest run of sign, digit, dot and exponent characters, e.g. "-1.5e3"
            // from "-1.5e3,". The run stops at the comma or closing bracket that follows it.
            while (position < text.Length && "+-0123456789.eE".IndexOf(text[position]) >= 0)
            {
                position++;
            }
            return new JsonNumber(text.Substring(start, position - start));
        }

        private void Expect(string inWord)
        {
            // Near the end of text the comparison covers fewer characters and differs, so a
            // truncated "tr" throws instead of reading past the end.
            if (string.CompareOrdinal(text, position, inWord, 0, inWord.Length) != 0)
            {
                throw Error("'" + inWord + "' expected");
            }
            position += inWord.Length;
        }

        private char Peek()
        {
            return position < text.Length ? text[position] : '\0';
        }

        private void SkipWhiteSpace()
        {
            while (position < text.Length && char.IsWhiteSpace(text[position]))
            {
                position++;
            }
        }

        private FormatException Error(string inMessage)
        {
            // The position counts characters of the decoded text, not bytes of the stream.
            return new FormatException("JSON: " + inMessage + " at " + position);
        }

        #endregion
    }
}
