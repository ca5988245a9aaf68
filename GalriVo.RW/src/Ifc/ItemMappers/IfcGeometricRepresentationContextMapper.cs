/*
 * Concrete mapper for IfcGeometricRepresentationContext closed over IfcAxis2Placement and
 * IfcDirection. It implements the abstract getters and setters that its generic base mapper
 * declares, each by direct access to one property of the item. Context identifier, context type,
 * precision, world coordinate system and true north are all nullable here, so absent values pass
 * through as null.
 */
#nullable enable

using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Ifc.Items;

namespace GalriVo.RW.Ifc.ItemMappers
{
    /// <summary>
    /// Представляет класс сопоставления элементов объекта <see cref="IfcGeometricRepresentationContext{TIfcAxis2Placement, TIfcDirection}"/>.
    /// </summary>
    /// <seealso cref="IfcGeometricRepresentationContextBaseMapper{TItem, TIfcAxis2Placement, TIfcDirection}" />
    internal class IfcGeometricRepresentationContextMapper : IfcGeometricRepresentationContextBaseMapper<IfcGeometricRepresentationContext<IfcAxis2Placement, IfcDirection>, IfcAxis2Placement, IfcDirection>
    {
        protected override void SetContextIdentifier(IfcGeometricRepresentationContext<IfcAxis2Placement, IfcDirection> inItem, string? inContextIdentifier)
        {
            inItem.ContextIdentifier = inContextIdentifier;
        }

        protected override void SetContextType(IfcGeometricRepresentationContext<IfcAxis2Placement, IfcDirection> inItem, string? inContextType)
        {
            inItem.ContextType = inContextType;
        }

        /// <summary>
        /// The incoming int is narrowed to short with a plain cast; in an unchecked context a value
        /// outside the short range wraps instead of failing, for example 70000 becomes 4464.
        /// </summary>
        protected override void SetCoordinateSpaceDimension(IfcGeometricRepresentationContext<IfcAxis2Placement, IfcDirection> inItem, int inCoordinateSpaceDimension)
        {
            inItem.CoordinateSpaceDimension = (short)inCoordinateSpaceDimension;
        }

        /// <summary>
        /// Precision stays a double? end to end, so a missing precision is kept as null rather than
        /// turned into zero.
        /// </summary>
        protected override void SetPrecision(IfcGeometricRepresentationContext<IfcAxis2Placement, IfcDirection> inItem, double? inPrecision)
        {
            inItem.Precision = inPrecision;
        }

        /// <summary>
        /// World coordinate system and true north are references to other items and may be null;
        /// both are stored exactly as given.
        /// </summary>
        protected override void SetWorldCoordinateSystem(IfcGeometricRepresentationContext<IfcAxis2Placement, IfcDirection> inItem, IfcAxis2Placement? inWorldCoordinateSystem)
        {
            inItem.WorldCoordinateSystem = inWorldCoordinateSystem;
        }

        protected override void SetTrueNorth(IfcGeometricRepresentationContext<IfcAxis2Placement, IfcDirection> inItem, IfcDirection? inTrueNorth)
        {
            inItem.TrueNorth = inTrueNorth;
        }

        protected override string? GetContextIdentifier(IfcGeometricRepresentationContext<IfcAxis2Placement, IfcDirection> inItem)
        {
            return inItem.ContextIdentifier;
        }

        protected override string? GetContextType(IfcGeometricRepresentationContext<IfcAxis2Placement, IfcDirection> inItem)
        {
            return inItem.ContextType;
        }

        /// <summary>
        /// The stored short widens back to int here, so any value that survived the setter's cast
        /// comes back unchanged, for example 3 in, 3 out.
        /// </summary>
        protected override int GetCoordinateSpaceDimension(IfcGeometricRepresentationContext<IfcAxis2Placement, IfcDirection> inItem)
        {
            return inItem.CoordinateSpaceDimension;
        }

        protected override double? GetPrecision(IfcGeometricRepresentationContext<IfcAxis2Placement, IfcDirection> inItem)
        {
            return inItem.Precision;
        }

        protected override IfcAxis2Placement? GetWorldCoordinateSystem(IfcGeometricRepresentationContext<IfcAxis2Placement, IfcDirection> inItem)
        {
            return inItem.WorldCoordinateSystem;
        }

        protected override IfcDirection? GetTrueNorth(IfcGeometricRepresentationContext<IfcAxis2Placement, IfcDirection> inItem)
        {
            return inItem.TrueNorth;
        }
    }
}
