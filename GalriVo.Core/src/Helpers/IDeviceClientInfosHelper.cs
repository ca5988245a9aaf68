namespace GalriVo.Core.Helpers
{
    /// <summary>
    /// Help to manage some specific devices.
    /// </summary>
    /// <seealso cref="GalriVo.Core.Helpers.IHelper" />
    public interface IDeviceClientInfosHelper : IHelper
    {
        /// <summary>
        /// Gets the name of the friendly.
        /// </summary>
        /// <value>
        /// The name of the friendly.
        /// </value>
        string FriendlyName { get; }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        string Id { get; }

        /// <summary>
        /// Gets the operating system.
        /// </summary>
        /// <value>
        /// The operating system.
        /// </value>
        string OperatingSystem { get; }

        /// <summary>
        /// Gets the name of the user.
        /// </summary>
        /// <value>
        /// The name of the user.
        /// </value>
        string UserName { get; }
    }
}
