/*
 * Maps the location reference shared by placement items. After the base attributes, Read takes one
 * value at ioPos and binds it as a cartesian point. GetReferencedItems adds the location, and
 * Write emits it as a reference. It declares no keyword of its own.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using SyntaxExt = GalriVo.RW.Express.Syntaxes.SyntaxExtensions;

namespace GalriVo.RW.Ifc.ItemMappers
{
    public abstract class IfcPlacementBaseMapper<TItem, TIfcCartesianPoint>
        : ItemMapper<TItem>
        where TItem             : class, new()
        where TIfcCartesianPoint : class
    {
        protected abstract void                  SetLocation (TItem inItem, TIfcCartesianPoint inLocation);
        protected abstract TIfcCartesianPoint GetLocation (TItem inItem);

        protected override void Read (string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read (inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            // One value is consumed here, so a derived Read that calls this first starts its own
            // attributes at the next position.
            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetLocation(inItem, b.Cast<TIfcCartesianPoint>(v, s)));
            ioPos++;
        }

        protected override IEnumerable <object> GetReferencedItems (TItem inItem)
        {
            foreach (object item in base.GetReferencedItems (inItem))
                yield return item;

            yield return GetLocation (inItem);
        }

        protected override IEnumerable <Syntax> Write (IExpressWriter writer, TItem inItem)
        {
            foreach (Syntax syntax in base.Write (writer, inItem))
                yield return syntax;

            yield return writer.GetReferenceSyntax<TIfcCartesianPoint> (GetLocation (inItem));
        }
    }
}
