/*
 * Interface that item mappers use in WriteItem to turn each attribute value into a Syntax, with
 * one method per value kind. The Optional variants take a value that may be absent, either a
 * nullable value type or a reference or list. The generic reference methods accept only class
 * items and the enumeration methods accept only structs.
 */
using System.Collections.Generic;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Express
{
    /// <summary>
    /// Builds the syntaxes item mappers write for their values.
    /// </summary>
    public interface IExpressWriter
    {
        Syntax GetReferenceSyntax<TItem>(TItem inItem) where TItem : class;
        Syntax GetReferenceSyntax<TItem>(TItem inItem, bool inInlineReference) where TItem : class;
        Syntax GetOptionalReferenceSyntax<TItem>(TItem inItem) where TItem : class;
        Syntax GetItemSyntaxOrAuto<TItem>(TItem inItem) where TItem : class;
        Syntax GetBooleanSyntax(bool inValue);
        /// <summary>
        /// Takes the same bool? form that SyntaxExtensions.GetLogicalValue returns, where that
        /// reader maps .U. to null.
        /// </summary>
        Syntax GeLogicalSyntax(bool? inValue);
        Syntax GetRealSyntax(double inValue);
        Syntax GetOptionalRealSyntax(double? inValue);
        Syntax GetRealListSyntax(IList<double> inValues);
        /// <summary>
        /// The input has the List&lt;List&lt;double&gt;&gt; shape that
        /// SyntaxExtensions.GetRealListList produces.
        /// </summary>
        Syntax GetRealListListSyntax(List<List<double>> inValues);
        Syntax GetIntegerSyntax(int inValue);
        Syntax GetOptionalIntegerSyntax(int? inValue);
        Syntax GetStringSyntax(string inValue);
        Syntax GetOptionalStringSyntax(string inValue);
        Syntax GetOptionalStringListSyntax(IList<string> inValue);
        Syntax GetEnumerationValueSyntax<TEnum>(TEnum inValue) where TEnum : struct;
        Syntax GetOptionalEnumerationValueSyntax<TEnum>(TEnum? inValue) where TEnum : struct;
        Syntax GetReferenceListSyntax<TItem>(IList<TItem> inValues) where TItem : class;
        Syntax GetOptionalReferenceListSyntax<TItem>(IList<TItem> inValues) where TItem : class;
    }
}
