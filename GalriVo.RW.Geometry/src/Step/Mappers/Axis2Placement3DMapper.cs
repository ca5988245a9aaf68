/*
 * Maps STEP axis2_placement_3d entities onto AssociativeFrameRef objects, storing the location
 * point and the x and z direction references. A direction whose unit vector is null is stored as a
 * null reference, so the frame is left without that axis. On writing, the references are returned
 * as held and the name is always an empty string.
 */
using GalriVo.Base.Editables;
using GalriVo.Geometry;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.ItemMappers;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Geometry.Step.Mappers
{
	internal class Axis2Placement3DMapper : Axis2Placement3DBaseMapper<AssociativeFrameRef, PointRef, UnitVectorRef>
	{
		protected override void SetName(AssociativeFrameRef inItem, string inName) => inItem.SetUserNameRaw(inName);

		protected override void SetLocation(AssociativeFrameRef inItem, PointRef inLocation) => inItem.SetPoRefRaw(inLocation);

		protected override void SetRefDirection(AssociativeFrameRef inItem, UnitVectorRef inRefDirection)
		{
			// DirectionMapper stores UnitVector.NULL for an all-zero direction, and such a
			// direction is dropped here rather than attached to the frame.
			if(inRefDirection.UnitVector.IsNull == false)
				inItem.SetVxRefRaw(inRefDirection);
			else
				inItem.SetVxRefRaw(null);
		}

		protected override void SetAxis(AssociativeFrameRef inItem, UnitVectorRef inAxis)
		{
			if(inAxis.UnitVector.IsNull == false)
				inItem.SetVzRefRaw(inAxis);
			else
				inItem.SetVzRefRaw(null);
		}

		protected override string GetName(AssociativeFrameRef inItem) => string.Empty;

		protected override PointRef GetLocation(AssociativeFrameRef inItem) => inItem.PoRef;

		protected override UnitVectorRef GetRefDirection(AssociativeFrameRef inItem) => inItem.VxRef;

		protected override UnitVectorRef GetAxis(AssociativeFrameRef inItem) => inItem.VzRef;
	}
}
