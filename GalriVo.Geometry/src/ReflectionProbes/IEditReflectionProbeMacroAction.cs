/*
 * A macro action that carries a reflection probe edit: the probe box, the intensity and the
 * identifier of the probe being edited.
 */
namespace GalriVo.Geometry.ReflectionProbes
{
    using GalriVo.Base.Geometry;
    using GalriVo.Base.Macros;
    using System;

    public interface IEditReflectionProbeMacroAction : IMacroAction
    {
        Range3D ProbeBox { get; set; }
        double Intensity { get; set; }
        Guid ReflectionProbeIdentifier { get; set; }
    }
}
