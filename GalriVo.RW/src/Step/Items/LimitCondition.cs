/*
 * Three limit conditions numbered 0 to 2; Maximum_Material_Condition is the default.
 */
namespace GalriVo.RW.Step.Items
{
    public enum LimitCondition
    {
        Maximum_Material_Condition = 0,
        Least_Material_Condition = 1,
        Regardless_Of_Feature_Size = 2
    }
}
