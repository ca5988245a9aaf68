/*
 * Maps IFC geometric representation contexts onto the generic IfcGeometricRepresentationContext,
 * closed over frames for the world coordinate system and unit vectors for true north. Each
 * attribute has a setter that stores a value on the item and a getter that returns it. Every
 * override passes the value straight to or from the matching property, with no checks or
 * conversions except the width of the dimension count.
 */
using GalriVo.Geometry;
using GalriVo.RW.Ifc.Items;
using GalriVo.RW.Ifc.ItemMappers;

namespace GalriVo.RW.Geometry.Ifc.Mappers
{
    internal class IfcGeometricRepresentationContextMapper : IfcGeometricRepresentationContextBaseMapper<IfcGeometricRepresentationContext<AssociativeFrameRef, UnitVectorRef>, AssociativeFrameRef, UnitVectorRef>
    {
        protected override void SetContextIdentifier(IfcGeometricRepresentationContext<AssociativeFrameRef, UnitVectorRef> inItem, string inContextIdentifier)
        {
            // Identifier and type are free text and are stored as given, without trimming or
            // validation.
            inItem.ContextIdentifier = inContextIdentifier;
        }

        protected override void SetContextType(IfcGeometricRepresentationContext<AssociativeFrameRef, UnitVectorRef> inItem, string inContextType)
        {
            inItem.ContextType = inContextType;
        }

        protected override void SetCoordinateSpaceDimension(IfcGeometricRepresentationContext<AssociativeFrameRef, UnitVectorRef> inItem, int inCoordinateSpaceDimension)
        {
            // The property is a short, so the int from the file is narrowed here. IFC limits this
            // count to 1 to 3, which fits easily.
            inItem.CoordinateSpaceDimension = (short)inCoordinateSpaceDimension;
        }

        protected override void SetPrecision(IfcGeometricRepresentationContext<AssociativeFrameRef, UnitVectorRef> inItem, double? inPrecision)
        {
            // Precision is optional in IFC, so a null value is kept as null rather than replaced
            // by a default.
            inItem.Precision = inPrecision;
        }

        protected override void SetWorldCoordinateSystem(IfcGeometricRepresentationContext<AssociativeFrameRef, UnitVectorRef> inItem, AssociativeFrameRef inWorldCoordinateSystem)
        {
            inItem.WorldCoordinateSystem = inWorldCoordinateSystem;
        }

        protected override void SetTrueNorth(IfcGeometricRepresentationContext<AssociativeFrameRef, UnitVectorRef> inItem, UnitVectorRef inTrueNorth)
        {
            // True north is optional, and a null reference is stored as given.
            inItem.TrueNorth = inTrueNorth;
        }

        protected override string GetContextIdentifier(IfcGeometricRepresentationContext<AssociativeFrameRef, UnitVectorRef> inItem)
        {
            return inItem.ContextIdentifier;
        }

        protected override string GetContextType(IfcGeometricRepresentationContext<AssociativeFrameRef, UnitVectorRef> inItem)
        {
            return inItem.ContextType;
        }

        protected override int GetCoordinateSpaceDimension(IfcGeometricRepresentationContext<AssociativeFrameRef, UnitVectorRef> inItem)
        {
            // Widens the stored short back to int for the writer.
            return inItem.CoordinateSpaceDimension;
        }

        protected override double? GetPrecision(IfcGeometricRepresentationContext<AssociativeFrameRef, UnitVectorRef> inItem)
        {
            // Returns null unchanged when no precision is held.
            return inItem.Precision;
        }

        protected override AssociativeFrameRef GetWorldCoordinateSystem(IfcGeometricRepresentationContext<AssociativeFrameRef, UnitVectorRef> inItem)
        {
            return inItem.WorldCoordinateSystem;
        }

        protected override UnitVectorRef GetTrueNorth(IfcGeometricRepresentationContext<AssociativeFrameRef, UnitVectorRef> inItem)
        {
            return inItem.TrueNorth;
        }
    }
}
