/*
 * Four preferences valued 0 to 3; Unspecified is zero, the default for unset fields.
 */
namespace GalriVo.RW.Iges.Entities
{
    public enum IgesTrimCurvePreference
    {
        Unspecified = 0,
        ModelSpace = 1,
        ParameterSpace = 2,
        EqualPreference = 3
    }
}
