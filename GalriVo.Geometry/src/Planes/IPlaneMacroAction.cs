/*
 * A macro action that resolves its ConstructionPlane from a given document.
 */
using GalriVo.Base.Documents;
using GalriVo.Geometry.Macros;

namespace GalriVo.Geometry.Planes
{
   public interface IPlaneMacroAction : ISceneObjectMacroAction
   {
      ConstructionPlane GetSceneObject( IDocument inDocument );
   }
}
