/*
 * Maps AXIS2_PLACEMENT_3D entities between parsed Express syntax and typed items, building on the
 * placement base mapper, which supplies the location and reference-direction accessors this code
 * calls without declaring. Read lets the base consume its leading values first, then takes three
 * positional values: a required location reference and two optional direction references, the axis
 * and then the reference direction. GetReferencedItems and Write emit location, axis and reference
 * direction in that same order, so reading and writing stay aligned by position. The file also
 * holds a concrete 2D placement mapper that only routes accessors to Axis2Placement2D properties.
 */
using System.Collections.Generic;
using System.Linq;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class Axis2Placement3DBaseMapper<TItem, TCartesianPoint, TDirection> : Axis2PlacementMapper<TItem, TCartesianPoint, TDirection>
        where TItem : class, new()
        where TCartesianPoint : class
        where TDirection : class
    {
        /// <summary>
        /// Holds the single keyword; GetSyntaxes exposes it and GetSyntax returns it for every item
        /// written.
        /// </summary>
        private static readonly string[] syntaxes = { "AXIS2_PLACEMENT_3D" };

        /// <summary>
        /// The axis is the only accessor pair added at this level; location and reference direction
        /// come from the base mapper.
        /// </summary>
        protected abstract void SetAxis(TItem inItem, TDirection inAxis);
        protected abstract TDirection GetAxis(TItem inItem);

        public override string[] GetSyntaxes() { return syntaxes; }
        protected override string GetSyntax(TItem inItem) { return syntaxes[0]; }

        /// <summary>
        /// Relies on base.Read leaving ioPos at the first value after the inherited fields, and
        /// each step advances ioPos by one even when an optional value is absent, so later
        /// positions stay fixed. Example: if base.Read returns with ioPos = 2, location comes from
        /// Values[2], axis from Values[3], reference direction from Values[4], and ioPos ends at 5.
        /// </summary>
        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            // Location is read with GetReferenceValue, not the optional variant; the setter is
            // passed as a callback that receives the binder and casts the resolved value to
            // TCartesianPoint.
            inSyntaxList.Values[ioPos].GetReferenceValue(inBinder, (b, v, s) => SetLocation(inItem, b.Cast<TCartesianPoint>(v, s)));
            ioPos++;
            // The out flag telling whether the optional axis was present is discarded, so an
            // absent axis simply leaves SetAxis uncalled by this step.
            inSyntaxList.Values[ioPos].GetOptionalReferenceValue(inBinder, (b, v, s) => SetAxis(inItem, b.Cast<TDirection>(v, s)), out bool _);
            ioPos++;
            inSyntaxList.Values[ioPos].GetOptionalReferenceValue(inBinder, (b, v, s) => SetRefDirection(inItem, b.Cast<TDirection>(v, s)), out bool _);
            ioPos++;
        }

        /// <summary>
        /// Yields the base items first, then the three placement references in the order Read
        /// consumed them.
        /// </summary>
        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            //NOTE: we cannot really use yield-break, or otherwise the inner code will not executed.
            foreach (var item in base.GetReferencedItems(inItem))
                yield return item;

            yield return GetLocation(inItem);
            yield return GetAxis(inItem);
            yield return GetRefDirection(inItem);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            //NOTE: we cannot really use yield-break, or otherwise the inner code will not executed.
            foreach (var syntax in base.Write(writer, inItem))
                yield return syntax;

            //0   : <serial number>
            //1   : <label>
            yield return writer.GetReferenceSyntax(GetLocation(inItem));
            yield return writer.GetReferenceSyntax(GetAxis(inItem));
            yield return writer.GetReferenceSyntax(GetRefDirection(inItem));
        }
    }
    
    /// <summary>
    /// Concrete 2D placement mapper; each override reads or writes one Axis2Placement2D property.
    /// </summary>
    internal class Axis2Placement2DMapper : Axis2Placement2DBaseMapper<Axis2Placement2D, CartesianPoint, Direction>
    {
        protected override void SetName(Axis2Placement2D inItem, string inName) { inItem.Name = inName; }
        protected override void SetLocation(Axis2Placement2D inItem, CartesianPoint inLocation) { inItem.Location = inLocation; }
        protected override void SetRefDirection(Axis2Placement2D inItem, Direction inRefDirection) { inItem.RefDirection = inRefDirection; }

        protected override string GetName(Axis2Placement2D inItem) { return inItem.Name; }
        protected override CartesianPoint GetLocation(Axis2Placement2D inItem) { return inItem.Location; }
        protected override Direction GetRefDirection(Axis2Placement2D inItem) { return inItem.RefDirection; }
    }
}
