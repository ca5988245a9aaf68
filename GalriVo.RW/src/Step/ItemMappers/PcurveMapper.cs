/*
 * Closes the pcurve mapping over concrete types. The basis is a Surface, and the curve is a
 * definitional representation of RepresentationItem items in a RepresentationContext. Each
 * accessor reads or writes the matching item property directly.
 */
namespace GalriVo.RW.Step.ItemMappers
{
    using GalriVo.RW.Step.Items;

    internal class PcurveMapper : PcurveBaseMapper<Pcurve<DefinitionalRepresentation<RepresentationItem, RepresentationContext>>, Surface, DefinitionalRepresentation<RepresentationItem, RepresentationContext>>
    {
        protected override void SetName(Pcurve<DefinitionalRepresentation<RepresentationItem, RepresentationContext>> inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetBasisSurface(Pcurve<DefinitionalRepresentation<RepresentationItem, RepresentationContext>> inItem, Surface inBasisSurface)
        {
            inItem.BasisSurface = inBasisSurface;
        }
        
        /// <summary>
        /// Set only from the binder callback in the base Read, after the value has been cast to
        /// this representation type.
        /// </summary>
        protected override void SetReferenceToCurve(Pcurve<DefinitionalRepresentation<RepresentationItem, RepresentationContext>> inItem, DefinitionalRepresentation<RepresentationItem, RepresentationContext> inReferenceToCurve)
        {
            inItem.ReferenceToCurve = inReferenceToCurve;
        }
                
        /// <summary>
        /// The name goes through the inherited curve mapping, not the pcurve steps, which handle
        /// only the surface and the curve reference.
        /// </summary>
        protected override string GetName(Pcurve<DefinitionalRepresentation<RepresentationItem, RepresentationContext>> inItem)
        {
            return inItem.Name;
        }

        protected override Surface GetBasisSurface(Pcurve<DefinitionalRepresentation<RepresentationItem, RepresentationContext>> inItem)
        {
            return inItem.BasisSurface;
        }
        
        protected override DefinitionalRepresentation<RepresentationItem, RepresentationContext> GetReferenceToCurve(Pcurve<DefinitionalRepresentation<RepresentationItem, RepresentationContext>> inItem)
        {
            return inItem.ReferenceToCurve;
        }
    }
}
