/*
 * Server-side state of one meeting: identifier, password, users keyed by peer, a whitelist of
 * users allowed to become animator, the current animator, two byte buffers and a list of macro
 * actions. Connected users go into the peer-keyed dictionary through the four-argument AddUser,
 * which refuses a second add for the same peer. Users read from a listing go into listedUsers
 * instead. Users exposes listedUsers when it has entries and the dictionary otherwise, while
 * UserCount adds both. Macro actions are numbered by their position in the list.
 */
using System;
using System.Collections.Generic;
using GalriVo.Base.Rooms;
using LiteNetLib;
using LiteNetLib.Utils;

namespace GalriVo.Network.Mettings
{
	public class Metting
	{
		#region Attributes
		private readonly string identifier;
		private readonly string password;

		private WhiteList animator;

		private byte[] roomInfosBuffer;
		private byte[] userRepositoryConnectionBuffer;

		private readonly Dictionary<NetPeer, UserMetting> users;
		// A meeting read from a listing (a diagnostic or admin answer) gets all its users through
		// the one peer that sent it, so those users are kept in order rather than by peer.
		private readonly List<KeyValuePair<NetPeer, UserMetting>> listedUsers;
		private readonly List<MacroMeetingBase> macroMeetings;
		private readonly List<WhiteList> whiteList;
		#endregion //Attributes

		#region Properties
		public string Identifier => identifier;
		public string Password => password;

		public WhiteList Animator
		{
			get => animator;
			set
			{
				// Assigning an animator also adds it to the whitelist unless an entry with the
				// same identifier is already there. Assigning null clears the animator but leaves
				// the whitelist unchanged.
				animator = value;
				if (animator != null)
				{
					bool found = false;
					for (int i = 0; i < whiteList.Count; ++i)
					{
						if (whiteList[i].Identifier == animator.Identifier)
						{
							found = true;
							break;
						}
					}

					if (!found)
					{
						whiteList.Add(animator);
					}
				}
			}
		}
		public byte[] RoomInfosBuffer
		{
			get => roomInfosBuffer;
			set => roomInfosBuffer = value;
		}
		public byte[] UserRepositoryConnectionBuffer
		{
			get => userRepositoryConnectionBuffer;
			set => userRepositoryConnectionBuffer = value;
		}
		#endregion //Properties

		public Metting(string inIdentifier, string inPassword)
		{
			identifier = inIdentifier;
			password = inPassword;

			roomInfosBuffer = null;
			userRepositoryConnectionBuffer = null;

			// Peers are matched with NetPeerEqualityComparer rather than the default equality.
			users = new Dictionary<NetPeer, UserMetting>(new NetPeerEqualityComparer());
			listedUsers = new List<KeyValuePair<NetPeer, UserMetting>>();
			macroMeetings = new List<MacroMeetingBase>(10);
			whiteList = new List<WhiteList>(10);
		}

		#region Logic
		public MeetingDescription CreateDescription()
		{
			return new MeetingDescription()
			{
				Name = identifier,
				Password = password
			};
		}

		public bool AddUser(NetPeer inNetPeer, string inName, string inId, RoomRoles inRoles)
		{
			// The first registration for a peer wins; a duplicate returns false and leaves the
			// existing user untouched.
			if (users.ContainsKey(inNetPeer))
				return false;

			users.Add(inNetPeer, new UserMetting(inNetPeer, inName, inId, inRoles));
			return true;
		}

		/// <summary>
		/// Adds a user read from a listing: every user is kept, whatever peer the listing came from.
		/// </summary>
		public bool AddUser(NetPeer inNetPeer, string inName, RoomRoles inRoles)
		{
			listedUsers.Add(new KeyValuePair<NetPeer, UserMetting>(inNetPeer, new UserMetting(inNetPeer, inName, inRoles)));
			return true;
		}

		/// <summary>
		/// Removes only peer-keyed users; entries in listedUsers stay.
		/// </summary>
		public bool RemoveUser(NetPeer inNetPeer) => users.Remove(inNetPeer);

		public UserMetting GetUser(NetPeer inNetPeer)
		{
			if (users.TryGetValue(inNetPeer, out UserMetting userm))
				return userm;
			return null;
		}

		public bool IsInWhiteList(string inUserIdentifier)
		{
			for (int i = 0; i < whiteList.Count; ++i)
			{
				if (string.Equals(whiteList[i].Identifier, inUserIdentifier, StringComparison.Ordinal))
					return true;
			}

			return false;
		}

		/// <summary>
		/// Walks the whitelist in insertion order and promotes the first entry whose peer is still
		/// a user, replacing its moderator flag with the animator flag. If no entry matches, the
		/// animator is cleared and null is returned.
		/// </summary>
		public WhiteList FindNewAnimator()
		{
			for (int i = 0; i < whiteList.Count; ++i)
			{
				WhiteList white = whiteList[i];
				if (users.TryGetValue(white.Peer, out UserMetting userm))
				{
					// The new entry takes the user's current identifier, and the setter adds it to
					// the whitelist only if no entry already has that identifier.
					Animator = new WhiteList(white.Peer, userm.Identifier);
					userm.Roles &= ~RoomRoles.IsModerator;
					userm.Roles |= RoomRoles.IsAnimator;
					return Animator;
				}
			}

			Animator = null;
			return null;
		}

		public ICollection<KeyValuePair<NetPeer, UserMetting>> Users => listedUsers.Count > 0 ? listedUsers : users;

		public int UserCount => users.Count + listedUsers.Count;
		#endregion //Logic

		#region Macro Action
		public void AddMacroMetting(NetPacketReader inReader, MacroType inType)
		{
			// The id is the count before adding, so the first action gets 0 and the id always
			// equals the index used by WriteMacroMetting and GetMacroMettingInfos.
			macroMeetings.Add(MacroMeetingBase.CreateMacroAction(macroMeetings.Count, inReader, inType));
		}

		public bool WriteMacroMetting(NetDataWriter inWriter, int inId)
		{
			// An id outside 0..MacroMettingCount-1 throws from the list indexer; otherwise this
			// returns true.
			macroMeetings[inId].Write(inWriter);
			return true;
		}

		public MacroMeetingBase GetMacroMettingInfos(int inId) => macroMeetings[inId];

		public int MacroMettingCount => macroMeetings.Count;
		#endregion //Macro Action
	}
}
