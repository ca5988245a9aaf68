using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using GalriVo.Base.Comparers;
using GalriVo.Core.Types;
using GalriVo.RW.Express.Tokens;

namespace GalriVo.RW.Express;

public class Tokenizer : ITokenizer, IDisposable
{
    /// <summary>
    /// Matched by ParseKeyword to turn the bare word INF into positive infinity instead of a
    /// keyword.
    /// </summary>
    private const string InfKeyword = "INF";

    /// <summary>
    /// Set on each GetTokens call, and only for seekable streams; while it is null, ReadNextLine
    /// reports nothing.
    /// </summary>
    private IProgress<ProgressValue> progress;
    /// <summary>
    /// Last percent reported; a report goes out only when the value rises, so several lines within
    /// one percent send a single report.
    /// </summary>
    private int currentProgress;

    private readonly StreamReader reader;
    private readonly double length;

    /// <summary>
    /// Line being scanned, without its line break; null once the reader has reached the end of the
    /// input, which every peek checks first.
    /// </summary>
    private string currentLine;

    /// <summary>
    /// Index of the next character in currentLine; when it equals the line length the line is used
    /// up, and TryPeekCharacter then loads the next line.
    /// </summary>
    private int offset;

    private int currentLineNumber;
    /// <summary>
    /// 1-based column, reset to 1 for each new line and raised by Advance.
    /// </summary>
    private int currentColumnNumber;

    /// <summary>
    /// Scratch buffer for the TakeWhile helpers, grown to the longest line so far and on demand by
    /// EnsureCapacity.
    /// </summary>
    private char[] lineChars = new char[1000];
    /// <summary>
    /// Scratch buffer for number and string text; its contents are meaningful only up to the index
    /// each parser keeps, since earlier tokens leave old characters behind.
    /// </summary>
    private char[] valueChars = new char[1000];

    /// <summary>
    /// Next dense id to hand out; ids run 0, 1, 2 in order of first appearance of each distinct
    /// reference text, and GetTokens does not reset them.
    /// </summary>
    private int lastDbId = 0;
    /// <summary>
    /// Maps reference digits as written to their dense id, compared ordinally, so #7 and #07 count
    /// as different references.
    /// </summary>
    private readonly Dictionary<string, int> dbIdByExpressId = new(new StringEqualityComparer(StringComparison.Ordinal));

    /// <summary>
    /// n1Token and n2Token trail currentToken by one and two places in the chain, which lets
    /// ParseNumber cut the chain back by two tokens.
    /// </summary>
    private Token n1Token = null;
    private Token n2Token = null;
    private Token currentToken;
    /// <summary>
    /// True after '(' or ',' when a space and then a digit or sign follow; lets ParseNumber read
    /// one comma inside the number as a decimal point.
    /// </summary>
    private bool canConsiderCommaAsDotForNumbers;
    
    public Tokenizer(Stream inStream)
    {
        this.reader = new(inStream);
        // Progress is reported in whole percent, and tokenizing covers 0 to 30 of it, so the
        // divisor is one thirtieth of the stream length; a 3000 byte stream gives 100, and
        // position 1500 reports 15. Non-seekable streams get 0 and never report.
        this.length = this.reader.BaseStream.CanSeek ? this.reader.BaseStream.Length / 30D : 0D;
        // Loads the first line so currentLine is set before the first peek; progress is still null
        // here, so nothing is reported.
        this.ReadNextLine();
    }

    /// <summary>
    /// Reports progress from the underlying stream position before reading. StreamReader buffers
    /// ahead, so the position can run ahead of the parse within a buffer.
    /// </summary>
    private void ReadNextLine()
    {
        if (this.progress != null)
        {
            int value = (int)(this.reader.BaseStream.Position / this.length);
            if (this.currentProgress < value)
            {
                this.currentProgress = value;
                this.progress.Report(new ProgressValue(this.currentProgress));
            }
        }

        this.currentLine = this.reader.ReadLine();
        // Growing both buffers to the line length means a token on one line rarely needs
        // EnsureCapacity; strings and comments spanning lines still can.
        if (this.currentLine != null && this.currentLine.Length > this.lineChars.Length)
        {
            Array.Resize(ref this.lineChars, this.currentLine.Length);
            Array.Resize(ref this.valueChars, this.currentLine.Length);
        }

        this.offset = 0;
        // The count also rises on the final read that returns null.
        this.currentLineNumber++;
        this.currentColumnNumber = 1;
    }

