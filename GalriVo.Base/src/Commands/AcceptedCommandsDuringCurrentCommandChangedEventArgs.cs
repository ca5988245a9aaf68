using GalriVo.Base.Commands;
using System;

namespace GalriVo.Base.Commands
{
    /// <summary>
    /// Event agurments for <see cref="ICommandNavigator.AcceptedCommandsDuringCurrentCommandChanged">ICommandNavigator.AcceptedCommandsDuringCurrentCommandChanged</see> event.
    /// </summary>
    /// <seealso cref="EventArgs"/>
    public class AcceptedCommandsDuringCurrentCommandChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AcceptedCommandsDuringCurrentCommandChangedEventArgs"/> class.
        /// </summary>
        public AcceptedCommandsDuringCurrentCommandChangedEventArgs()
        {
        }
    }
}
