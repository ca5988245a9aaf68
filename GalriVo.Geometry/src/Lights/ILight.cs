/*
 * Positionable scene light with a color and an intensity. Each value has a property, a setter
 * taking an inManageUndoRedo flag and a Raw setter without that flag, so callers pick one of these
 * paths for every change.
 */
using System;
using GalriVo.Geometry.Assemblies;
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Providers;
using GalriVo.Base;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Parameters;
using GalriVo.Base.Macros;
using GalriVo.Geometry.Mechanisms;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Positioning;

namespace GalriVo.Geometry.Lights
{
    public interface ILight : IPositionableSceneObject
    {
        Color Color { get; set; }
        void SetColor(Color inValue, Boolean inManageUndoRedo);
        void SetColorRaw(Color inValue);
        Double Intensity { get; set; }
        void SetIntensity(Double inValue, Boolean inManageUndoRedo);
        void SetIntensityRaw(Double inValue);
    }
}
