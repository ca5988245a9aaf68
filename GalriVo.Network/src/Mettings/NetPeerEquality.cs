/*
 * Gives peer-keyed collections and comparisons a single comparer. Null equals only null, non-null
 * peers defer to NetPeer.Equals, and the hash is built from address and port. The extension
 * methods wrap the shared instance for inline checks.
 */
using System.Collections.Generic;

using LiteNetLib;

namespace GalriVo.Network.Mettings
{
    /// <summary>
    /// Matches peers by endpoint rather than by reference.
    /// </summary>
    public sealed class NetPeerEqualityComparer : EqualityComparer<NetPeer>
    {
        /// <summary>
        /// The comparer holds no state, so this shared instance behaves the same as the separate
        /// one that Metting creates for its dictionary.
        /// </summary>
        public static readonly NetPeerEqualityComparer Instance = new NetPeerEqualityComparer();
        public override bool Equals(NetPeer x, NetPeer y)
        {
            if (x is null && y is null)
                return true;
            if (x is null || y is null)
                return false;
            return x.Equals(y);
        }

        /// <summary>
        /// The hash uses the endpoint, so peers equal by endpoint
        /// hash the same.
        /// </summary>
        public override int GetHashCode(NetPeer obj) => System.HashCode.Combine(obj.Address, obj.Port);
    }

    public static class NetPeerEqualityComparerExt
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public static bool Is(this NetPeer inNetPeer1, NetPeer inNetPeer2) => NetPeerEqualityComparer.Instance.Equals(inNetPeer1, inNetPeer2);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public static bool IsNot(this NetPeer inNetPeer1, NetPeer inNetPeer2) => !NetPeerEqualityComparer.Instance.Equals(inNetPeer1, inNetPeer2);
    }
}
