/*
 * Closes the generic sub-context mapper over the concrete item classes, so sub-contexts are read
 * into and written from IfcGeometricRepresentationSubContext instances. Each override copies one
 * attribute between an item property and the base mappers, which own the read and write order. The
 * alias above fixes the parent context type to the geometric representation context over the same
 * placement and direction types.
 */
namespace GalriVo.RW.Ifc.ItemMappers
{
    using Express;
    using Express.Syntaxes;
    using Items;
    using IfcGeometricRepresentationSubContext = Items.IfcGeometricRepresentationSubContext<Items.IfcAxis2Placement, Items.IfcDirection, Items.IfcGeometricRepresentationContext<Items.IfcAxis2Placement, Items.IfcDirection>>;

    internal class IfcGeometricRepresentationSubContextMapper : IfcGeometricRepresentationSubContextBaseMapper<IfcGeometricRepresentationSubContext, IfcAxis2Placement, IfcDirection, IfcGeometricRepresentationContext<IfcAxis2Placement, IfcDirection>, IfcGeometricProjectionEnum>
    {
        protected override void SetContextIdentifier(IfcGeometricRepresentationSubContext inItem, string inContextIdentifier)
        {
            inItem.ContextIdentifier = inContextIdentifier;
        }

        protected override void SetContextType(IfcGeometricRepresentationSubContext inItem, string inContextType)
        {
            inItem.ContextType = inContextType;
        }

        protected override void SetCoordinateSpaceDimension(IfcGeometricRepresentationSubContext inItem, int inCoordinateSpaceDimension)
        {
            // The item stores the dimension as a short, so the int from the base mapper is
            // narrowed here; for a 3D context, 3 is stored as short 3 and
            // GetCoordinateSpaceDimension widens it back to int 3.
            inItem.CoordinateSpaceDimension = (short) inCoordinateSpaceDimension;
        }

        protected override void SetPrecision(IfcGeometricRepresentationSubContext inItem, double? inPrecision)
        {
            inItem.Precision = inPrecision;
        }

        protected override void SetWorldCoordinateSystem(IfcGeometricRepresentationSubContext inItem, IfcAxis2Placement inWorldCoordinateSystem)
        {
            inItem.WorldCoordinateSystem = inWorldCoordinateSystem;
        }

        protected override void SetTrueNorth(IfcGeometricRepresentationSubContext inItem, IfcDirection inTrueNorth)
        {
            inItem.TrueNorth = inTrueNorth;
        }

        protected override void SetParentContext(IfcGeometricRepresentationSubContext inItem, IfcGeometricRepresentationContext<IfcAxis2Placement, IfcDirection> inParentContext)
        {
            // The parent is stored as its concrete generic context type, and the base mapper casts
            // the bound value to this type before calling here.
            inItem.ParentContext = inParentContext;
        }

        protected override void SetTargetScale(IfcGeometricRepresentationSubContext inItem, double? inTargetScale)
        {
            // A null scale passes through unchanged, so GetTargetScale returns null and Write
            // hands it to the optional real form.
            inItem.TargetScale = inTargetScale;
        }

        protected override void SetTargetView(IfcGeometricRepresentationSubContext inItem, IfcGeometricProjectionEnum inTargetView)
        {
            inItem.TargetView = inTargetView;
        }

        protected override void SetUserDefinedTargetView(IfcGeometricRepresentationSubContext inItem, string inUserDefinedTargetView)
        {
            inItem.UserDefinedTargetView = inUserDefinedTargetView;
        }

        protected override string GetContextIdentifier(IfcGeometricRepresentationSubContext inItem)
        {
            return inItem.ContextIdentifier;
        }

        protected override string GetContextType(IfcGeometricRepresentationSubContext inItem)
        {
            return inItem.ContextType;
        }

        protected override int GetCoordinateSpaceDimension(IfcGeometricRepresentationSubContext inItem)
        {
            return inItem.CoordinateSpaceDimension;
        }

        protected override double? GetPrecision(IfcGeometricRepresentationSubContext inItem)
        {
            return inItem.Precision;
        }

        protected override IfcAxis2Placement GetWorldCoordinateSystem(IfcGeometricRepresentationSubContext inItem)
        {
            return inItem.WorldCoordinateSystem;
        }

        protected override IfcDirection GetTrueNorth(IfcGeometricRepresentationSubContext inItem)
        {
            return inItem.TrueNorth;
        }

        protected override IfcGeometricRepresentationContext<IfcAxis2Placement, IfcDirection> GetParentContext(IfcGeometricRepresentationSubContext inItem)
        {
            return inItem.ParentContext;
        }

        protected override double? GetTargetScale(IfcGeometricRepresentationSubContext inItem)
        {
            return inItem.TargetScale;
        }

        protected override IfcGeometricProjectionEnum GetTargetView(IfcGeometricRepresentationSubContext inItem)
        {
            return inItem.TargetView;
        }

        protected override string GetUserDefinedTargetView(IfcGeometricRepresentationSubContext inItem)
        {
            // The null-conditional access makes a null item yield null instead of throwing; the
            // other getters dereference inItem directly.
            return inItem?.UserDefinedTargetView;
        }
    }
}
