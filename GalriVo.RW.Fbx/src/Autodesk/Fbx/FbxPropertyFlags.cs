/*
 * Defines bit flags that describe a property, and a separate three-state inherit enum. Each single
 * flag has its own bit, from 0x000001 to 0x400000. The combined members OR those bits together so
 * that one mask can test a whole family.
 */
using System.Security;

namespace Autodesk.Fbx
{
    public static class FbxPropertyFlags
    {
        public enum EFlags
        {

            eNone            = 0x000000,

            eStatic          = 0x000001,

            eAnimatable      = 0x000002,

            eAnimated        = 0x000004,

            eImported        = 0x000008,

            eUserDefined     = 0x000010,

            eHidden          = 0x000020,

            eNotSavable      = 0x000040,

            eLockedMember0   = 0x000080,
            eLockedMember1   = 0x000100,
            eLockedMember2   = 0x000200,
            eLockedMember3   = 0x000400,
            /// <summary>
            /// Works out to 0x780, bits 7 to 10, with one lock bit for each member index 0 to 3.
            /// </summary>
            eLockedAll       = eLockedMember0 | eLockedMember1 | eLockedMember2 |eLockedMember3,

            eMutedMember0   = 0x000800,
            eMutedMember1   = 0x001000,
            eMutedMember2   = 0x002000,
            eMutedMember3   = 0x004000,
            /// <summary>
            /// Works out to 0x7800, bits 11 to 14, laid out like the lock bits with one bit for
            /// each member index.
            /// </summary>
            eMutedAll       = eMutedMember0 | eMutedMember1 | eMutedMember2 | eMutedMember3,

            eUIDisabled      = 0x008000,

            eUIGroup         = 0x010000,

            eUIBoolGroup     = 0x020000,

            eUIExpanded      = 0x040000,

            eUINoCaption     = 0x080000,

            eUIPanel         = 0x100000,

            eUILeftLabel     = 0x200000,

            eUIHidden        = 0x400000,

            /// <summary>
            /// eCtrlFlags is 0x7FFF (bits 0 to 14) and eUIFlags is 0x7F8000 (bits 15 to 22). The
            /// two masks do not overlap, so eAllFlags is 0x7FFFFF.
            /// </summary>
            eCtrlFlags       = eStatic|eAnimatable|eAnimated|eImported|eUserDefined|eHidden|eNotSavable|eLockedAll|eMutedAll,
            eUIFlags         = eUIDisabled|eUIGroup|eUIBoolGroup|eUIExpanded|eUINoCaption|eUIPanel|eUILeftLabel|eUIHidden,
            eAllFlags         = eCtrlFlags|eUIFlags,

            /// <summary>
            /// A count, not a mask: it equals the 23 bits set in eAllFlags, so it must not be ORed
            /// into a flag value.
            /// </summary>
            eFlagCount       = 23
        };

        public enum EInheritType 
        {
            eOverride = 0,
            eInherit = 1,
            eDeleted = 2
        };
    }
}
