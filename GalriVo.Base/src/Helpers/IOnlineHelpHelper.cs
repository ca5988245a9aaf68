using GalriVo.Core.Helpers;
using GalriVo.Base.Types;

namespace GalriVo.Base.Helpers
{
    /// <inheritdoc />
    public interface IOnlineHelpHelper : IHelper
    {
        /// <summary>
        /// Open the online help according to specified help identifier.
        /// </summary>
        /// <param name="inHelpIdProvider">The help identifier provider.</param>
        /// <returns><c>true</c> if the help is open, <c>false</c> otherwise.</returns>
        bool Open(IHelpIdProvider inHelpIdProvider);

        /// <summary>
        /// Open the online help according to specified help identifier.
        /// </summary>
        /// <param name="inHelpId">The help identifier.</param>
        /// <returns><c>true</c> if the help is open, <c>false</c> otherwise.</returns>
        bool Open(string inHelpId);
    }
}
