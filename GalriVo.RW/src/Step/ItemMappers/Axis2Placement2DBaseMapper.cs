/*
 * Reads and writes AXIS2_PLACEMENT_2D records for any item type that supplies location and
 * reference-direction accessors. Read, GetReferencedItems and Write each delegate to the base
 * mapper first and then handle the two attributes this level adds. The order must match in all
 * three: location, then ref_direction.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class Axis2Placement2DBaseMapper<TItem, TCartesianPoint, TDirection> : Axis2PlacementMapper<TItem, TCartesianPoint, TDirection>
        where TItem : class, new()
        where TCartesianPoint : class
        where TDirection : class
    {
        private static readonly string[] syntaxes = { "AXIS2_PLACEMENT_2D" };

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            // Both references are set through BindValue callbacks, so a setter may run only once
            // the referenced record is resolved. ioPos still advances at once, one slot per
            // attribute.
            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetLocation(inItem, b.Cast<TCartesianPoint>(v, s))); ioPos++;
            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetRefDirection(inItem, b.Cast<TDirection>(v, s))); ioPos++;

        }

        /// <summary>
        /// Yields the location and the direction even when either is null.
        /// </summary>
        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var o in base.GetReferencedItems(inItem))
                yield return o;
            yield return GetLocation(inItem);
            yield return GetRefDirection(inItem);
        }

        /// <summary>
        /// Emits the two reference syntaxes in the same order in which Read consumes them.
        /// </summary>
        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var o in base.Write(writer, inItem))
                yield return o;

            yield return writer.GetReferenceSyntax<TCartesianPoint>(GetLocation(inItem));
            yield return writer.GetReferenceSyntax<TDirection>(GetRefDirection(inItem));
        }
    }
}
