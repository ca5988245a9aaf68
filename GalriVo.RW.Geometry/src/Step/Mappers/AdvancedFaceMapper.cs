/*
 * Maps STEP advanced faces onto SurfaceFace objects. The name, the whole bound list, single bounds
 * by index and the underlying surface go straight to the face's raw setters, and the same values
 * are read back for writing. The orientation flag is the only value that is converted, because it
 * is stored inverted.
 */
using GalriVo.Base.Editables;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Surfaces;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Geometry.Step.Items;
using GalriVo.RW.Step.ItemMappers;
using System.Collections.Generic;

namespace GalriVo.RW.Geometry.Step.Mappers
{
	internal class AdvancedFaceMapper : AdvancedFaceBaseMapper<SurfaceFace, FaceBound, Surface>
	{
		protected override void SetName(SurfaceFace inItem, string inName) => inItem.SetUserNameRaw(inName);

		protected override void SetBounds(SurfaceFace inItem, List<FaceBound> inBounds) => inItem.SetBoundListRaw(inBounds);

		protected override void SetBound(SurfaceFace inItem, int inIndix, FaceBound inBound) => inItem.SetBoundRaw(inIndix, inBound);

		protected override void SetFaceGeometry(SurfaceFace inItem, Surface inFaceGeometry) => inItem.SetSurfaceRaw(inFaceGeometry);

		/// <summary>
		/// The face keeps an is-reversed flag rather than a same-sense flag, so the value is
		/// negated: same_sense true gives IsReversed false, and GetSameSense negates it back.
		/// </summary>
		protected override void SetSameSense(SurfaceFace inItem, bool inSameSense) => inItem.SetIsReversedRaw(!inSameSense);

		protected override string GetName(SurfaceFace inItem) => inItem.UserName;

		protected override List<FaceBound> GetBounds(SurfaceFace inItem) => inItem.BoundList;

		protected override Surface GetFaceGeometry(SurfaceFace inItem) => inItem.Surface;

		protected override bool GetSameSense(SurfaceFace inItem) => !inItem.IsReversed;
	}
}
