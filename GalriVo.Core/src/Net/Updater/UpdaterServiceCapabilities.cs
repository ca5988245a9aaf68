using System;

namespace GalriVo.Core.Net.Updater
{
    /// <summary>
    /// Represent the capabilities of an updater service.
    /// </summary>
    [Flags()]
    public enum UpdaterServiceCapabilities
    {
        /// <summary>
        /// No special capabilities.
        /// </summary>
        None = 0,

        /// <summary>
        /// Search for update in backround.
        /// </summary>
        BackgroundUpdate = 1,

        /// <summary>
        /// if the updater need to or can restart.
        /// </summary>
        CanRestartAfterUpdate = 2,

        /// <summary>
        /// Same as <see cref="CanRestartAfterUpdate"/>.
        /// </summary>
        Restart = CanRestartAfterUpdate,

        /// <summary>
        /// if the updater can uninstall the executable while updating.
        /// </summary>
        UninstallExe = 4
    }
}
