/*
 * Maps VERTEX_POINT entities, a vertex whose only extra field is a reference to a Cartesian point.
 * Read binds that reference through the binder and stores the cast point via a callback,
 * GetReferencedItems reports it after the base items, and Write emits it as a reference syntax
 * after the base syntaxes. VertexPointMapper forwards name and location to VertexPoint properties.
 */
using System.Collections.Generic;
using System.Linq;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class VertexPointBaseMapper<TItem, TCartesianPoint> : VertexMapper<TItem>
        where TItem : class, new()
        where TCartesianPoint : class
    {
        private static readonly string[] syntaxes = { "VERTEX_POINT" };

        protected abstract void SetLocation(TItem inItem, TCartesianPoint inLocation);
        protected abstract TCartesianPoint GetLocation(TItem inItem);

        public override string[] GetSyntaxes() { return syntaxes; }
        protected override string GetSyntax(TItem inItem) { return syntaxes[0]; }

        /// <summary>
        /// Consumes one value after the base fields, using BindValue rather than a reference-value
        /// reader. Example: with ioPos = 2 after base.Read, the point reference is bound from
        /// Values[2] and ioPos ends at 3.
        /// </summary>
        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetLocation(inItem, b.Cast<TCartesianPoint>(v, s)));
            ioPos++;
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            //NOTE: we cannot really use yield-break, or otherwise the inner code will not executed.
            foreach (var item in base.GetReferencedItems(inItem))
                yield return item;

            // The location is the only item this level adds to the base list.
            yield return GetLocation(inItem);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            //NOTE: we cannot really use yield-break, or otherwise the inner code will not executed.
            foreach (var syntax in base.Write(writer, inItem))
                yield return syntax;

            //0   : <serial number>
            //1   : <label>
            yield return writer.GetReferenceSyntax(GetLocation(inItem));
        }
    }

    /// <summary>
    /// Concrete vertex point mapper; each override reads or writes one VertexPoint property.
    /// </summary>
    internal class VertexPointMapper : VertexPointBaseMapper<VertexPoint, CartesianPoint>
    {
        protected override void SetName(VertexPoint inItem, string inName) { inItem.Name = inName; }
        protected override void SetLocation(VertexPoint inItem, CartesianPoint inLocation) { inItem.Location = inLocation; }
        protected override string GetName(VertexPoint inItem) { return inItem.Name; }
        protected override CartesianPoint GetLocation(VertexPoint inItem) { return inItem.Location; }
    }
}