    /// <summary>
    /// Makes index writable, doubling the buffer or growing it to index + 1 if that is larger; e.g.
    /// 1000 chars and index 1000 give 2000.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static void EnsureCapacity(ref char[] buffer, int index)
    {
        if (index >= buffer.Length)
        {
            Array.Resize(ref buffer, Math.Max(buffer.Length * 2, index + 1));
        }
    }

    private bool TryPeekCharacter(bool inParseString, out char outCharacter)
    {
        while (true)
        {
            if (this.currentLine == null)
            {
                outCharacter = ' ';
                return false;
            }
            while (this.offset >= this.currentLine.Length)
            {
                //Current line is read, next line
                this.ReadNextLine();
                //If there are no more lines return
                if (this.currentLine == null)
                {
                    outCharacter = ' ';

                    return false;
                }
            }
            char c = this.currentLine[this.offset];
            if (!inParseString && c == '/')
            {
                // An opener counts only with both characters on one line; a slash at the end of a
                // line is returned as it is.
                if (this.offset < this.currentLine.Length - 1 && this.currentLine[this.offset + 1] == '*')
                {
                    this.Advance(); //Advance past '/'
                    this.Advance(); //Advance past '*'
                    var nextIndex = this.currentLine.IndexOf("*/", this.offset, StringComparison.Ordinal);
                    while (nextIndex < 0)
                    {
                        this.ReadNextLine();
                        if (this.currentLine == null)
                        {
                            break;
                        }

                        nextIndex = this.currentLine.IndexOf("*/", this.offset, StringComparison.Ordinal);
                    }

                    if (this.currentLine == null)
                    {
                        outCharacter = ' ';
                        return false;
                    }

                    this.offset = nextIndex + 2;
                }
                else
                {
                    outCharacter = c; //Return the '/' since it is not a comment
                    return true;
                }
            }
            else
            {
                outCharacter = c;
                return true;
            }
        }
    }

    /// <summary>
    /// Consumes one character. Reaching exactly the line end leaves offset equal to the length, and
    /// TryPeekCharacter handles that; only going beyond it reads a new line here.
    /// </summary>
    private void Advance()
    {
        this.offset++;
        this.currentColumnNumber++;

        if (this.offset > this.currentLine.Length)
        {
            //End of line, next line
            this.ReadNextLine();
        }
    }

