/*
 * Event data carrying the options object whose edit caused the manager's OptionsModified event.
 */
using System;

namespace GalriVo.Base.Options
{
    public class OptionsModifiedEventArgs : EventArgs
    {
        public readonly IOptions Options;

        public OptionsModifiedEventArgs(IOptions inOptions)
        {
            this.Options = inOptions;
        }
    }
}
