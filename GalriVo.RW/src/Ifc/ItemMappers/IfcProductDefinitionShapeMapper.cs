/*
 * Binds the product definition shape mapper to the IfcProductDefinitionShape item class, each
 * override reading or writing one property. The representation type passes straight through to the
 * item, so one mapper serves any representation class.
 */
using System.Collections.Generic;
using GalriVo.RW.Ifc.Items;

namespace GalriVo.RW.Ifc.ItemMappers
{
    /// <summary>
    /// プロダクト定義の形状に関するクラス
    /// </summary>
    /// <typeparam name="TIfcRepresentation">Representation</typeparam>
    public class IfcProductDefinitionShapeMapper<TIfcRepresentation> : IfcProductDefinitionShapeBaseMapper<IfcProductDefinitionShape<TIfcRepresentation>, TIfcRepresentation>
    where TIfcRepresentation : class
    {
        protected override void SetName(IfcProductDefinitionShape<TIfcRepresentation> inItem, string inName) => inItem.Name = inName;
        protected override void SetDescription(IfcProductDefinitionShape<TIfcRepresentation> inItem, string inDescription) => inItem.Description = inDescription;

        protected override void SetRepresentations(IfcProductDefinitionShape<TIfcRepresentation> inItem, List<TIfcRepresentation> inRepresentations)
            => inItem.Representations = inRepresentations;

        /// <summary>
        /// Writes into an existing slot, so it only works after SetRepresentations has installed a
        /// list with at least inIndix + 1 entries; a shorter list makes the indexer throw.
        /// </summary>
        protected override void SetRepresentation(IfcProductDefinitionShape<TIfcRepresentation> inItem, int inIndix, TIfcRepresentation inRepresentation)
            => inItem.Representations[inIndix] = inRepresentation;

        protected override string GetName(IfcProductDefinitionShape<TIfcRepresentation> inItem) => inItem.Name;
        protected override string GetDescription(IfcProductDefinitionShape<TIfcRepresentation> inItem) => inItem.Description;

        protected override List<TIfcRepresentation> GetRepresentations(IfcProductDefinitionShape<TIfcRepresentation> inItem)
            => inItem.Representations;
    }
}
