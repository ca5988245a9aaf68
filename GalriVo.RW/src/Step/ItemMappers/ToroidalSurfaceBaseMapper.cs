/*
 * Maps TOROIDAL_SURFACE entities: after the elementary surface base handles name and
 * Axis2Placement3D position, it reads and writes two reals, major radius then minor radius, at
 * consecutive positions. Read and Write use the same order, so a written item reads back with each
 * radius in its own field. ToroidalSurfaceMapper forwards all accessors to ToroidalSurface
 * properties.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class ToroidalSurfaceBaseMapper<TItem, TAxis2Placement3D> : ElementarySurfaceMapper<TItem, TAxis2Placement3D>
        where TItem : class, new()
        where TAxis2Placement3D : class
    {
        private static readonly string[] syntaxes = { "TOROIDAL_SURFACE" };

        /// <summary>
        /// Both radii are doubles set straight from the syntax values; nothing here relates the
        /// major radius to the minor one.
        /// </summary>
        protected abstract void SetMajorRadius(TItem inItem, double inMajorRadius);
        protected abstract void SetMinorRadius(TItem inItem, double inMinorRadius);
        protected abstract double GetMajorRadius(TItem inItem);
        protected abstract double GetMinorRadius(TItem inItem);

        public override string[] GetSyntaxes() { return syntaxes; }
        protected override string GetSyntax(TItem inItem) { return syntaxes[0]; }

        /// <summary>
        /// Example: if base.Read leaves ioPos at 2, the major radius comes from Values[2], the
        /// minor from Values[3], and ioPos ends at 4.
        /// </summary>
        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            SetMajorRadius(inItem, inSyntaxList.Values[ioPos].GetRealValue());
            ioPos++;
            SetMinorRadius(inItem, inSyntaxList.Values[ioPos].GetRealValue());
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
            yield return writer.GetRealSyntax(GetMajorRadius(inItem));
            // Minor radius comes after major, matching Read; swapping them would exchange the
            // radii on reading back.
            yield return writer.GetRealSyntax(GetMinorRadius(inItem));
        }
    }
    
    /// <summary>
    /// Concrete torus mapper; each override reads or writes one ToroidalSurface property.
    /// </summary>
    internal class ToroidalSurfaceMapper : ToroidalSurfaceBaseMapper<ToroidalSurface, Axis2Placement3D>
    {
        protected override void SetName(ToroidalSurface inItem, string inName) { inItem.Name = inName; }
        protected override void SetPosition(ToroidalSurface inItem, Axis2Placement3D inPosition) { inItem.Position = inPosition; }
        protected override void SetMajorRadius(ToroidalSurface inItem, double inMajorRadius) { inItem.MajorRadius = inMajorRadius; }
        protected override void SetMinorRadius(ToroidalSurface inItem, double inMinorRadius) { inItem.MinorRadius = inMinorRadius; }

        protected override string GetName(ToroidalSurface inItem) { return inItem.Name; }
        protected override Axis2Placement3D GetPosition(ToroidalSurface inItem) { return inItem.Position; }
        protected override double GetMajorRadius(ToroidalSurface inItem) { return inItem.MajorRadius; }
        protected override double GetMinorRadius(ToroidalSurface inItem) { return inItem.MinorRadius; }
    }
}
