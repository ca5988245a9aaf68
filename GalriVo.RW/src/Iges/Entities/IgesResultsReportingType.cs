/*
 * Four reporting types numbered 0 to 3; ElementNode is the zero default.
 */
namespace GalriVo.RW.Iges.Entities
{
    public enum IgesResultsReportingType
    {
        ElementNode = 0,
        ElementCentroid = 1,
        ConstantOnAllFaces = 2,
        GaussPoints = 3
    }
}
