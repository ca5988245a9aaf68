/*
 * Referenceable item giving a trimming parameter for any ICurve and copying itself against a
 * Frame.
 */
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;


namespace GalriVo.Geometry.Curves
{
	public interface ITrimmingPoint : IReferenceable
	{
		double GetTrimmingParameter(ICurve inCurve);

		ITrimmingPoint CopyAbsolute(Frame inFrame);
	}
}
