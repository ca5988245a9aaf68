/*
 * Maps IFC geometric representation sub-contexts onto the generic
 * IfcGeometricRepresentationSubContext. It is closed over frames, unit vectors, the full context
 * type for the parent, and IfcGeometricProjectionEnum for the target view. It repeats the six
 * context attributes handled by the context mapper and adds the parent context, target scale,
 * target view and a user defined view name. Every override passes one attribute straight to or
 * from one property of the item; setters store values and getters return them for writing.
 */
using GalriVo.Geometry;
using GalriVo.RW.Ifc.Items;
using GalriVo.RW.Ifc.ItemMappers;

namespace GalriVo.RW.Geometry.Ifc.Mappers
{
    internal class IfcGeometricRepresentationSubContextMapper : IfcGeometricRepresentationSubContextBaseMapper<IfcGeometricRepresentationSubContext<AssociativeFrameRef, UnitVectorRef, IfcGeometricRepresentationContext<AssociativeFrameRef, UnitVectorRef>>, AssociativeFrameRef, UnitVectorRef, IfcGeometricRepresentationContext<AssociativeFrameRef, UnitVectorRef>, IfcGeometricProjectionEnum>
    {
        /// <summary>
        /// The first six setter and getter pairs mirror the context mapper one for one. A change to
        /// how one of those attributes is stored there needs the same change here to keep both
        /// mappers consistent.
        /// </summary>
        protected override void SetContextIdentifier(IfcGeometricRepresentationSubContext<AssociativeFrameRef, UnitVectorRef, IfcGeometricRepresentationContext<AssociativeFrameRef, UnitVectorRef>> inItem, string inContextIdentifier)
        {
            inItem.ContextIdentifier = inContextIdentifier;
        }

        protected override void SetContextType(IfcGeometricRepresentationSubContext<AssociativeFrameRef, UnitVectorRef, IfcGeometricRepresentationContext<AssociativeFrameRef, UnitVectorRef>> inItem, string inContextType)
        {
            inItem.ContextType = inContextType;
        }

        protected override void SetCoordinateSpaceDimension(IfcGeometricRepresentationSubContext<AssociativeFrameRef, UnitVectorRef, IfcGeometricRepresentationContext<AssociativeFrameRef, UnitVectorRef>> inItem, int inCoordinateSpaceDimension)
        {
            // Narrowed from int to the short property, as in the context mapper. IFC dimension
            // counts of 1 to 3 fit well within that range.
            inItem.CoordinateSpaceDimension = (short)inCoordinateSpaceDimension;
        }

        protected override void SetPrecision(IfcGeometricRepresentationSubContext<AssociativeFrameRef, UnitVectorRef, IfcGeometricRepresentationContext<AssociativeFrameRef, UnitVectorRef>> inItem, double? inPrecision)
        {
            // Precision is optional, so a null value means none was given and is stored as null.
            inItem.Precision = inPrecision;
        }

        protected override void SetWorldCoordinateSystem(IfcGeometricRepresentationSubContext<AssociativeFrameRef, UnitVectorRef, IfcGeometricRepresentationContext<AssociativeFrameRef, UnitVectorRef>> inItem, AssociativeFrameRef inWorldCoordinateSystem)
        {
            // Stores the frame reference as given, with no check that it is present.
            inItem.WorldCoordinateSystem = inWorldCoordinateSystem;
        }

        protected override void SetTrueNorth(IfcGeometricRepresentationSubContext<AssociativeFrameRef, UnitVectorRef, IfcGeometricRepresentationContext<AssociativeFrameRef, UnitVectorRef>> inItem, UnitVectorRef inTrueNorth)
        {
            // True north is optional, and a null reference is stored as given.
            inItem.TrueNorth = inTrueNorth;
        }

        protected override void SetParentContext(IfcGeometricRepresentationSubContext<AssociativeFrameRef, UnitVectorRef, IfcGeometricRepresentationContext<AssociativeFrameRef, UnitVectorRef>> inItem, IfcGeometricRepresentationContext<AssociativeFrameRef, UnitVectorRef> inParentContext)
        {
            // Links this sub-context to the context it refines. The stored reference is what
            // GetParentContext hands back when writing.
            inItem.ParentContext = inParentContext;
        }

        protected override void SetTargetScale(IfcGeometricRepresentationSubContext<AssociativeFrameRef, UnitVectorRef, IfcGeometricRepresentationContext<AssociativeFrameRef, UnitVectorRef>> inItem, double? inTargetScale)
        {
            // Target scale is optional, so a null value is kept as null and not turned into a
            // default scale.
            inItem.TargetScale = inTargetScale;
        }

