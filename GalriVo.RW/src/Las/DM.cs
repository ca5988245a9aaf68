/*
 * Holds a shift of 15 and MaxCount derived from it as 1u << 15 = 32768.
 */
namespace GalriVo.RW.Las
{
    internal static class DM
    {
#pragma warning disable IDE1006 // Styles d'affectation de noms
        internal const int LengthShift = 15;
        internal const uint MaxCount = 1u << LengthShift;
#pragma warning restore IDE1006 // Styles d'affectation de noms
    }
}
