using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace GalriVo.RW.Express.Syntaxes
{
    /// <summary>
    /// Reads the values of parameter syntaxes as the item mappers need them. A value of the wrong
    /// kind raises an ExpressReadException; the Optional methods take an omitted ($) or derived (*)
    /// value as no value.
    /// </summary>
    public static class SyntaxExtensions
    {
        private static bool IsUnset(Syntax inSyntax)
        {
            return inSyntax.SyntaxType == SyntaxType.Omitted || inSyntax.SyntaxType == SyntaxType.Auto;
        }

        private static ExpressReadException WrongValue(Syntax inSyntax, string inExpected)
        {
            return new ExpressReadException(string.Format("Expected {0} but found {1}", inExpected, inSyntax.SyntaxType));
        }

        /// <summary>
        /// Returns the text of a string, or null for an unset value.
        /// </summary>
        public static string GetStringValue(this Syntax inSyntax)
        {
            if (inSyntax is StringSyntax stringSyntax)
                return stringSyntax.Value;
            if (IsUnset(inSyntax))
                return null;
            throw WrongValue(inSyntax, "a string");
        }

        /// <summary>
        /// Joins a list of strings into one text (header values split in parts of 256 characters);
        /// a single string is returned as it is, an unset value as null.
        /// </summary>
        public static string GetConcatenatedStringValue(this Syntax inSyntax)
        {
            if (inSyntax is SyntaxList list)
            {
                var builder = new StringBuilder();
                for (int i = 0; i < list.Values.Count; i++)
                {
                    builder.Append(list.Values[i].GetStringValue());
                }
                return builder.ToString();
            }
            return inSyntax.GetStringValue();
        }

        /// <summary>
        /// Reads a string as a date and time; an unset value or a text that is no date gives null.
        /// </summary>
        public static DateTime? GetOptionalDateTimeValue(this Syntax inSyntax)
        {
            var text = inSyntax.GetStringValue();
            if (text != null && DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out var result))
                return result;
            return null;
        }

        public static SyntaxList GetValueList(this Syntax inSyntax)
        {
            if (inSyntax is SyntaxList list)
                return list;
            throw WrongValue(inSyntax, "a list");
        }

        public static SyntaxList GetOptionalValueList(this Syntax inSyntax, out bool outIsNull)
        {
            outIsNull = IsUnset(inSyntax);
            return outIsNull ? null : inSyntax.GetValueList();
        }

        /// <summary>
        /// Reads a real; an integer is taken as a real too.
        /// </summary>
        public static double GetRealValue(this Syntax inSyntax)
        {
            if (inSyntax is RealSyntax realSyntax)
                return realSyntax.Value;
            if (inSyntax is IntegerSyntax integerSyntax)
                return integerSyntax.Value;
            throw WrongValue(inSyntax, "a real");
        }

        public static double? GetOptionalRealValue(this Syntax inSyntax)
        {
            if (IsUnset(inSyntax))
                return null;
            return inSyntax.GetRealValue();
        }

        /// <summary>
        /// Returns the real at inIndex, or 0 when the list is shorter.
        /// </summary>
        public static double GetRealValueOrDefault(this SyntaxList inSyntaxList, int inIndex)
        {
            if (inIndex < inSyntaxList.Values.Count)
                return inSyntaxList.Values[inIndex].GetRealValue();
            return default;
        }

        public static int GetIntegerValue(this Syntax inSyntax)
        {
            if (inSyntax is IntegerSyntax integerSyntax)
                return integerSyntax.Value;
            throw WrongValue(inSyntax, "an integer");
        }

        public static int? GetOptionalIntegerValue(this Syntax inSyntax)
        {
            if (IsUnset(inSyntax))
                return null;
            return inSyntax.GetIntegerValue();
        }

        /// <summary>
        /// Reads .T. or .F.
        /// </summary>
        public static bool GetBooleanValue(this Syntax inSyntax)
        {
            if (inSyntax is EnumerationValueSyntax enumeration)
            {
                if (string.Equals(enumeration.Value, "T", StringComparison.Ordinal))
                    return true;
                if (string.Equals(enumeration.Value, "F", StringComparison.Ordinal))
                    return false;
            }
            throw WrongValue(inSyntax, "a boolean");
        }

        /// <summary>
        /// Reads .T., .F. or .U. (unknown, null).
        /// </summary>
        public static bool? GetLogicalValue(this Syntax inSyntax)
        {
            if (inSyntax is EnumerationValueSyntax enumeration && string.Equals(enumeration.Value, "U", StringComparison.Ordinal))
                return null;
            return inSyntax.GetBooleanValue();
        }

        /// <summary>
        /// Reads .NAME. as the member of TEnum of that name, ignoring case.
        /// </summary>
        public static TEnum GetEnumerationValue<TEnum>(this Syntax inSyntax) where TEnum : struct
        {
            if (inSyntax is EnumerationValueSyntax enumeration)
            {
                if (Enum.TryParse(enumeration.Value, true, out TEnum result))
                    return result;
                throw new ExpressReadException(string.Format("Unknown value .{0}. for {1}", enumeration.Value, typeof(TEnum).Name));
            }
            throw WrongValue(inSyntax, "an enumeration");
        }

        public static TEnum? GetOptionalEnumerationValue<TEnum>(this Syntax inSyntax) where TEnum : struct
        {
            if (IsUnset(inSyntax))
                return null;
            return inSyntax.GetEnumerationValue<TEnum>();
        }

        public static List<int> GetIntegerList(this Syntax inSyntax)
        {
            var values = inSyntax.GetValueList().Values;
            var result = new List<int>(values.Count);
            for (int i = 0; i < values.Count; i++)
                result.Add(values[i].GetIntegerValue());
            return result;
        }

        public static List<double> GetRealList(this Syntax inSyntax)
        {
            var values = inSyntax.GetValueList().Values;
            var result = new List<double>(values.Count);
            for (int i = 0; i < values.Count; i++)
                result.Add(values[i].GetRealValue());
            return result;
        }

        public static List<List<double>> GetRealListList(this Syntax inSyntax)
        {
            var values = inSyntax.GetValueList().Values;
            var result = new List<List<double>>(values.Count);
            for (int i = 0; i < values.Count; i++)
                result.Add(values[i].GetRealList());
            return result;
        }

        /// <summary>
        /// Reads a list of strings, or null for an unset value.
        /// </summary>
        public static List<string> GetOptionalStringList(this Syntax inSyntax)
        {
            if (IsUnset(inSyntax))
                return null;
            var values = inSyntax.GetValueList().Values;
            var result = new List<string>(values.Count);
            for (int i = 0; i < values.Count; i++)
                result.Add(values[i].GetStringValue());
            return result;
        }

        /// <summary>
        /// Binds the referenced (or typed) value to inBindAction, now or once its item is read.
        /// </summary>
        public static void GetReferenceValue(this Syntax inSyntax, IBinder inBinder, Action<IBinder, object, Syntax> inBindAction)
        {
            inBinder.BindValue(inSyntax, inBindAction);
        }

        /// <summary>
        /// As GetReferenceValue; an unset value binds nothing and sets outIsNull.
        /// </summary>
        public static void GetOptionalReferenceValue(this Syntax inSyntax, IBinder inBinder, Action<IBinder, object, Syntax> inBindAction, out bool outIsNull)
        {
            outIsNull = IsUnset(inSyntax);
            if (!outIsNull)
                inBinder.BindValue(inSyntax, inBindAction);
        }
    }
}
