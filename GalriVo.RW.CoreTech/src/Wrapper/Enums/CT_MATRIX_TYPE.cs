/*
 * Plain enum naming four matrix parts: ALL at 0, then rotation, scaling and translation at 1 to 3.
 */
namespace GalriVo.RW.CoreTech.Wrapper.Enums
{
    internal enum CT_MATRIX_TYPE
    {
        CT_MATRIX_ALL = 0,
        CT_MATRIX_ROTATION = 1,
        CT_MATRIX_SCALING = 2,
        CT_MATRIX_TRANSLATION = 3
    }
}
