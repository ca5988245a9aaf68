/*
 * Event data naming the handle whose generated object's contents changed, with the set of changes
 * that occurred.
 */
using System;

namespace GalriVo.Geometry.Handles
{
    public class GeneratedObjectContentsChangedEventArgs : EventArgs
    {
        public readonly IHandleTo Handle;
        public readonly GeneratedObjectContentsChanges Changes;
        public GeneratedObjectContentsChangedEventArgs(IHandleTo inHandle, GeneratedObjectContentsChanges inChanges)
        {
            this.Handle = inHandle;
            this.Changes = inChanges;
        }
    }
}
