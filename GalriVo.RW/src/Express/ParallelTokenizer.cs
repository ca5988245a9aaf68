/*
 * Turns an ISO 10303-21 text stream into one linked list of tokens. GetTokens drives the work: on
 * the calling thread it builds Chunk objects, each taking its lines from the shared StreamReader,
 * and it starts pool tasks that each dequeue one chunk and lex it. Each successful chunk stores
 * its first and last token under its start line. Entity names such as #12 are mapped to dense ids
 * through a dictionary shared by all chunks under a lock. When the stream is read and no task is
 * running, the per-chunk lists are joined in start-line order.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using csFastFloat;
using GalriVo.Core.Types;
using GalriVo.RW.Express.Tokens;

namespace GalriVo.RW.Express
{
    /// <summary>
    /// Splits the input into chunks of up to Chunk.Size lines, or more while a comment or a string
    /// is still open, read sequentially on one thread, tokenizes the chunks in parallel, then links
    /// each chunk's token list to the next in line order.
    /// </summary>
    public class ParallelTokenizer : ITokenizer, IDisposable
    {
        /// <summary>
        /// Owns a block of lines copied from the tokenizer at construction and lexes them later, on
        /// any thread, with its own cursor and buffers; only dbIdByExpressId and lastDbId are
        /// shared with other chunks.
        /// </summary>
        public class Chunk
        {
            public const int Size = 1000;
            private readonly ParallelTokenizer parallelTokenizer;
            private string currentLine;
            private int offset;
            /// <summary>
            /// Cursor inside this chunk: currentLineNumber counts the entries of Lines already
            /// taken, so token Line values are 1-based within the chunk, not within the file.
            /// </summary>
            private int currentLineNumber;
            private int currentColumnNumber;
            /// <summary>
            /// Scratch buffers: lineChars collects names, keywords and enumeration text, valueChars
            /// collects numbers and string contents; ReadNextLine grows both to the current line's
            /// length.
            /// </summary>
            private char[] lineChars;
            private char[] valueChars;
            /// <summary>
            /// Count of file lines read before this chunk; chunks are built one after another and
            /// each reads at least one line, so these values are distinct and rise in file order,
            /// which GetTokens relies on when sorting.
            /// </summary>
            public readonly int StartLine;
            public string[] Lines;
            public int LinesNumber;
            public RootToken RootToken;
            public Token LastToken;

            public Chunk(ParallelTokenizer inParallelTokenizer)
            {
                parallelTokenizer = inParallelTokenizer;
                lineChars = new char[Size];
                valueChars = new char[Size];
                StartLine = inParallelTokenizer.currentLineNumber;
                Lines = new string[Size];
                LinesNumber = 0;
                // A chunk that would end inside a comment or a string takes further lines until it
                // is closed, so that the next chunk starts outside them.
                var inComment = false;
                var inString = false;
                for (var i = 0; i < Lines.Length || inComment || inString; i++)
                {
                    if (i == Lines.Length)
                        Array.Resize(ref Lines, Lines.Length + Size);
                    if (!inParallelTokenizer.TryReadNextLine(out Lines[i]))
                        break;
                    LinesNumber++;
                    // As TryPeekCharacter does, a comment opens even inside a string.
                    var line = Lines[i];
                    for (var c = 0; c < line.Length; c++)
                    {
                        if (c + 1 < line.Length && line[c] == (inComment ? '*' : '/') && line[c + 1] == (inComment ? '/' : '*'))
                        {
                            inComment = !inComment;
                            c++;
                        }
                        else if (!inComment && line[c] == '\'')
                            inString = !inString;
                    }
                }

                RootToken = null;
                LastToken = null;

                // Loads the first line so the cursor is ready; currentLineNumber becomes 1.
                ReadNextLine();
            }

            public void Release()
            {
                // Frees the line strings once tokens are built; after this the chunk cannot be
                // lexed again.
                for (var i = 0; i < Lines.Length; i++)
                    Lines[i] = null;
                Lines = null;
            }

            private void ReadNextLine()
            {
                // Past the last stored line currentLine becomes null, which TryPeekCharacter
                // treats as the end of the chunk.
                if (currentLineNumber >= LinesNumber)
                    currentLine = null;
                else
                    currentLine = Lines[currentLineNumber++];
                // Growing to the line length lets a token taken from a single line fit in the
                // buffers; the initial 1000 covers shorter lines.
                if (currentLine?.Length > lineChars.Length)
                {
                    lineChars = new char[currentLine.Length];
                    valueChars = new char[currentLine.Length];
                }
                offset = 0;
                currentColumnNumber = 1;
            }

            private bool TryPeekCharacter(out char outCharacter)
            {
                while (true)
                {
                    while (currentLine == null || offset >= currentLine.Length)
                    {
                        ReadNextLine();
                        if (currentLine == null)
                        {
                            outCharacter = ' ';
                            return false;
                        }
                    }

                    var character = currentLine[offset];
                    if (character != '/' || currentLine.Length <= offset + 1 ||
                        currentLine[offset + 1] != '*')
                    {
                        outCharacter = character;
                        return true;
                    }

                    Advance();
                    Advance();
                    var index = currentLine.IndexOf("*/", offset, StringComparison.Ordinal);
                    while (index < 0)
                    {
                        ReadNextLine();
                        if (currentLine == null)
                            break;
                        index = currentLine.IndexOf("*/", offset, StringComparison.Ordinal);
                    }

                    if (currentLine == null)
                    {
                        outCharacter = ' ';
                        return false;
                    }

                    offset = index + 2;
                }
            }

            /// <summary>
            /// Offset may equal the line length without loading a new line, since TryPeekCharacter
            /// handles that case; only a step past the end loads the next line here.
            /// </summary>
            private void Advance()
            {
                offset++;
                currentColumnNumber++;
                if (offset > currentLine.Length)
                    ReadNextLine();
            }

            /// <summary>
            /// Builds the chunk's token list behind a RootToken head: each pass peeks one
            /// character, picks the token kind from it, appends the new token, then skips
            /// whitespace. Any exception, including cancellation and parse failures in int.Parse,
            /// makes it return false and leaves RootToken and LastToken null.
            /// </summary>
            public bool GetTokens(CancellationToken inCancellationToken)
            {
                try
                {
                    SwallowWhitespace();

                    var rootToken = new RootToken();
                    Token token = rootToken;
                    while (TryPeekCharacter(out char character))
                    {
                        inCancellationToken.ThrowIfCancellationRequested();
                        var line = currentLineNumber;
                        var column = currentColumnNumber;

                        //
                        // #
                        if (character == '#')
                        {
                            token.NextToken = ParseHashValue();
                            token = token.NextToken;
                        }
                        //
                        // =
                        else if (character == '=')
                        {
                            Advance();
                            token.NextToken = new EqualsToken();
                            token = token.NextToken;
                        }
                        //
                        // ;
                        else if (character == ';')
                        {
                            Advance();
                            token.NextToken = new StepSemicolonToken();
                            token = token.NextToken;
                        }
                        //
                        // $
                        else if (character == '$')
                        {
                            Advance();
                            token.NextToken = new OmittedToken();
                            token = token.NextToken;
                        }
                        //
                        // *
                        else if (character == '*')
                        {
                            Advance();
                            token.NextToken = new AsteriskToken();
                            token = token.NextToken;
                        }
                        //
                        // (
                        else if (character == '(')
                        {
                            Advance();
                            token.NextToken = new LeftParenToken();
                            token = token.NextToken;
                        }
                        //
                        // )
                        else if (character == ')')
                        {
                            Advance();
                            token.NextToken = new RightParenToken();
                            token = token.NextToken;
                        }

                        //
                        // -, +, 0-9
                        else if (IsNumberStart(character))
                        {
                            token.NextToken = ParseNumber();
                            token = token.NextToken;
                        }
                        //
                        // '
                        else if (IsApostrophe(character))
                        {
                            token.NextToken = ParseString();
                            token = token.NextToken;
                        }
                        //
                        // .
                        else if (IsDot(character))
                        {
                            token.NextToken = ParseEnumeration();
                            token = token.NextToken;
                        }
                        //
                        // ,
                        else if (character == ',')
                        {
                            Advance();
                            token.NextToken = new CommaToken();
                            token = token.NextToken;
                        }
                        //
                        // A-Z
                        else if (IsUpper(character))
                        {
                            token.NextToken = ParseKeyword();
                            token = token.NextToken;
                        }
                        //
                        // @
                        else if (character == '@')
                        {
                            token.NextToken = ParseAtValue();
                            token = token.NextToken;
                        }
                        else
                        {
                            throw new ExpressReadException($"Unexpected character '{character}'");
                        }

                        SwallowWhitespace();
                    }

                    // LastToken is kept so GetTokens can attach the next chunk's first token after
                    // it.
                    RootToken = rootToken;
                    LastToken = token;
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            private void SwallowWhitespace()
            {
                var done = false;
                // Stops at the first non-whitespace character or at the chunk end; comments are
                // already skipped inside TryPeekCharacter.
                while (!done && TryPeekCharacter(out char ch))
                    switch (ch)
                    {
                        case '\t':
                        case '\n':
                        case '\v':
                        case '\f':
                        case '\r':
                        case ' ':
                            Advance();
                            break;
                        default:
                            done = true;
                            break;
                    }
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            private static bool IsDigit(char c)
            {
                return c >= '0' && c <= '9';
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            private static bool IsDot(char c)
            {
                return c == '.';
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            private static bool IsE(char c)
            {
                return c == 'e' || c == 'E';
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

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            private static bool IsNumberStart(char c)
            {
                // A leading sign always starts a number, so '-' or '+' never begins a keyword or
                // other token.
                return IsDigit(c) || IsMinus(c) || IsPlus(c);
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

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            private static bool IsUpper(char c)
            {
                return c >= 'A' && c <= 'Z';
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            private static bool IsUpperOrDigit(char c)
            {
                return IsUpper(c) || IsDigit(c);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            private static bool IsKeywordCharacter(char c)
            {
                // Allowing the minus keeps a keyword such as END-ISO-10303-21 as one token.
                return IsUpperOrDigit(c) || IsUnderscore(c) || IsMinus(c);
            }

            /// <summary>
            /// Takes the sign or first digit, then digits, at most one dot before any exponent, one
            /// E, and signs only after the E. Example: "-1.5E-3" takes every character and yields a
            /// RealToken, while "42" has no dot or E and yields an IntegerToken. A lone '-' makes
            /// int.Parse throw, which fails the chunk.
            /// </summary>
            [SuppressMessage("ReSharper", "InconsistentNaming")]
            private Token ParseNumber()
            {
                var line = currentLineNumber;
                var column = currentColumnNumber;
                //
                // ( -, +) (0-9) (. or e) (0-9)
                // NOTE We allow numbers that have a minus, but no leading digit
                var index = 0;
                if (TryPeekCharacter(out char character))
                {
                    valueChars[index] = character;
                    index++;
                }

                Advance();

                var foundDecimal = false;
                var foundE = false;

                while (TryPeekCharacter(out character))
                {
                    if (IsDigit(character))
                    {
                        valueChars[index] = character;
                        index++;
                        Advance();
                    }
                    else if (IsDot(character) && !foundDecimal && !foundE)
                    {
                        valueChars[index] = character;
                        index++;
                        foundDecimal = true;
                        Advance();
                    }
                    else if (IsE(character) && !foundE)
                    {
                        valueChars[index] = character;
                        index++;
                        foundE = true;
                        Advance();
                    }
                    else if ((IsPlus(character) || IsMinus(character)) && foundE)
                    {
                        valueChars[index] = character;
                        index++;
                        Advance();
                    }
                    else break;
                }

                var str = valueChars.AsSpan().Slice(0, index);
                if (!foundDecimal && !foundE)
                {
                    return new IntegerToken(int.Parse(str.ToString()))
                    {
                        Line = line,
                        ColumnBegin = column,
                        ColumnEnd = currentColumnNumber
                    };
                }

                // double.Parse is reached only when FastDoubleParser rejects the span.
                if (!FastDoubleParser.TryParseDouble(str, out var value))
                    value = double.Parse(str.ToString());

                return new RealToken(value)
                {
                    Line = line,
                    ColumnBegin = column,
                    ColumnEnd = currentColumnNumber
                };
            }

            /// <summary>
            /// After the opening apostrophe, inEscape means a lone apostrophe was just seen: a
            /// second one at once stores a single apostrophe, while any other character ends the
            /// string there without being consumed. Example: 'it''s' yields it's. A backslash is
            /// dropped and the character after it stored as is, unless that character is an
            /// apostrophe, which the apostrophe branches take first. Without a closing apostrophe
            /// the string runs to the chunk end.
            /// </summary>
            private StringToken ParseString()
            {
                var line = currentLineNumber;
                var column = currentColumnNumber;
                Advance();
                var inEscape = false;
                var backslashMode = false;
                var lastApos = false;

                var valueIndex = 0;
                while (TryPeekCharacter(out char character))
                {
                    var currentApos = IsApostrophe(character);
                    // Double apostrophe found
                    if (currentApos && lastApos)
                    {
                        inEscape = !inEscape;
                        lastApos = false;
                        valueChars[valueIndex] = character;
                        valueIndex++;

                        Advance();
                        continue;
                    }

                    lastApos = currentApos;
                    if (currentApos && inEscape)
                    {
                        valueChars[valueIndex] = character;
                        valueIndex++;

                        Advance();
                    }
                    else if (currentApos && !inEscape)
                    {
                        inEscape = !inEscape;
                        Advance();
                    }
                    else if (!currentApos && inEscape)
                    {
                        break;
                    }
                    else if (IsBackslash(character) && !backslashMode)
                    {
                        backslashMode = true;
                        Advance();
                    }
                    else if (backslashMode)
                    {
                        backslashMode = false;
                        valueChars[valueIndex] = character;
                        valueIndex++;

                        Advance();
                    }
                    else
                    {
                        valueChars[valueIndex] = character;
                        valueIndex++;

                        Advance();
                    }
                }

                return new StringToken(new string(valueChars, 0, valueIndex));
            }

            /// <summary>
            /// After '#', digits give an entity instance token and upper-case letters a constant
            /// instance token; anything else, or the chunk end, throws.
            /// </summary>
            private Token ParseHashValue()
            {
                Advance();
                if (!TryPeekCharacter(out char character))
                {
                    throw new ExpressReadException("Expected constant instance or entity instance");
                }

                if (IsDigit(character))
                {
                    var id = TakeWhileIsDigit();

                    int dbId;
                    // The lookup and the counter update happen under one lock, so the counter
                    // moves on only for new names and known names keep their stored id.
                    lock (parallelTokenizer.dbIdByExpressId)
                    {
                        if (!parallelTokenizer.dbIdByExpressId.TryGetValue(id, out dbId))
                        {
                            // Ids start at 0 and follow the order in which tasks first meet each
                            // name, not file order, because chunks are lexed in parallel.
                            dbId = parallelTokenizer.lastDbId++;
                            parallelTokenizer.dbIdByExpressId[id] = dbId;
                        }
                    }

                    // A name too large for int, such as #99999999999, keeps its digits as a
                    // string; both token kinds carry the same shared db id.
                    if (int.TryParse(id, out var numId))
                        return new IntEntityInstanceToken(dbId, numId);

                    return new StringEntityInstanceToken(dbId, id);
                }

                if (IsUpper(character))
                {
                    var value = TakeWhileIsUpperOrDigit();
                    return new ConstantInstanceToken(value);
                }

                throw new ExpressReadException("Expected constant instance or entity instance");
            }

            /// <summary>
            /// After '@', digits give an InstanceValueToken, where int.Parse throws on overflow and
            /// fails the chunk, and upper-case letters give a ConstantValueToken.
            /// </summary>
            private Token ParseAtValue()
            {
                Advance();
                if (!TryPeekCharacter(out char character))
                {
                    throw new ExpressReadException("Expected constant value or instance value");
                }

                if (IsDigit(character))
                {
                    var id = TakeWhileIsDigit();
                    return new InstanceValueToken(int.Parse(id));
                }

                if (IsUpper(character))
                {
                    var value = TakeWhileIsUpperOrDigit();
                    return new ConstantValueToken(value);
                }

                throw new ExpressReadException("Expected constant value or instance value");
            }

            /// <summary>
            /// Takes the text between two dots, so ".T." yields T; ".." throws as empty, and text
            /// with no closing dot before the chunk end throws at the final check.
            /// </summary>
            private EnumerationToken ParseEnumeration()
            {
                Advance();

                var contents = TakeWhileIsNotDot();
                if (string.IsNullOrEmpty(contents))
                {
                    throw new ExpressReadException("Expected enumeration value");
                }

                if (TryPeekCharacter(out char ch) && IsDot(ch))
                {
                    Advance();
                    return new EnumerationToken(contents);
                }

                throw new ExpressReadException("Expected enumeration ending dot");
            }

            private KeywordToken ParseKeyword()
            {
                string value = TakeWhileIsKeywordCharacter();
                return new KeywordToken(value);
            }

            /// <summary>
            /// Each TakeWhile helper copies into lineChars and stops, without consuming, at the
            /// first character outside its set or at the chunk end, so each can return an empty
            /// string.
            /// </summary>
            private string TakeWhileIsDigit()
            {
                var index = 0;
                while (TryPeekCharacter(out char ch) && IsDigit(ch))
                {
                    lineChars[index] = ch;
                    index++;
                    Advance();
                }

                return new string(lineChars, 0, index);
            }

            private string TakeWhileIsKeywordCharacter()
            {
                var index = 0;
                while (TryPeekCharacter(out char ch) && IsKeywordCharacter(ch))
                {
                    lineChars[index] = ch;
                    index++;
                    Advance();
                }

                return new string(lineChars, 0, index);
            }

            private string TakeWhileIsNotDot()
            {
                var index = 0;
                while (TryPeekCharacter(out char ch) && !IsDot(ch))
                {
                    lineChars[index] = ch;
                    index++;
                    Advance();
                }

                return new string(lineChars, 0, index);
            }

            private string TakeWhileIsUpperOrDigit()
            {
                var index = 0;
                while (TryPeekCharacter(out char ch) && IsUpperOrDigit(ch))
                {
                    lineChars[index] = ch;
                    index++;
                    Advance();
                }

                return new string(lineChars, 0, index);
            }
        }

        /// <summary>
        /// Progress runs from 0 to 30: length is the stream length divided by 30, so for a
        /// 3000-byte stream length is 100 and position 1500 reports 15.
        /// </summary>
        private IProgress<ProgressValue> progress;
        private int currentProgress;
        private readonly StreamReader reader;
        private readonly double length;

        /// <summary>
        /// Lines read so far; only the thread that builds chunks changes it, and each chunk copies
        /// it as StartLine.
        /// </summary>
        private int currentLineNumber;
        /// <summary>
        /// Next db id for a new entity name; changed only under the lock on dbIdByExpressId.
        /// </summary>
        private int lastDbId;
        private readonly ConcurrentDictionary<string, int> dbIdByExpressId = new ConcurrentDictionary<string, int>();
        private readonly ConcurrentQueue<Chunk> chunks = new ConcurrentQueue<Chunk>();

        public ParallelTokenizer(Stream inStream)
        {
            reader = new StreamReader(inStream);
            // A stream that cannot seek gets length 0 and, in GetTokens, no progress sink, so
            // TryReadNextLine never divides by it.
            length = (reader.BaseStream.CanSeek) ? reader.BaseStream.Length / 30d : 0d;
        }

        private bool TryReadNextLine(out string outLine)
        {
            if (progress != null)
            {
                // A report goes out only when the whole-number step rises, so each step is
                // reported at most once per GetTokens call.
                var currProgress = (int) (reader.BaseStream.Position / length);
                if (currentProgress < currProgress)
                {
                    currentProgress = currProgress;
                    progress.Report(new ProgressValue(currentProgress));
                }
            }

            outLine = reader.ReadLine();
            currentLineNumber++;
            // The line counter moves even at the end of the stream. An empty line returns true
            // while more text follows; null or empty at the end returns false.
            return !string.IsNullOrEmpty(outLine) || !reader.EndOfStream;
        }

        /// <summary>
        /// Returns the first chunk's RootToken with all chunk lists joined, or null on cancellation
        /// or when any chunk fails; outIsCorrupt is only ever set to false here.
        /// </summary>
        public RootToken GetTokens(CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress, bool inReadOnlyHeader, out bool outIsCorrupt)
        {
            outIsCorrupt = false;
            currentProgress = default;
            progress = reader.BaseStream.CanSeek ? inProgress : null;
            // Example: on 8 processors up to 16 tasks run at once and up to 32 chunks wait in the
            // queue.
            var maxTasks = Environment.ProcessorCount * 2;
            var maxChunks = maxTasks * 2;
            var runningTaskNumber = 0;
            var tokensByStartLine = new ConcurrentDictionary<int, Tuple<RootToken, Token>>();
            var errors = 0;

            // Keeps going until the stream is read, the queue is empty and no task counts itself
            // as running; the loop polls rather than waits.
            while (!reader.EndOfStream || runningTaskNumber > 0 || chunks.Count > 0)
            {
                if (errors > 0 || inCancellationToken.IsCancellationRequested)
                    return null;

                if (chunks.Count <= maxChunks || runningTaskNumber < maxTasks)
                {
                    // Chunks are built on this thread only, which keeps TryReadNextLine and
                    // currentLineNumber single-threaded and StartLine in file order.
                    if (chunks.Count < maxChunks && !reader.EndOfStream)
                    {
                        var chunk = new Chunk(this);
                        chunks.Enqueue(chunk);
                    }

                    if (runningTaskNumber < maxTasks && chunks.Count > 0)
                    {
                        // One task is started per queued chunk, up to the free task slots; a task
                        // that finds the queue empty ends without work.
                        var taskNumber = Math.Min(chunks.Count, maxTasks - runningTaskNumber);
                        while (taskNumber-- > 0)
                        {
                            if (errors > 0)
                                return null;


                            // Each task counts itself in runningTaskNumber while it works, stores
                            // the chunk's head and tail under StartLine and frees its lines, or
                            // counts an error on failure.
                            _ = Task.Run(() =>
                            {
                                Interlocked.Increment(ref runningTaskNumber);
                                if (chunks.TryDequeue(out var chunk))
                                {
                                    if (chunk.GetTokens(inCancellationToken))
                                    {
                                        tokensByStartLine.TryAdd(chunk.StartLine, new Tuple<RootToken, Token>(chunk.RootToken, chunk.LastToken));
                                        chunk.Release();
                                    }
                                    else
                                        Interlocked.Increment(ref errors);
                                }

                                Interlocked.Decrement(ref runningTaskNumber);
                            }, inCancellationToken);
                        }
                    }
                }
            }

            // Checked again because a task can fail after the last check made inside the loop.
            if (errors > 0)
                return null;

            // Sorting chunks' tokens. First, I put startLines in a list...
            var sortedKeys = new List<int>(tokensByStartLine.Count);
            foreach (var key in tokensByStartLine.Keys) sortedKeys.Add(key);

            // ...then I sort it...
            sortedKeys.Sort();

            // ...then I build the big token list in a good order.
            RootToken firstRootToken = null;
            Token lastToken = null;
            // Each chunk after the first is attached by pointing the previous chunk's last token
            // at its first real token, skipping its RootToken, so only the first chunk's root
            // stays in the list.
            for (int i = 0; i < sortedKeys.Count; i++)
            {
                var chunkTokens = tokensByStartLine[sortedKeys[i]];
                var rootToken = chunkTokens.Item1;
                if (firstRootToken == null)
                    firstRootToken = rootToken;
                else
                    lastToken.NextToken = rootToken.NextToken;
                lastToken = chunkTokens.Item2;
            }

            // Null when no chunk was read.
            return firstRootToken;
        }

        public void Close()
        {
            Dispose();
        }

        protected virtual void Dispose(bool disposing)
        {
            // Disposing the StreamReader also disposes the stream passed to the constructor.
            reader?.Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