        protected override void SetTargetView(IfcGeometricRepresentationSubContext<AssociativeFrameRef, UnitVectorRef, IfcGeometricRepresentationContext<AssociativeFrameRef, UnitVectorRef>> inItem, IfcGeometricProjectionEnum inTargetView)
        {
            // Stores the projection value as read. A user defined view label, if any, is held
            // separately through SetUserDefinedTargetView.
            inItem.TargetView = inTargetView;
        }

        protected override void SetUserDefinedTargetView(IfcGeometricRepresentationSubContext<AssociativeFrameRef, UnitVectorRef, IfcGeometricRepresentationContext<AssociativeFrameRef, UnitVectorRef>> inItem, string inUserDefinedTargetView)
        {
            // Free text naming the view, kept apart from the enum value stored by SetTargetView.
            inItem.UserDefinedTargetView = inUserDefinedTargetView;
        }
        protected override string GetContextIdentifier(IfcGeometricRepresentationSubContext<AssociativeFrameRef, UnitVectorRef, IfcGeometricRepresentationContext<AssociativeFrameRef, UnitVectorRef>> inItem)
        {
            return inItem.ContextIdentifier;
        }

        protected override string GetContextType(IfcGeometricRepresentationSubContext<AssociativeFrameRef, UnitVectorRef, IfcGeometricRepresentationContext<AssociativeFrameRef, UnitVectorRef>> inItem)
        {
            return inItem.ContextType;
        }

        protected override int GetCoordinateSpaceDimension(IfcGeometricRepresentationSubContext<AssociativeFrameRef, UnitVectorRef, IfcGeometricRepresentationContext<AssociativeFrameRef, UnitVectorRef>> inItem)
        {
            // Widens the stored short back to int for the writer.
            return inItem.CoordinateSpaceDimension;
        }

        protected override double? GetPrecision(IfcGeometricRepresentationSubContext<AssociativeFrameRef, UnitVectorRef, IfcGeometricRepresentationContext<AssociativeFrameRef, UnitVectorRef>> inItem)
        {
            // Passes a null precision through unchanged.
            return inItem.Precision;
        }

        protected override AssociativeFrameRef GetWorldCoordinateSystem(IfcGeometricRepresentationSubContext<AssociativeFrameRef, UnitVectorRef, IfcGeometricRepresentationContext<AssociativeFrameRef, UnitVectorRef>> inItem)
        {
            return inItem.WorldCoordinateSystem;
        }

        protected override UnitVectorRef GetTrueNorth(IfcGeometricRepresentationSubContext<AssociativeFrameRef, UnitVectorRef, IfcGeometricRepresentationContext<AssociativeFrameRef, UnitVectorRef>> inItem)
        {
            return inItem.TrueNorth;
        }

        protected override IfcGeometricRepresentationContext<AssociativeFrameRef, UnitVectorRef> GetParentContext(IfcGeometricRepresentationSubContext<AssociativeFrameRef, UnitVectorRef, IfcGeometricRepresentationContext<AssociativeFrameRef, UnitVectorRef>> inItem)
        {
            // Returns the parent context reference exactly as it was stored by SetParentContext.
            return inItem.ParentContext;
        }

        protected override double? GetTargetScale(IfcGeometricRepresentationSubContext<AssociativeFrameRef, UnitVectorRef, IfcGeometricRepresentationContext<AssociativeFrameRef, UnitVectorRef>> inItem)
        {
            // Passes a null scale through unchanged.
            return inItem.TargetScale;
        }

        protected override IfcGeometricProjectionEnum GetTargetView(IfcGeometricRepresentationSubContext<AssociativeFrameRef, UnitVectorRef, IfcGeometricRepresentationContext<AssociativeFrameRef, UnitVectorRef>> inItem)
        {
            // Returns the enum as stored, with no translation between the item's value and the
            // file's value.
            return inItem.TargetView;
        }

        protected override string GetUserDefinedTargetView(IfcGeometricRepresentationSubContext<AssociativeFrameRef, UnitVectorRef, IfcGeometricRepresentationContext<AssociativeFrameRef, UnitVectorRef>> inItem)
        {
            // Unlike the other getters, this one uses null-conditional access, so a null item
            // yields null here instead of throwing.
            return inItem?.UserDefinedTargetView;
        }
    }
}
