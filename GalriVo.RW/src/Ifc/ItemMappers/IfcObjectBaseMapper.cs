/*
 * Adds the object type string to the attributes mapped at the object definition level. Read lets
 * the base consume its values first, then reads the string at ioPos and advances past it. Write
 * yields the base syntaxes and then the object type as an optional string, so read and write keep
 * the same order.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Ifc.ItemMappers
{
    /// <summary>
    /// オブジェクト種別を付与する型
    /// </summary>
    /// <typeparam name="TItem">プロジェクト,プロジェクトライブラリ</typeparam>
    /// <typeparam name="TIfcOwnerHistory">所有者の歴史proxy</typeparam>
    /// <typeparam name="TIfcRepresentationContext">表示の文脈proxy</typeparam>
    /// <typeparam name="TIfcUnitAssignment">単位割当て</typeparam>
    public abstract class IfcObjectBaseMapper<TItem, TIfcOwnerHistory, TIfcRepresentationContext, TIfcUnitAssignment>
        : IfcObjectDefinitionBaseMapper<TItem, TIfcOwnerHistory> 
        where TItem : class, new()
        where TIfcOwnerHistory : class
        where TIfcRepresentationContext : class
        where TIfcUnitAssignment : class
    {
        protected abstract void SetObjectType(TItem inItem, string inObjectType);
        protected abstract string GetObjectType(TItem inItem);

        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            // GetStringValue turns the raw value into the string for SetObjectType; no binder is
            // needed, and GetReferencedItems is not extended, because this attribute is text
            // rather than another item.
            SetObjectType(inItem, inSyntaxList.Values[ioPos].GetStringValue());

            ++ioPos;
        }

        #region 書込メソッド

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem)) yield return syntax;
            yield return writer.GetOptionalStringSyntax(GetObjectType(inItem));
        }
        #endregion
    }
}
