/*
 * Three contact types numbered 0 to 2; Point_Contact is the zero default.
 */
namespace GalriVo.RW.Step.Items
{
    public enum TangentContactType
    {
        Point_Contact = 0,
        Curve_Contact = 1,
        Surface_Contact = 2
    }
}
