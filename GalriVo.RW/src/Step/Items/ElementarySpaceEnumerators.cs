/*
 * Eleven space enumerators, each prefixed Es_, numbered 0 to 10; Es_Numbers is the zero default.
 */
namespace GalriVo.RW.Step.Items
{
    public enum ElementarySpaceEnumerators
    {
        Es_Numbers = 0,
        Es_Complex_Numbers = 1,
        Es_Reals = 2,
        Es_Integers = 3,
        Es_Logicals = 4,
        Es_Booleans = 5,
        Es_Strings = 6,
        Es_Binarys = 7,
        Es_Maths_Spaces = 8,
        Es_Maths_Functions = 9,
        Es_Generics = 10
    }
}
