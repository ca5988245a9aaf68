/*
 * Parses numbers out of space-separated text lines without building substrings, working on index
 * ranges [begin, end) of the original string. TryReadCoordinates reads one line and walks it
 * character by character. For each token it picks a parser from the DataProperty at the same
 * position in the caller's list. Coordinates go through ParseFloat, which builds a decimal from
 * the digits, and colors go through TryParseByte or TryParseUshort, both wrappers over
 * TryParseInt. The property list is shared state: when a color column holds fractions, its entry
 * is rewritten to the 32-bit kind, so later lines parse that column as a float.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

namespace GalriVo.RW
{
    internal static class Parse
    {
        #region Constants

        /// <summary>
        /// Only the space character splits tokens, so a tab stays inside a token. Two spaces in a
        /// row yield an empty token that ParseFloat turns into 0: "1  2 3" fills X=1, Y=0, Z=2 and
        /// R=3. A leading space shifts every column the same way.
        /// </summary>
        private const char separator = ' ';
        /// <summary>
        /// A token holding this character skips the integer color parsers and is read as a float.
        /// </summary>
        private const char dot = '.';

        /// <summary>
        /// Powers of ten from 10^0 to 10^9, indexed in ParseDecimal by the number of tail digits
        /// after the nineteenth character. A token is capped at 28 characters, so the index is at
        /// most 28 - 19 = 9.
        /// </summary>
        private static int[] powof10 = new int[] { 1, 10, 100, 1000, 10000, 100000, 1000000, 10000000, 100000000, 1000000000 };

        #endregion

        #region Static methods

        /// <summary>
        /// Reads one line and fills the outputs in the order given by inProperties, one token per
        /// entry. Outputs for entries that get no token keep their zero defaults. The method can
        /// write to inProperties, so the caller's list changes across calls.
        /// </summary>
        public static ParseReturn TryReadCoordinates(StreamReader inReader, IList<DataProperty> inProperties,
            out float outX, out float outY, out float outZ, out byte outR, out byte outG, out byte outB, out byte outA)
        {
            outX = 0f;
            outY = 0f;
            outZ = 0f;

            outR = 0;
            outG = 0;
            outB = 0;
            outA = 0;

            // A null line means the reader is exhausted; callers loop until they see EndOfStream.
            string line = inReader.ReadLine();
            if (line == null)
            {
                return ParseReturn.EndOfStream;
            }
            if (line.Length == 0)
            {
                return ParseReturn.EmptyLine;
            }
            // A line of spaces only is reported as EmptyLine as well, so padding lines are skipped
            // instead of being read as a record of zeros.
            bool emptyOnly = true;
            for (int i = 0; i < line.Length; i++)
            {
                if (line[i] != separator)
                {
                    emptyOnly = false;
                    break;
                }
            }
            if (emptyOnly)
            {
                return ParseReturn.EmptyLine;
            }

            int begin = 0;
            int numParsed = 0;
            bool wasDot = false;
            for (int i = 0; i < line.Length; i++)
            {
                char ch = line[i];
                bool end = i + 1 == line.Length;
                bool isSeparator = ch == separator;
                // wasDot accumulates over the current token only; it is cleared after each token
                // is handled.
                wasDot |= ch == dot;

                if (isSeparator | end)
                {
                    // On the last character, i steps past it so the slice [begin, i) includes it.
                    // If the line ends in a space, i already sits on that space and the token
                    // stops before it. For "1.5 2 3", the final pass moves i from 6 to 7 and reads
                    // "3".
                    if (end && line[line.Length - 1] != separator)
                    {
                        i++;
                    }
                    // Post-increment: inside the cases, numParsed - 1 is the index of the entry
                    // being handled, which is the slot the fallbacks below overwrite.
                    DataProperty prop = inProperties[numParsed++];
                    switch (prop)
                    {
                        case DataProperty.SingleX:
                        case DataProperty.DoubleX:
                            outX = ParseFloat(line, begin, i);
                            break;

                        case DataProperty.SingleY:
                        case DataProperty.DoubleY:
                            outY = ParseFloat(line, begin, i);
                            break;

                        case DataProperty.SingleZ:
                        case DataProperty.DoubleZ:
                            outZ = ParseFloat(line, begin, i);
                            break;

                        case DataProperty.R8:
                            // An integer token is taken as the byte directly. A token with a dot,
                            // or one TryParseByte rejects, is read as a float scaled by
                            // floatToByte, so "0.5" gives 127. TryParseByte narrows with a cast,
                            // so "300" gives 44.
                            if (wasDot || !TryParseByte(line, begin, i, out outR))
                            {
                                float colorFloat = ParseFloat(line, begin, i);
                                outR = floatToByte(colorFloat);
                                // The rewrite persists in the caller's list, so every later line
                                // read with the same list takes the R32 path for this column
                                // without trying the integer parse first.
                                inProperties[numParsed - 1] = DataProperty.R32;
                            }
                            break;

                        case DataProperty.G8:
                            if (wasDot || !TryParseByte(line, begin, i, out outG))
                            {
                                float colorFloat = ParseFloat(line, begin, i);
                                outG = floatToByte(colorFloat);
                                inProperties[numParsed - 1] = DataProperty.G32;
                            }
                            break;

                        case DataProperty.B8:
                            if (wasDot || !TryParseByte(line, begin, i, out outB))
                            {
                                float colorFloat = ParseFloat(line, begin, i);
                                outB = floatToByte(colorFloat);
                                inProperties[numParsed - 1] = DataProperty.B32;
                            }
                            break;

                        case DataProperty.A8:
                            if (wasDot || !TryParseByte(line, begin, i, out outA))
                            {
                                float colorFloat = ParseFloat(line, begin, i);
                                outA = floatToByte(colorFloat);
                                inProperties[numParsed - 1] = DataProperty.A32;
                            }
                            break;

                        case DataProperty.R16:
                            // A 16-bit value keeps only its high byte, so 65535 gives 255 and 256
                            // gives 1. Fractions fall back to the float path and upgrade the entry
                            // as in the 8-bit cases.
                            if (wasDot || !TryParseUshort(line, begin, i, out ushort colorUShort))
                            {
                                float colorFloat = ParseFloat(line, begin, i);
                                outR = floatToByte(colorFloat);
                                inProperties[numParsed - 1] = DataProperty.R32;
                            }
                            else
                            {
                                outR = ushortToByte(colorUShort);
                            }
                            break;

                        case DataProperty.G16:
                            if (wasDot || !TryParseUshort(line, begin, i, out colorUShort))
                            {
                                float colorFloat = ParseFloat(line, begin, i);
                                outG = floatToByte(colorFloat);
                                inProperties[numParsed - 1] = DataProperty.G32;
                            }
                            else
                            {
                                outG = ushortToByte(colorUShort);
                            }
                            break;

                        case DataProperty.B16:
                            if (wasDot || !TryParseUshort(line, begin, i, out colorUShort))
                            {
                                float colorFloat = ParseFloat(line, begin, i);
                                outB = floatToByte(colorFloat);
                                inProperties[numParsed - 1] = DataProperty.B32;
                            }
                            else
                            {
                                outB = ushortToByte(colorUShort);
                            }
                            break;

                        case DataProperty.A16:
                            if (wasDot || !TryParseUshort(line, begin, i, out colorUShort))
                            {
                                float colorFloat = ParseFloat(line, begin, i);
                                outA = floatToByte(colorFloat);
                                inProperties[numParsed - 1] = DataProperty.A32;
                            }
                            else
                            {
                                outA = ushortToByte(colorUShort);
                            }
                            break;

                        case DataProperty.R32:
                            // The 32-bit kinds are always parsed as floats, whether they came from
                            // the list or from an earlier upgrade.
                            float colorFloat32R = ParseFloat(line, begin, i);
                            outR = floatToByte(colorFloat32R);
                            break;

                        case DataProperty.G32:
                            float colorFloat32G = ParseFloat(line, begin, i);
                            outG = floatToByte(colorFloat32G);
                            break;

                        case DataProperty.B32:
                            float colorFloat32B = ParseFloat(line, begin, i);
                            outB = floatToByte(colorFloat32B);
                            break;

                        case DataProperty.A32:
                            float colorFloat32A = ParseFloat(line, begin, i);
                            outA = floatToByte(colorFloat32A);
                            break;
                    }

                    // The next token starts just past the separator.
                    begin = i + 1;
                    wasDot = false;
                    // Once every property has a value, the rest of the line is ignored; a line
                    // with fewer tokens simply runs out first.
                    if (numParsed == inProperties.Count)
                    {
                        break;
                    }
                }
            }

            return ParseReturn.Ok;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static byte floatToByte(float f)
        {
            // A value in [0, 1] maps onto 0..255, with the cast truncating: 0.5 * 255 = 127.5
            // gives 127. The modulo wraps larger values, so 2.0 gives 510 % 256 = 254.
            return (byte)((f * byte.MaxValue) % 256);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static byte ushortToByte(ushort i)
        {
            // Keeps the upper 8 bits: 0xFFFF gives 255, 0x8000 gives 128, and any value below 256
            // gives 0.
            return (byte)(i >> 8);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double ParseDouble(string input, int begin, int end)
        {
            // end is exclusive. The token is converted through decimal, so ParseDecimal's
            // 28-character cap applies.
            return (double)ParseDecimal(input, begin, end);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static float ParseFloat(string input, int begin, int end)
        {
            return (float)ParseDecimal(input, begin, end);
        }

        /// <summary>
        /// Reads the slice [begin, end), with at most one leading '-' and one '.'. Every other
        /// character is taken as the digit ch - 48 without a range check. An empty slice returns
        /// zero.
        /// </summary>
        public static decimal ParseDecimal(string input, int begin, int end)
        {
            int len = end - begin;
            if (len == 0)
            {
                return Decimal.Zero;
            }
            bool bIsNeg = false;
            long lResult = 0L;
            int index = begin;
            if (input[begin] == '-')
            {
                bIsNeg = true;
                index++;
            }
            // Short path for tokens of up to 19 characters. All digits go into one long, and the
            // scale is the count of characters after the dot. For "-12.5" the digits make 125, the
            // dot at index 3 sets shortFractionStart to 4, and the scale 5 - 4 = 1 gives -12.5.
            if (len <= 19)
            {
                int shortFractionStart = begin + len;
                for (int i = index; i < end; i++)
                {
                    char ch = input[i];
                    if (ch == '.')
                    {
                        shortFractionStart = i + 1;
                        continue;
                    }
                    lResult = (lResult * 10L) + (ch - 48);
                }
                // The long's low and high 32-bit halves become the low and middle words of the
                // decimal's 96-bit mantissa; the high word is 0.
                return new decimal((int)lResult, (int)(lResult >> 32), 0, bIsNeg, (byte)(end - shortFractionStart));
            }

            // Characters past the twenty-eighth are dropped before any digit is read.
            if (len > 28)
            {
                len = 28;
            }
            int fractionStart = begin + len;
            // Here 0x13 is 19. This loop and the next one index relative to begin, splitting the
            // token at its nineteenth character.
            for (int j = index; j < begin + 0x13; j++)
            {
                char ch = input[j];
                if (ch == '.')
                {
                    fractionStart = j + 1;
                    continue;
                }
                lResult = (lResult * 10L) + (ch - 48);
            }
            // The tail holds the characters from the twentieth one to the cap, at most nine, so it
            // fits in an int.
            int tailValue = 0;
            bool dotInTail = false;
            for (int k = begin + 19; k < begin + len; k++)
            {
                char ch = input[k];
                if (ch == '.')
                {
                    fractionStart = k + 1;
                    dotInTail = true;
                    continue;
                }
                tailValue = (tailValue * 10) + (ch - 48);
            }
            // The head is shifted left by the number of tail digits and then the tail is added,
            // both at the same scale. For "1234567890123456789.5", the head 1234567890123456789 at
            // scale 1 is multiplied by powof10[21 - 20 = 1] and the tail 5 at scale 1 is added,
            // giving 1234567890123456789.5.
            byte scale = (byte)(begin + len - fractionStart);
            return (new decimal((int)lResult, (int)(lResult >> 32), 0, bIsNeg, scale) *
                powof10[len - ((!dotInTail) ? 19 : 20)]) +
                new decimal(tailValue, 0, 0, bIsNeg, scale);
        }

        /// <summary>
        /// The parsed int is narrowed with a cast, so values outside 0..255 wrap: "-1" gives 255
        /// and "300" gives 44.
        /// </summary>
        public static bool TryParseByte(string input, int begin, int end, out byte result)
        {
            result = 0;
            if (TryParseInt(input, begin, end, out int intValue))
            {
                result = (byte)intValue;
                return true;
            }
            return false;
        }
        /// <summary>
        /// The parsed int is narrowed with a cast: "70000" gives 70000 - 65536 = 4464.
        /// </summary>
        public static bool TryParseUshort(string input, int begin, int end, out ushort result)
        {
            result = 0;
            if (TryParseInt(input, begin, end, out int intValue))
            {
                result = (ushort)intValue;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns 0 on any character that is not a digit, which a caller can't tell apart from a
        /// real "0". An empty span throws at input[begin], because the length is never checked.
        /// </summary>
        public static int ParseInt(ReadOnlySpan<char> input)
        {
            int totalChars = input.Length;
            int begin = 0;
            bool sign = input[begin] == '-';
            int signSize = sign ? 1 : 0;
            if(sign)
            {
                begin++;
            }

            int result = 0;
            for (int i = begin; i < input.Length; i++)
            {
                char ch = input[i];
                if (ch < '0' || ch > '9')
                {
                    return 0;
                }

                result = (result * 10) + (ch - '0');
            }

            // The digits are summed in an int, which may wrap. For ten significant digits, the
            // leading digit of the sum must match the first digit of the text. "2147483647" passes
            // with 2, while "3000000000" wraps to -1294967296, whose quotient -1 differs from 3,
            // so it returns 0. Eleven or more significant digits after leading zeros always return
            // 0.
            if (totalChars - signSize >= 10)
            {
                int charsRequired = totalChars - signSize;
                for (int i = begin; i < input.Length && input[i] == '0'; i++)
                {
                    charsRequired--;
                }

                if (charsRequired > 10)
                {
                    return 0;
                }

                if (charsRequired == 10)
                {
                    // "-2147483648" sums to 2147483648, which wraps to int.MinValue. The check is
                    // skipped, and the negation below gives int.MinValue back.
                    if (!sign || result != int.MinValue)
                    {
                        if (result / 1000000000 != (input[totalChars - 10] - '0'))
                        {
                            return 0;
                        }
                    }
                }
            }

            if (!sign)
            {
                return result;
            }
            return -result;
        }
        /// <summary>
        /// Works on the slice [begin, end) of a char array, with end exclusive. Any character other
        /// than a digit after an optional leading '-' returns 0.
        /// </summary>
        public static int ParseInt(char[] input, int begin, int end)
        {
            int totalChars = end - begin;
            int i = begin;
            bool sign = input[i] == '-';
            int signSize = sign ? 1 : 0;
            if (sign)
            {
                i++;
            }

            int result = 0;
            for (  ; i < end; i++)
            {
                char ch = input[i];
                if (ch < '0' || ch > '9')
                {
                    return 0;
                }

                result = (result * 10) + (ch - '0');
            }

            if (totalChars - signSize >= 10)
            {
                int charsRequired = totalChars - signSize;
                for (i = begin + signSize; i < end && input[i] == '0'; i++)
                {
                    charsRequired--;
                }

                if (charsRequired > 10)
                {
                    return 0;
                }

                if (charsRequired == 10)
                {
                    if (!sign || result != int.MinValue)
                    {
                        if (result / 1000000000 != (input[totalChars - 10] - '0'))
                        {
                            return 0;
                        }
                    }
                }
            }

            if (!sign)
            {
                return result;
            }
            return -result;
        }

        /// <summary>
        /// Same digit loop and overflow test as the span ParseInt, but failure is reported by
        /// returning false with result set to 0.
        /// </summary>
        public static bool TryParseInt(ReadOnlySpan<char> input, out int result)
        {
            int totalChars = input.Length;
            int begin = 0;
            bool sign = input[begin] == '-';
            int signSize = sign ? 1 : 0;
            if (sign)
            {
                begin++;
            }

            result = 0;
            for (int i = begin; i < input.Length; i++)
            {
                char ch = input[i];
                if (ch < '0' || ch > '9')
                {
                    result = 0;
                    return false;
                }

                result = (result * 10) + (ch - '0');
            }

            if (totalChars - signSize >= 10)
            {
                int charsRequired = totalChars - signSize;
                for (int i = begin; i < input.Length && input[i] == '0'; i++)
                {
                    charsRequired--;
                }

                if (charsRequired > 10)
                {
                    result = 0;
                    return false;
                }

                if (charsRequired == 10)
                {
                    if (!sign || result != int.MinValue)
                    {
                        if (result / 1000000000 != (input[totalChars - 10] - '0'))
                        {
                            result = 0;
                            return false;
                        }
                    }
                }
            }

            result = sign ? -result : result;
            return true;
        }

        /// <summary>
        /// Array-slice form of TryParseInt over [begin, end). A character other than a digit after
        /// an optional leading '-' returns false with result 0.
        /// </summary>
        public static bool TryParseInt(char[] input, int begin, int end, out int result)
        {
            int totalChars = end - begin;
            int i = begin;
            bool sign = input[i] == '-';
            int signSize = sign ? 1 : 0;
            if (sign)
            {
                i++;
            }

            result = 0;
            for (  ; i < end; i++)
            {
                char ch = input[i];
                if (ch < '0' || ch > '9')
                {
                    result = 0;
                    return false;
                }

                result = (result * 10) + (ch - '0');
            }

            if (totalChars - signSize >= 10)
            {
                int charsRequired = totalChars - signSize;
                for (i = begin + signSize; i < end && input[i] == '0'; i++)
                {
                    charsRequired--;
                }

                if (charsRequired > 10)
                {
                    result = 0;
                    return false;
                }

                if (charsRequired == 10)
                {
                    if (!sign || result != int.MinValue)
                    {
                        if (result / 1000000000 != (input[totalChars - 10] - '0'))
                        {
                            result = 0;
                            return false;
                        }
                    }
                }
            }

            result = sign ? -result : result;
            return true;
        }

        public static bool TryParseInt(string input, int begin, int end, out int result)
        {
            int len = end - begin;
            // A null or empty string, or an empty slice, fails before any index is read. A lone
            // "-" passes the loop with no digits and returns true with 0.
            if (String.IsNullOrEmpty(input) || len == 0)
            {
                result = 0;
                return false;
            }

            int totalChars = end - begin;
            int i = begin;
            bool sign = input[i] == '-';
            int signSize = sign ? 1 : 0;
            if (sign)
            {
                i++;
            }

            result = 0;
            for (; i < end; i++)
            {
                char ch = input[i];
                if (ch < '0' || ch > '9')
                {
                    result = 0;
                    return false;
                }

                result = (result * 10) + (ch - '0');
            }

            if (totalChars - signSize >= 10)
            {
                int charsRequired = totalChars - signSize;
                for (i = begin + signSize; i < end && input[i] == '0'; i++)
                {
                    charsRequired--;
                }

                if (charsRequired > 10)
                {
                    result = 0;
                    return false;
                }

                if (charsRequired == 10)
                {
                    if (!sign || result != int.MinValue)
                    {
                        if (result / 1000000000 != (input[totalChars - 10] - '0'))
                        {
                            result = 0;
                            return false;
                        }
                    }
                }
            }

            result = sign ? -result : result;
            return true;
        }

        /// <summary>
        /// Whole-string form of ParseDecimal with the same 19-character split and 28-character cap,
        /// converted to float at the end.
        /// </summary>
        private static float CustomParseDecimal(string input)
        {
            int len = input.Length;
            if (len == 0)
            {
                return 0f;
            }
            bool bIsNeg = false;
            long lResult = 0L;
            int index = 0;
            if (input[0] == '-')
            {
                bIsNeg = true;
                index = 1;
            }
            if (len <= 19)
            {
                int shortFractionStart = len;
                for (int i = index; i < len; i++)
                {
                    char ch = input[i];
                    if (ch == '.')
                    {
                        shortFractionStart = i + 1;
                        continue;
                    }
                    lResult = (lResult * 10L) + (ch - 48);
                }
                return (float)new decimal((int)lResult, (int)(lResult >> 32), 0, bIsNeg, (byte)(len - shortFractionStart));
            }

            if (len > 28)
            {
                len = 28;
            }
            int fractionStart = len;
            for (int j = index; j < 0x13; j++)
            {
                char ch = input[j];
                if (ch == '.')
                {
                    fractionStart = j + 1;
                    continue;
                }
                lResult = (lResult * 10L) + (ch - 48);
            }
            int tailValue = 0;
            bool dotInTail = false;
            for (int k = 19; k < len; k++)
            {
                char ch = input[k];
                if (ch == '.')
                {
                    fractionStart = k + 1;
                    dotInTail = true;
                    continue;
                }
                tailValue = (tailValue * 10) + (ch - 48);
            }
            byte scale = (byte)(len - fractionStart);
            return (float)((new decimal((int)lResult, (int)(lResult >> 32), 0, bIsNeg, scale) *
                powof10[len - ((!dotInTail) ? 19 : 20)]) +
                new decimal(tailValue, 0, 0, bIsNeg, scale));
        }

        /// <summary>
        /// Whole-string form of TryParseByte; the int is narrowed by a cast in the same way.
        /// </summary>
        private static bool TryParseByte(string input, out byte result)
        {
            result = 0;
            if (TryParseInt(input, out int intValue))
            {
                result = (byte)intValue;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Whole-string form of TryParseInt. Null or empty input returns false, and the ten-digit
        /// overflow test indexes from the string's start.
        /// </summary>
        private static bool TryParseInt(string input, out int result)
        {
            if (string.IsNullOrEmpty(input))
            {
                result = 0;
                return false;
            }

            int len = input.Length;
            bool sign = input[0] == '-';
            int signSize = sign ? 1 : 0;

            result = 0;
            for (int i = signSize; i < len; i++)
            {
                char ch = input[i];
                if (ch < '0' || ch > '9')
                {
                    result = 0;
                    return false;
                }

                result = (result * 10) + (ch - '0');
            }

            if (len - signSize >= 10)
            {
                int charsRequired = len - signSize;
                for (int i = signSize; i < len && input[i] == '0'; i++)
                {
                    charsRequired--;
                }

                if (charsRequired > 10)
                {
                    result = 0;
                    return false;
                }

                if (charsRequired == 10)
                {
                    if (!sign || result != int.MinValue)
                    {
                        if (result / 1000000000 != (input[len - 10] - '0'))
                        {
                            result = 0;
                            return false;
                        }
                    }
                }
            }

            result = sign ? -result : result;
            return true;
        }

        #endregion

    }
}
