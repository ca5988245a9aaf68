/*
 * Scene-object macro action that returns a ConstructionCurve for a given IDocument.
 */
using System.Linq.Expressions;
using GalriVo.Base.Editables;
using GalriVo.Base.Macros;
using GalriVo.Base.UndoRedo;
using GalriVo.Geometry.Macros;

namespace GalriVo.Geometry.Curves
{
	public interface IConstructionCurveMacroAction : ISceneObjectMacroAction
	{
		ConstructionCurve GetSceneObject(GalriVo.Base.Documents.IDocument inDocument);
	}
}
