using System.Runtime.CompilerServices;

namespace GalriVo.Base.Types
{
    /// <summary>
    /// Class representing additional capabilities extensions methods for XRCapabilities
    /// </summary>
    public static class XRCapabilitiesExtensions
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool Contains(this XRCapabilities inXRCapabilities, XRCapabilities inToCheck)
        {
            // True only if every flag in inToCheck is set; an empty inToCheck always passes.
            return (inXRCapabilities & inToCheck) == inToCheck;
        }
    }
}
