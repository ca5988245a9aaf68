/*
 * Base macro action for scene objects, recording the parent's Guid, a layer number, visibility and
 * ghost flags and SceneObjectAttributes on top of the identifiable macro action.
 */
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.Macros;
using GalriVo.Base.Parameters;
using GalriVo.Geometry.Scenes;
using System;

namespace GalriVo.Geometry.Macros
{
    public interface ISceneObjectMacroAction : IIdentifiableMacroAction
    {
        Guid ParentIdentifier { get; set; }
        Int32 Layer { get; set; }
        Boolean IsVisible { get; set; }
        Boolean IsGhost { get; set; } 
        SceneObjectAttributes Attributes { get; set; }
    }
}
