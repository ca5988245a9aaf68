using GalriVo.Base.Data;
using System;

namespace GalriVo.Base.Context
{
    /// <summary>
    /// Event arguments for <see cref="IRCadContext.CurrentMemberChanged">IRCadContext.CurrentMemberChanged</see>
    /// and <see cref="IRibbonContext.CurrentMemberChanged">IRibbonContext.CurrentMemberChanged</see>
    /// events.
    /// </summary>
    /// <seealso cref="EventArgs"/>
    public class CurrentMemberChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the new current element. May be null (no selection).
        /// </summary>
        public readonly IMemberData CurrentMember;

        /// <summary>
        /// The argument is stored as given, with no null check, so a null member reaches handlers
        /// unchanged and stands for an empty selection.
        /// </summary>
        public CurrentMemberChangedEventArgs(IMemberData inCurrentMember)
        {
            // The field is readonly, so handlers see the member that was current when the event
            // was raised, even if the selection changes later.
            this.CurrentMember = inCurrentMember;
        }
    }
}
