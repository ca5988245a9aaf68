/*
 * Declares a settable dialog position, as a Frame, and a settable size, as a 2D vector.
 */
using GalriVo.Base.Geometry;

namespace GalriVo.Base.UI
{
	public interface IDialogStateProvider
	{
		Frame DialogPosition { get; set; }
		Vector2D DialogSize { get; set; }
	}
}
