/*
 * Immutable pairing of a peer and a user identifier. Metting keeps these as its whitelist and its
 * animator, matching entries by identifier and finding the user through the peer.
 */
using LiteNetLib;

namespace GalriVo.Network.Mettings
{
	public class WhiteList
	{
		private readonly NetPeer peer;
		private readonly string identifier;

		public NetPeer Peer { get => peer; }
		public string Identifier { get => identifier; }

		public WhiteList(NetPeer inPeer, string inIdentifier)
		{
			peer = inPeer;
			identifier = inIdentifier;
		}
	}
}
