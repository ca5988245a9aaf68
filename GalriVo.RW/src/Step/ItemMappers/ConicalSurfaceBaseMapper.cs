/*
 * Maps CONICAL_SURFACE entities: the elementary surface base handles the name and the
 * Axis2Placement3D position, and this mapper adds two real values, radius then semi-angle. Read
 * takes them from consecutive positions after the base fields, and Write emits them in the same
 * order after the base syntaxes, so both directions agree by position. ConicalSurfaceMapper
 * supplies the accessors by forwarding to ConicalSurface properties.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class ConicalSurfaceBaseMapper<TItem, TAxis2Placement3D> : ElementarySurfaceMapper<TItem, TAxis2Placement3D>
        where TItem : class, new()
        where TAxis2Placement3D : class
    {
        private static readonly string[] syntaxes = { "CONICAL_SURFACE" };

        /// <summary>
        /// Radius and semi-angle are plain doubles, so unlike reference fields they go through no
        /// binder and are set directly during Read.
        /// </summary>
        protected abstract void SetRadius(TItem inItem, double inRadius);
        protected abstract void SetSemiAngle(TItem inItem, double inSemiAngle);
        protected abstract double GetRadius(TItem inItem);
        protected abstract double GetSemiAngle(TItem inItem);

        public override string[] GetSyntaxes() { return syntaxes; }
        protected override string GetSyntax(TItem inItem) { return syntaxes[0]; }

        /// <summary>
        /// Example: if base.Read leaves ioPos at 3, radius is read from Values[3], semi-angle from
        /// Values[4], and ioPos ends at 5 for any subclass that reads further.
        /// </summary>
        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            SetRadius(inItem, inSyntaxList.Values[ioPos].GetRealValue());
            ioPos++;
            SetSemiAngle(inItem, inSyntaxList.Values[ioPos].GetRealValue());
            ioPos++;
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            //NOTE: we cannot really use yield-break, or otherwise the inner code will not executed.
            foreach (var syntax in base.Write(writer, inItem))
                yield return syntax;

            //0   : <serial number>
            //1   : <label>
            //2   : <placement>
            yield return writer.GetRealSyntax(GetRadius(inItem));
            // Semi-angle follows radius, the order Read consumes them; swapping these would
            // exchange the two values on a round trip.
            yield return writer.GetRealSyntax(GetSemiAngle(inItem));
        }
    }
    
    /// <summary>
    /// Concrete cone mapper; each override reads or writes one ConicalSurface property.
    /// </summary>
    internal class ConicalSurfaceMapper : ConicalSurfaceBaseMapper<ConicalSurface, Axis2Placement3D>
    {
        protected override void SetName(ConicalSurface inItem, string inName) { inItem.Name = inName; }
        protected override void SetPosition(ConicalSurface inItem, Axis2Placement3D inPosition) { inItem.Position = inPosition; }
        protected override void SetRadius(ConicalSurface inItem, double inRadius) { inItem.Radius = inRadius; }
        protected override void SetSemiAngle(ConicalSurface inItem, double inSemiAngle) { inItem.SemiAngle = inSemiAngle; }

        protected override string GetName(ConicalSurface inItem) { return inItem.Name; }
        protected override Axis2Placement3D GetPosition(ConicalSurface inItem) { return inItem.Position; }
        protected override double GetRadius(ConicalSurface inItem) { return inItem.Radius; }
        protected override double GetSemiAngle(ConicalSurface inItem) { return inItem.SemiAngle; }
    }
}
