/*
 * Two values: U_Parameter 0, which is the default, and V_Parameter 1.
 */
namespace GalriVo.RW.Step.Items
{
    public enum UOrVParameter
    {
        U_Parameter = 0,
        V_Parameter = 1
    }
}
