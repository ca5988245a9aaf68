/*
 * Converts a parsed parametric curve into a PCurve by copying its name and basis surface and
 * taking the curve from the referenced definitional representation.
 */
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Surfaces;

namespace GalriVo.RW.Geometry.Step.Items
{
    internal class RawPCurve
    {
        public string               Name            { get; set; }
        public Surface              BasisSurface    { get; set; }
        public DefinitionalRepresentation ReferenceToCurve { get; set; }
        
        public PCurve ToPCurve()
        {
            // Only the first item of the referenced representation is used; `as` yields null when
            // that item is not a Curve, and the PCurve then gets a null curve.
            var geomCurveList = ReferenceToCurve.Rep.Items[0] as Curve;

            PCurve outPCurve = new PCurve();
            outPCurve.SetUserNameRaw(Name);
            outPCurve.SetBasisSurfaceRaw(BasisSurface);
            outPCurve.SetCurveRaw(geomCurveList);
            return outPCurve;
        }
    }
}
