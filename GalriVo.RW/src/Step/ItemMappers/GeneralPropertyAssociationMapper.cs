/*
 * Provides the concrete mapper for general property associations by implementing every hook of the
 * base mapper as direct property access on GeneralPropertyAssociation. The generic class lets
 * callers choose the base and derived definition types. The internal non-generic class fixes them
 * to GeneralProperty and DerivedPropertySelect and adds nothing else.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class GeneralPropertyAssociationMapper : GeneralPropertyAssociationMapper<GeneralProperty, DerivedPropertySelect>
    {
    }

    /// <summary>
    /// TItem is fixed to GeneralPropertyAssociation over the same two type parameters, so the
    /// values produced by the binder casts in the base Read are stored without further conversion.
    /// </summary>
    public class GeneralPropertyAssociationMapper<TGeneralProperty, TDerivedPropertySelect> : GeneralPropertyAssociationBaseMapper<GeneralPropertyAssociation<TGeneralProperty, TDerivedPropertySelect>, TGeneralProperty, TDerivedPropertySelect>
        where TGeneralProperty : class
        where TDerivedPropertySelect : class
    {
        /// <summary>
        /// The name hooks are declared above GeneralPropertyAssociationBaseMapper, which adds only
        /// the description and definition hooks.
        /// </summary>
        protected override void SetName(GeneralPropertyAssociation<TGeneralProperty, TDerivedPropertySelect> inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetDescription(GeneralPropertyAssociation<TGeneralProperty, TDerivedPropertySelect> inItem, string inDescription)
        {
            inItem.Description = inDescription;
        }

        protected override void SetBaseDefinition(GeneralPropertyAssociation<TGeneralProperty, TDerivedPropertySelect> inItem, TGeneralProperty inBaseDefinition)
        {
            inItem.BaseDefinition = inBaseDefinition;
        }

        protected override void SetDerivedDefinition(GeneralPropertyAssociation<TGeneralProperty, TDerivedPropertySelect> inItem, TDerivedPropertySelect inDerivedDefinition)
        {
            inItem.DerivedDefinition = inDerivedDefinition;
        }

        protected override string GetName(GeneralPropertyAssociation<TGeneralProperty, TDerivedPropertySelect> inItem)
        {
            return inItem.Name;
        }

        protected override string GetDescription(GeneralPropertyAssociation<TGeneralProperty, TDerivedPropertySelect> inItem)
        {
            return inItem.Description;
        }

        protected override TGeneralProperty GetBaseDefinition(GeneralPropertyAssociation<TGeneralProperty, TDerivedPropertySelect> inItem)
        {
            return inItem.BaseDefinition;
        }

        protected override TDerivedPropertySelect GetDerivedDefinition(GeneralPropertyAssociation<TGeneralProperty, TDerivedPropertySelect> inItem)
        {
            return inItem.DerivedDefinition;
        }
    }
}
