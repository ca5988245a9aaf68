/*
 * Three naming policies with implicit values 0, 1 and 2, so default(CT_NAME_POLICY) is AS_IS.
 */
namespace GalriVo.RW.CoreTech.Wrapper.Enums
{
    internal enum CT_NAME_POLICY
    {
        AS_IS,
        HIERARCHICAL,
        INCREMENTAL
    }
}
