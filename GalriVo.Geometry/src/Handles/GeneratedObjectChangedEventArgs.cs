/*
 * Event data naming the handle whose generated object was just assigned.
 */
using System;

namespace GalriVo.Geometry.Handles
{
    public class GeneratedObjectChangedEventArgs : EventArgs
    {
        public readonly IHandleTo Handle;
        public GeneratedObjectChangedEventArgs(IHandleTo inHandle)
        {
            this.Handle = inHandle;
        }
    }
}
