/*
 * Four boundaries: U minimum 0, V minimum 1, U maximum 2 and V maximum 3.
 */
namespace GalriVo.RW.Step.Items
{
    public enum SurfaceBoundaryType
    {
        U_Parameter_Min = 0,
        V_Parameter_Min = 1,
        U_Parameter_Max = 2,
        V_Parameter_Max = 3
    }
}
