/*
 * Each context variant adds one property to RepresentationContextBase: a coordinate dimension, a
 * parameter unit, uncertainty measures or units. Neither list is created here, so callers must
 * assign one before adding entries.
 */
using System.Collections.Generic;

namespace GalriVo.RW.Step.Items
{
    class GeometricRepresentationContext : RepresentationContextBase
    {
        public int CoordinateSpaceDimension { get; set; }
    }

    class GeometricRepresentationContextWithParameter : RepresentationContextBase
    {
        public Unit ParameterUnit { get; set; }
    }

    class GlobalUncertaintyAssignedContext : RepresentationContextBase
    {
        public List<UncertaintyMeasureWithUnit> Uncertainty { get; set; }
    }
    public class GlobalUnitAssignedContext : RepresentationContextBase
    {
        public List<Unit> Units { get; set; }

        public GlobalUnitAssignedContext() : base()
        {
            Units = null;
        }
    }
}
