/*
 * Four symbol types numbered 0 to 3, with General as the zero default.
 */
namespace GalriVo.RW.Iges.Entities
{
    public enum IgesGeneralSymbolType
    {
        General = 0,
        DatumFeature = 1,
        DatumTarget = 2,
        FeatureControl = 3
    }
}
