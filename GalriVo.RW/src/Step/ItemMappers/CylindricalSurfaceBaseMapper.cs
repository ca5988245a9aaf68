/*
 * Maps CYLINDRICAL_SURFACE entities, whose only field beyond the elementary surface's name and
 * position is a radius. Read lets the base consume its fields, then reads the radius as a real
 * from the next position; Write emits it as a real after the base syntaxes.
 * CylindricalSurfaceMapper forwards the accessors to CylindricalSurface properties.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class CylindricalSurfaceBaseMapper<TItem, TAxis2Placement3D> : ElementarySurfaceMapper<TItem, TAxis2Placement3D>
        where TItem : class, new()
        where TAxis2Placement3D : class
    {
        private static readonly string[] syntaxes = { "CYLINDRICAL_SURFACE" };

        protected abstract void SetRadius(TItem inItem, double inRadius);
        protected abstract double GetRadius(TItem inItem);

        public override string[] GetSyntaxes() { return syntaxes; }
        protected override string GetSyntax(TItem inItem) { return syntaxes[0]; }

        /// <summary>
        /// The base must run first, or the radius would be read from a position holding base data.
        /// Example: if base.Read returns with ioPos = 2, the radius comes from Values[2] and ioPos
        /// ends at 3.
        /// </summary>
        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            SetRadius(inItem, inSyntaxList.Values[ioPos].GetRealValue());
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
        }
    }
    
    /// <summary>
    /// Concrete cylinder mapper; each override reads or writes one CylindricalSurface property.
    /// </summary>
    internal class CylindricalSurfaceMapper : CylindricalSurfaceBaseMapper<CylindricalSurface, Axis2Placement3D>
    {
        protected override void SetName(CylindricalSurface inItem, string inName) { inItem.Name = inName; }
        protected override void SetPosition(CylindricalSurface inItem, Axis2Placement3D inPosition) { inItem.Position = inPosition; }
        protected override void SetRadius(CylindricalSurface inItem, double inRadius) { inItem.Radius = inRadius; }

        protected override string GetName(CylindricalSurface inItem) { return inItem.Name; }
        protected override Axis2Placement3D GetPosition(CylindricalSurface inItem) { return inItem.Position; }
        protected override double GetRadius(CylindricalSurface inItem) { return inItem.Radius; }
    }
}
