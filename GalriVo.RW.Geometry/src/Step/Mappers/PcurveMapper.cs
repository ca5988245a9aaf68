/*
 * Reads a parametric curve into an intermediate RawPCurve that holds the name, basis surface and
 * definitional representation as plain properties. Once the base post-read step has run, the raw
 * item is converted with ToPCurve and the result is appended to the file's item list. The getters
 * keep reading from the raw object.
 */
using GalriVo.Geometry.Surfaces;
using GalriVo.RW.Geometry.Step.Items;

namespace GalriVo.RW.Geometry.Step.Mappers
{
    internal class PcurveMapper : GalriVo.RW.Step.ItemMappers.PcurveBaseMapper<GalriVo.RW.Geometry.Step.Items.RawPCurve, GalriVo.Geometry.Surfaces.Surface, GalriVo.RW.Geometry.Step.Items.DefinitionalRepresentation>
    {
        protected override void SetName(GalriVo.RW.Geometry.Step.Items.RawPCurve inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetBasisSurface(GalriVo.RW.Geometry.Step.Items.RawPCurve inItem, Surface inBasisSurface)
        {
            inItem.BasisSurface = inBasisSurface;
        }

        protected override void SetReferenceToCurve(GalriVo.RW.Geometry.Step.Items.RawPCurve inItem, GalriVo.RW.Geometry.Step.Items.DefinitionalRepresentation inReferenceToCurve)
        {
            inItem.ReferenceToCurve = inReferenceToCurve;
        }

        protected override void AfterReadingFileTyped(int inId, GalriVo.RW.Geometry.Step.Items.RawPCurve inItem, GalriVo.RW.Express.Syntaxes.IBinder inBinder, GalriVo.RW.Express.ExpressFile inFile)
        {
            base.AfterReadingFileTyped(inId, inItem, inBinder, inFile);
            // Each call adds one new converted object, so running this twice for the same item
            // would add two entries.
            inFile.Items.Add(inItem.ToPCurve());
        }


        protected override string GetName(GalriVo.RW.Geometry.Step.Items.RawPCurve inItem)
        {
            return inItem.Name;
        }

        protected override Surface GetBasisSurface(GalriVo.RW.Geometry.Step.Items.RawPCurve inItem)
        {
            return inItem.BasisSurface;
        }

        protected override GalriVo.RW.Geometry.Step.Items.DefinitionalRepresentation GetReferenceToCurve(GalriVo.RW.Geometry.Step.Items.RawPCurve inItem)
        {
            return inItem.ReferenceToCurve;
        }
    }
}