    /// <summary>
    /// Builds the chain from the current position. Each pass peeks one character, and a branch
    /// appends a token after currentToken and shifts the n1/n2 window; whitespace is then skipped.
    /// With inOnlyHeader true, reading stops right after the keyword whose id equals
    /// ItemMapperStore.Current.DataKeywordId.
    /// </summary>
    public RootToken GetTokens(CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress, bool inOnlyHeader, out bool outIsCorrupt)
    {
        outIsCorrupt = false;
        this.currentProgress = 0;
        // Only seekable streams report, because ReadNextLine divides by length, which is 0 for the
        // others.
        this.progress = this.reader.BaseStream.CanSeek
            ? inProgress
            : null;

        this.SwallowWhitespace();

        RootToken rootToken = new RootToken();
        this.n1Token = null;
        this.n2Token = null;
        this.currentToken = rootToken;
        // Latest semicolon token: the point the chain is cut back to if a character no branch
        // accepts turns up.
        Token dataToken = null;

        this.canConsiderCommaAsDotForNumbers = false;

        while (this.TryPeekCharacter(false, out char c))
        {
            // Cancellation is checked once per token, not per character.
            inCancellationToken.ThrowIfCancellationRequested();
            if (c == '#')
            {
                this.currentToken.NextToken = this.ParseHashValue();
                this.n2Token = this.n1Token;
                this.n1Token = this.currentToken;
                this.currentToken = this.currentToken.NextToken;
            }
            else if (c == '=')
            {
                this.Advance();

                this.currentToken.NextToken = new EqualsToken();
                this.n2Token = this.n1Token;
                this.n1Token = this.currentToken;
                this.currentToken = this.currentToken.NextToken;
            }
            else if (c == ';')
            {
                this.Advance();

                this.currentToken.NextToken = new StepSemicolonToken();
                this.n2Token = this.n1Token;
                this.n1Token = this.currentToken;
                this.currentToken = this.currentToken.NextToken;
                dataToken = this.currentToken;
            }
            else if (c == '$')
            {
                this.Advance();

                this.currentToken.NextToken = new OmittedToken();
                this.n2Token = this.n1Token;
                this.n1Token = this.currentToken;
                this.currentToken = this.currentToken.NextToken;
            }
            else if (c == '*')
            {
                this.Advance();

                this.currentToken.NextToken = new AsteriskToken();
                this.n2Token = this.n1Token;
                this.n1Token = this.currentToken;
                this.currentToken = this.currentToken.NextToken;
            }
            else if (c == '(')
            {
                this.Advance();
                // Evaluated after the parenthesis is consumed, so it looks at what follows it: '(
                // 1,5' enables the decimal comma, '(1,5' does not.
                this.canConsiderCommaAsDotForNumbers = EvaluateCanConsiderCommaAsDotForNumbers();

                this.currentToken.NextToken = new LeftParenToken();
                this.n2Token = this.n1Token;
                this.n1Token = this.currentToken;
                this.currentToken = this.currentToken.NextToken;
            }
            else if (c == ')')
            {
                this.Advance();

                this.currentToken.NextToken = new RightParenToken();
                this.n2Token = this.n1Token;
                this.n1Token = this.currentToken;
                this.currentToken = this.currentToken.NextToken;
            }
            else if (IsNumberStart(c))
            {
                var token = this.ParseNumber();
                this.currentToken.NextToken = token;
                this.n2Token = this.n1Token;
                this.n1Token = this.currentToken;
                this.currentToken = this.currentToken.NextToken;
            }
            else if (IsApostrophe(c))
            {
                this.currentToken.NextToken = this.ParseString();
                this.n2Token = this.n1Token;
                this.n1Token = this.currentToken;
                this.currentToken = this.currentToken.NextToken;
            }
            else if (IsDot(c))
            {
                this.currentToken.NextToken = this.ParseEnumeration();
                this.n2Token = this.n1Token;
                this.n1Token = this.currentToken;
                this.currentToken = this.currentToken.NextToken;
            }
            else if (IsComma(c))
            {
                this.Advance();
                // Evaluated again at every comma, so each list item is judged alone: ', 2,5'
                // allows it, ',2,5' does not.
                this.canConsiderCommaAsDotForNumbers = EvaluateCanConsiderCommaAsDotForNumbers();

                this.currentToken.NextToken = new CommaToken();
                this.n2Token = this.n1Token;
                this.n1Token = this.currentToken;
                this.currentToken = this.currentToken.NextToken;
            }
            else if (IsUpper(c))
            {
                this.currentToken.NextToken = this.ParseKeyword();
                this.n2Token = this.n1Token;
                this.n1Token = this.currentToken;
                this.currentToken = this.currentToken.NextToken;

                // Header-only mode ends here, leaving everything after this keyword unread.
                if (inOnlyHeader && this.currentToken is KeywordToken keywordToken &&
                    keywordToken.KeywordId == ItemMapperStore.Current.DataKeywordId)
                {
                    break;
                }
            }
            else if (c == '@')
            {
                this.currentToken.NextToken = this.ParseAtValue();
                this.n2Token = this.n1Token;
                this.n1Token = this.currentToken;
                this.currentToken = this.currentToken.NextToken;
            }
            else
            {
                // A character no branch accepts ends the read. The chain is cut back to the last
                // semicolon, which drops the partly read entry, and closed with ENDSEC;
                // END-ISO-10303-21; so later stages still find the closing keywords.
                outIsCorrupt = true;

                this.currentToken = dataToken;
                this.currentToken.NextToken = new KeywordToken("ENDSEC");
                this.n2Token = this.n1Token;
                this.n1Token = this.currentToken;
                this.currentToken = this.currentToken.NextToken;

                this.currentToken.NextToken = new StepSemicolonToken();
                this.n2Token = this.n1Token;
                this.n1Token = this.currentToken;
                this.currentToken = this.currentToken.NextToken;

                this.currentToken.NextToken = new KeywordToken("END-ISO-10303-21");
                this.n2Token = this.n1Token;
                this.n1Token = this.currentToken;
                this.currentToken = this.currentToken.NextToken;

                // The final semicolon is linked but not made current, since the loop ends here.
                this.currentToken.NextToken = new StepSemicolonToken();

                break;
            }

            this.SwallowWhitespace();
        }

        return rootToken;
    }

