/*
 * Holds a shift of 13 and MaxCount derived from it as 1u << 13 = 8192.
 */
namespace GalriVo.RW.Las
{
    internal static class BM
    {
#pragma warning disable IDE1006 // Styles d'affectation de noms
        internal const int LengthShift = 13;
        internal const uint MaxCount = 1u << LengthShift;
#pragma warning restore IDE1006 // Styles d'affectation de noms
    }
}
