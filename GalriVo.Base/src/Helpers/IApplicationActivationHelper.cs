using GalriVo.Core.Helpers;

namespace GalriVo.Base.Helpers
{
    /// <inheritdoc />
    public interface IApplicationActivationHelper : IHelper
    {
        /// <summary>
        /// Determines whether it is possible to execute the specified argument.
        /// </summary>
        /// <param name="inArgument">The argument.</param>
        /// <returns><c>true</c> if it is possible to execute the specified argument; otherwise, <c>false</c>.</returns>
        bool CanExecute(string inArgument);

        /// <summary>
        /// Executes the specified argument.
        /// </summary>
        /// <param name="inArgument">The argument.</param>
        /// <returns><c>true</c> if the argument has been executed, <c>false</c> otherwise.</returns>
        bool Execute(string inArgument);
    }
}