    /// <summary>
    /// True only when the character at offset is a space and the next character on the same line is
    /// a digit, '-' or '+'; a line end before either gives false.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private bool EvaluateCanConsiderCommaAsDotForNumbers()
    {
        if (this.offset >= currentLine.Length)
        {
            return false;
        }

        if (this.currentLine[this.offset] != ' ')
        {
            return false;
        }

        if (this.offset + 1 >= currentLine.Length)
        {
            return false;
        }

        char nextCharacter = this.currentLine[this.offset + 1];

        return IsDigit(nextCharacter) || IsMinus(nextCharacter) || IsPlus(nextCharacter);
    }

    /// <summary>
    /// Consumes spaces and control whitespace, and comments as well, since TryPeekCharacter never
    /// returns them; stops at any other character or at the end of input.
    /// </summary>
    private void SwallowWhitespace()
    {
        while (this.TryPeekCharacter(false, out char c))
        {
            switch (c)
            {
                case '\t':
                case '\n':
                case '\v':
                case '\f':
                case '\r':
                case ' ':
                    this.Advance();
                    break;
                default:
                    return;
            }
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static bool IsDigit(char c)
    {
        return c is >= '0' and <= '9';
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static bool IsDot(char c)
    {
        return c == '.';
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static bool IsComma(char c)
    {
        return c == ',';
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static bool IsE(char c)
    {
        return c is 'e' or 'E';
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static bool IsPlus(char c)
    {
        return c == '+';
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static bool IsMinus(char c)
    {
        return c == '-';
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static bool IsUnderscore(char c)
    {
        return c == '_';
    }

    /// <summary>
    /// A sign counts as a number start, while a leading '.' goes to the enumeration branch.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static bool IsNumberStart(char c)
    {
        return IsDigit(c) || c == '-' || c == '+';
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static bool IsApostrophe(char c)
    {
        return c == '\'';
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static bool IsBackslash(char c)
    {
        return c == '\\';
    }

    /// <summary>
    /// Only ASCII A to Z start a keyword; a lowercase letter reaches the branch that ends the read
    /// as corrupt.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static bool IsUpper(char c)
    {
        return c is >= 'A' and <= 'Z';
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static bool IsUpperOrDigit(char c)
    {
        return IsUpper(c) || IsDigit(c);
    }

    /// <summary>
    /// '_' and '-' are accepted after the first letter, so END-ISO-10303-21 is read as one keyword.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static bool IsKeywordCharacter(char c)
    {
        return IsUpperOrDigit(c) || IsUnderscore(c) || IsMinus(c);
    }

    /// <summary>
    /// Reads a number starting with a digit or sign into valueChars and picks its type. A NAN(IND)
    /// sequence gives NaN, a dot or exponent gives a real parsed by FastDoubleParser, and anything
    /// else an int. A dot is taken once and only before the exponent letter, which is taken once,
    /// so 1.5E-3 reads whole while 1.5.2 stops before the second dot.
    /// </summary>
    private unsafe Token ParseNumber()
    {
        int index = 0;

        // The first character is stored without checks because GetTokens has already matched it
        // with IsNumberStart.
        if (this.TryPeekCharacter(false, out char character))
        {
            EnsureCapacity(ref this.valueChars, index);
            this.valueChars[index] = character;
            index++;
        }

        this.Advance();
        bool hasDecimal = false;
        bool hasExponent = false;
        // How many characters of NAN(IND) have matched so far; 8 means the whole sequence.
        int nanProgress = 0;

        while (this.TryPeekCharacter(false, out char c))
        {
            if (IsDigit(c))
            {
                EnsureCapacity(ref this.valueChars, index);
                this.valueChars[index] = c;
                index++;
                this.Advance();
            }
            else if (IsDot(c) && !hasDecimal && !hasExponent)
            {
                EnsureCapacity(ref this.valueChars, index);
                this.valueChars[index] = c;
                index++;
                hasDecimal = true;
                this.Advance();
            }
            else if (IsE(c) && !hasExponent)
            {
                EnsureCapacity(ref this.valueChars, index);
                this.valueChars[index] = c;
                index++;
                hasExponent = true;
                this.Advance();
            }
            else if ((IsMinus(c) || IsPlus(c)) && hasExponent)
            {
                EnsureCapacity(ref this.valueChars, index);
                this.valueChars[index] = c;
                index++;
                this.Advance();
            }
            else if (this.canConsiderCommaAsDotForNumbers && IsComma(c) && !hasDecimal && !hasExponent)
            {
                // Used at most once per number: the flag is cleared whether or not the comma is
                // taken.
                this.canConsiderCommaAsDotForNumbers = false;
                if (this.currentLine == null || this.offset + 1 >= this.currentLine.Length)
                {
                    break;
                }

                char nextChar = this.currentLine[this.offset + 1];
                // Only a digit right after the comma makes it a decimal point; otherwise the comma
                // stays unread and the next pass stops at it.
                if (IsDigit(nextChar))
                {
                    EnsureCapacity(ref this.valueChars, index);
                    this.valueChars[index] = '.';
                    index++;
                    hasDecimal = true;
                    this.Advance();
                }
            }
            else if (nanProgress == 0 && c == 'N')
            {
                // NaN characters move the count and index but are not written, since the result is
                // a fixed NaN.
                nanProgress++;
                EnsureCapacity(ref this.valueChars, index);
                index++;
                this.Advance();
            }
            else if (nanProgress > 0)
            {
                bool isValidNaNCharacter = false;
                if (nanProgress == 1 && c == 'A')
                {
                    isValidNaNCharacter = true;
                }
                else if (nanProgress == 2 && c == 'N')
                {
                    isValidNaNCharacter = true;
                }
                else if (nanProgress == 3 && c == '(')
                {
                    isValidNaNCharacter = true;
                }
                else if (nanProgress == 4 && c == 'I')
                {
                    isValidNaNCharacter = true;
                }
                else if (nanProgress == 5 && c == 'N')
                {
                    isValidNaNCharacter = true;
                }
                else if (nanProgress == 6 && c == 'D')
                {
                    isValidNaNCharacter = true;
                }
                else if (nanProgress == 7 && c == ')')
                {
                    isValidNaNCharacter = true;
                }

                // A character that does not continue the sequence ends the number where it stands.
                if (!isValidNaNCharacter)
                {
                    break;
                }

                nanProgress++;
                EnsureCapacity(ref this.valueChars, index);
                index++;
                this.Advance();

                if (nanProgress == 8)
                {
                    //Whole NAN is read
                    break;
                }
            }
            else
            {
                break;
            }
        }

        if (nanProgress == 8)
        {
            return new RealToken(double.NaN);
        }

        if (hasDecimal || hasExponent)
        {
            // Pins valueChars so the parser reads the collected characters in place, without
            // building a string.
            fixed (char* buffer = &this.valueChars[0])
            {
                // The style also allows thousands separators; '.' is the decimal separator
                // whatever the culture.
                return new RealToken(csFastFloat.FastDoubleParser.ParseDouble(buffer, buffer + index,
                    NumberStyles.Float | NumberStyles.AllowThousands, '.'));
            }
        }

        if (Parse.TryParseInt(this.valueChars, 0, index, out int integerValue))
        {
            return new IntegerToken(integerValue);
        }

        // Fallback when the digits are not accepted as an int and the chain ends in an integer
        // followed by a comma: the parts are joined as integer.digits. E.g. tokens 7 and ',' with
        // digits 12345678901 that TryParseInt rejects give the text 7.12345678901.
        if (this.currentToken != null && this.currentToken.Kind == TokenKind.Comma && this.n1Token != null && this.n1Token.Kind == TokenKind.Integer)
        {
            string realString = this.n1Token + "." + new string(this.valueChars, 0, index);
            if(double.TryParse(realString, NumberStyles.Number, CultureInfo.InvariantCulture, out double realValue))
            {
                // Cuts the integer and comma off the chain by making the token before them
                // current; GetTokens then links the real in their place.
                this.currentToken = this.n2Token;
                this.n1Token = null;
                this.n2Token = null;
                this.currentToken.NextToken = null;

                return new RealToken(realValue);
            }
        }

        // Any other rejected digits raise a plain Exception, which ends GetTokens.
        throw new Exception("Can not parse number");
    }

    /// <summary>
    /// Reads an apostrophe-quoted string into valueChars. inside turns true at an apostrophe that
    /// may close the string; an apostrophe right after it is kept as one apostrophe and turns
    /// inside back off. Any other character then ends the string, so 'a''b' yields a'b and ''
    /// yields an empty string.
    /// </summary>
    private StringToken ParseString()
    {
        //Skip start apostrophe
        this.Advance();

        bool inside = false;
        bool escaped = false;
        bool lastCharWasApostrophe = false;

        int index = 0;
        while (this.TryPeekCharacter(true, out char c))
        {
            bool isApostrophe = IsApostrophe(c);

            if (isApostrophe && lastCharWasApostrophe)
            {
                inside = !inside;
                lastCharWasApostrophe = false;
                EnsureCapacity(ref this.valueChars, index);
                this.valueChars[index] = c;
                index++;
                this.Advance();
                continue;
            }

            lastCharWasApostrophe = isApostrophe;

            if (isApostrophe && inside)
            {
                EnsureCapacity(ref this.valueChars, index);
                this.valueChars[index] = c;
                index++;
                this.Advance();
            }
            else if (isApostrophe && !inside)
            {
                inside = !inside;
                this.Advance();
            }
            else
            {
                if (!isApostrophe && inside)
                {
                    break;
                }

                // A backslash is dropped and the next non-apostrophe character is kept unchanged,
                // so a doubled backslash yields one backslash.
                if (IsBackslash(c) && !escaped)
                {
                    escaped = true;
                    this.Advance();
                }
                else if (escaped)
                {
                    escaped = false;
                    EnsureCapacity(ref this.valueChars, index);
                    this.valueChars[index] = c;
                    index++;
                    this.Advance();
                }
                else
                {
                    EnsureCapacity(ref this.valueChars, index);
                    this.valueChars[index] = c;
                    index++;
                    this.Advance();
                }
            }
        }

        return new(new string(valueChars, 0, index));
    }

    /// <summary>
    /// After '#', digits give an entity reference, and an uppercase letter gives a constant name
    /// made of letters and digits. Anything else, or end of input, throws ExpressReadException.
    /// </summary>
    private Token ParseHashValue()
    {
        //Skip '#'
        this.Advance();

        if (!this.TryPeekCharacter(false, out char c))
        {
            throw new ExpressReadException("Expected constant instance or entity instance");
        }

        if (IsDigit(c))
        {
            string stringExpressId = this.TakeWhileIsDigit();

            // Each distinct digit text gets the next dense id once: with #12, #5, #12 the ids are
            // 0, 1, 0.
            if (!this.dbIdByExpressId.TryGetValue(stringExpressId, out int id))
            {
                id = this.lastDbId++;
                this.dbIdByExpressId.Add(stringExpressId, id);
            }

            // When the digits do not fit an int, the raw text is kept in a
            // StringEntityInstanceToken instead.
            if (int.TryParse(stringExpressId, out int expressId))
            {
                return new IntEntityInstanceToken(id, expressId);
            }

            return new StringEntityInstanceToken(id, stringExpressId);
        }
        else if (IsUpper(c))
        {
            string name = this.TakeWhileIsUpperOrDigit();

            return new ConstantInstanceToken(name);
        }

        throw new ExpressReadException("Expected constant instance or entity instance");
    }

    /// <summary>
    /// Same shape as ParseHashValue for '@': digits become an InstanceValueToken through int.Parse,
    /// which throws if they exceed int, and a letter starts a ConstantValueToken.
    /// </summary>
    private Token ParseAtValue()
    {
        //Skip '@'
        this.Advance();

        if (!this.TryPeekCharacter(false, out char c))
        {
            throw new ExpressReadException("Expected constant value or instance value");
        }

        if (IsDigit(c))
        {
            return new InstanceValueToken(int.Parse(TakeWhileIsDigit()));
        }
        else if (IsUpper(c))
        {
            return new ConstantValueToken(TakeWhileIsUpperOrDigit());
        }

        throw new ExpressReadException("Expected constant value or instance value");
    }

    /// <summary>
    /// Reads every character up to the next dot, of any kind and across lines, as the value; an
    /// empty value ('..') or input ending before the closing dot throws.
    /// </summary>
    private EnumerationToken ParseEnumeration()
    {
        //Skip '.'
        this.Advance();

        string enumerationValue = this.TakeWhileIsNotDot();

        if (string.IsNullOrEmpty(enumerationValue))
        {
            throw new ExpressReadException("Expected enumeration value");
        }

        if (this.TryPeekCharacter(false, out char c) && IsDot(c))
        {
            this.Advance();

            return new EnumerationToken(enumerationValue);
        }

        throw new ExpressReadException("Expected enumeration ending dot");
    }

    private Token ParseKeyword()
    {
        string keyword = this.TakeWhileIsKeywordCharacter();

        // "INF" is a special keyword because it can also be used to express a real number
        // So we need to handle it differently otherwise it will be considered a keyword
        if (InfKeyword.Equals(keyword, StringComparison.Ordinal))
        {
            return new RealToken(double.PositiveInfinity);
        }

        return new KeywordToken(keyword);
    }

    /// <summary>
    /// The TakeWhile helpers share lineChars as scratch and return a new string, so the buffer is
    /// free for the next call; each stops, without consuming, at the first non-matching character
    /// or at end of input.
    /// </summary>
    private string TakeWhileIsDigit()
    {
        char c;
        int index = 0;
        while (this.TryPeekCharacter(false, out c) && IsDigit(c))
        {
            EnsureCapacity(ref this.lineChars, index);
            this.lineChars[index] = c;
            index++;
            this.Advance();
        }

        return new(this.lineChars, 0, index);
    }

    private string TakeWhileIsKeywordCharacter()
    {
        char c;
        int index = 0;
        while (this.TryPeekCharacter(false, out c) && IsKeywordCharacter(c))
        {
            EnsureCapacity(ref this.lineChars, index);
            this.lineChars[index] = c;
            index++;
            this.Advance();
        }

        return new(this.lineChars, 0, index);
    }

    private string TakeWhileIsNotDot()
    {
        char c;
        int index = 0;
        while (this.TryPeekCharacter(false, out c) && !IsDot(c))
        {
            EnsureCapacity(ref this.lineChars, index);
            this.lineChars[index] = c;
            index++;
            this.Advance();
        }

        return new(this.lineChars, 0, index);
    }

    private string TakeWhileIsUpperOrDigit()
    {
        char c;
        int index = 0;
        while (this.TryPeekCharacter(false, out c) && IsUpperOrDigit(c))
        {
            EnsureCapacity(ref this.lineChars, index);
            this.lineChars[index] = c;
            index++;
            this.Advance();
        }

        return new(this.lineChars, 0, index);
    }
    
    public void Close()
    {
        ((IDisposable)this).Dispose();
    }

    /// <summary>
    /// Disposing the reader also disposes the stream given to the constructor.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        this.reader?.Dispose();
    }

    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }
}
