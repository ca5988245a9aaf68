using System.Collections.Generic;

using LiteNetLib;

namespace GalriVo.Network.Mettings
{
    /// <summary>
    /// Matches peers by endpoint rather than by reference.
    /// </summary>
    public sealed class NetPeerEqualityComparer : EqualityComparer<NetPeer>
    {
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
        /// The hash uses the peer's own hash rather than the endpoint, so peers equal by endpoint
        /// may hash differently.
        /// </summary>
        public override int GetHashCode(NetPeer obj) => obj.GetHashCode();
    }

    public static class NetPeerEqualityComparerExt
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public static bool Is(this NetPeer inNetPeer1, NetPeer inNetPeer2) => NetPeerEqualityComparer.Instance.Equals(inNetPeer1, inNetPeer2);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public static bool IsNot(this NetPeer inNetPeer1, NetPeer inNetPeer2) => !NetPeerEqualityComparer.Instance.Equals(inNetPeer1, inNetPeer2);
    }
}
