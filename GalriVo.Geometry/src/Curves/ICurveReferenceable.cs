/*
 * Scene object that is also a curve reference provider and can return an IMacroAction for itself.
 */
using GalriVo.Base.Editables;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Providers;
using GalriVo.Base.Macros;

namespace GalriVo.Geometry.Curves
{
	public interface ICurveReferenceable : ISceneObject, ICurveRefProvider
	{
		IMacroAction GetMacroAction();
	}
}
