/*
 * Declares a helper that gives the camera position as a point and its forward direction as an
 * axis.
 */
using GalriVo.Core.Helpers;
using GalriVo.Base.Geometry;

namespace GalriVo.Base.UI
{
	public interface ICameraHelper : IHelper
	{
		Point Position { get; }
		Axis Forward { get; }
	}
}
