using GalriVo.Base.Parameters.Units;

namespace GalriVo.Base.Editables
{
    /// <summary>
    /// Represents an item dependent of a unit configuration. 
    /// For use to change app configuration.
    /// </summary>
    public interface IUnitDependent
    {
        /// <summary>
        /// Applies the units.
        /// </summary>
        /// <param name="inConfiguration">The configuration.</param>
        bool ApplyUnits(UnitsConfiguration inConfiguration);

        /// <summary>
        /// Applies the units corresponding to the already set units container parameter values in the document raw format.
        /// </summary>
        /// <param name="inConfiguration">The configuration.</param>
        bool ApplyUnitsRaw(UnitsConfiguration inConfiguration);
    }
}
