/*
 * Two orderings: By_Rows 0, which is the default, and By_Columns 1.
 */
namespace GalriVo.RW.Step.Items
{
    public enum OrderingType
    {
        By_Rows = 0,
        By_Columns = 1
    }
}
