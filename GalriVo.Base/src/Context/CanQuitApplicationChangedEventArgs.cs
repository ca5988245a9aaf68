using System;

namespace GalriVo.Base.Context
{
    /// <summary>
    /// Event agurments for <see cref="IApplicationContext.CanQuitApplicationChanged">IApplicationContext.CanQuitApplicationChanged</see> event.
    /// </summary>
    /// <seealso cref="EventArgs"/>
    public class CanQuitApplicationChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets value indicating whether the application can quit now.
        /// </summary>
        public readonly bool CanQuit;

        /// <summary>
        /// Initializes a new instance of the <see cref="CanQuitApplicationChangedEventArgs"/> class.
        /// </summary>
        public CanQuitApplicationChangedEventArgs(bool inCanQuit)
        {
            // The flag is fixed at construction, so every handler of one raise sees the same
            // answer about whether the application may quit.
            this.CanQuit = inCanQuit;
        }
    }
}
