/*
 * Maps a conic curve entity between its parsed values and an item object, adding one placement
 * attribute after the values the curve-level mapper handles. Read lets the base consume the
 * earlier values, then binds the value at ioPos to the placement through the abstract SetPosition.
 * Write and GetReferencedItems emit the base output first and the placement last, so the order on
 * write matches the order on read.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Ifc.ItemMappers
{
    /// <summary>
    /// 円錐曲線を表す型
    /// </summary>
    /// <typeparam name="TItem">円錐曲線</typeparam>
    /// <typeparam name="TAxis2Placement">配置座標系</typeparam>
    public abstract class IfcConicBaseMapper<TItem, TAxis2Placement> : IfcCurveBaseMapper<TItem>
        where TItem : class, new()
        where TAxis2Placement : class
    {
        private static readonly string[] syntaxes = { "IFCCONIC" };

        protected abstract void SetPosition(TItem inItem, TAxis2Placement inPosition);
        protected abstract TAxis2Placement GetPosition(TItem inItem);
        public override string[] GetSyntaxes() => syntaxes;
        protected override string GetSyntax(TItem inItem) => syntaxes[0];

        #region 解析メソッド

        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem
            , ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            // The placement is stored inside the binder's callback, which casts the bound value to
            // TAxis2Placement, rather than by a direct call here.
            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetPosition(inItem, b.Cast<TAxis2Placement>(v, s)));
            ++ioPos;
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var referencedItem in base.GetReferencedItems(inItem)) yield return referencedItem;
            yield return GetPosition(inItem);
        }
        #endregion

        #region 書込メソッド

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem)) yield return syntax;
            yield return writer.GetReferenceSyntax(GetPosition(inItem));
        }
        #endregion
    }
}
