/*
 * Macro action that names a light by its Guid and carries the color and intensity values for that
 * light.
 */
using GalriVo.Base;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.Macros;
using GalriVo.Base.Parameters;
using System;

namespace GalriVo.Geometry.Lights
{
    public interface IEditLightMacroAction : IMacroAction
    {
        Guid LightIdentifier { get; set; }
        Color Color { get; set; }
        Double Intensity { get; set; }
    }
}
