using System.Runtime.CompilerServices;

namespace GalriVo.Geometry.UI
{
    /// <summary>
    /// Contains is true only when every flag bit in inToCheck is set in inHand. An empty inToCheck
    /// always matches.
    /// </summary>
    public static class HandExtensions
	{
        /// <summary>
        /// <see langword="true"/> if selection contains selection type.
        /// </summary>
        /// <param name="inHand">Hand to look into.</param>
        /// <param name="inToCheck">Hand to look for.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool Contains(this Hand inHand, Hand inToCheck) => (inHand & inToCheck) == inToCheck;
    }
}
