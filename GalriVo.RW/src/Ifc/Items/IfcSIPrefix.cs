namespace GalriVo.RW.Ifc.Items
{
    /// <summary>
    /// SI prefixes. The members are spelled as in the IFC schema, as the file writes them.
    /// </summary>
    public enum IfcSIPrefix
    {
        EXA,
        PETA,
        TERA,
        GIGA,
        MEGA,
        KILO,
        HECTO,
        DECA,
        DECI,
        CENTI,
        MILLI,
        MICRO,
        NANO,
        PICO,
        FEMTO,
        ATTO
    }
}
