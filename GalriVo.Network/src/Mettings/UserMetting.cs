/*
 * One participant of a meeting: the peer it talks through, its username, id, roles and connection
 * flag, plus head and hand objects holding its latest pose. The combined identifier is id + "_" +
 * username and is rebuilt whenever either part is set. Users compare equal when they share a peer.
 */
using System;
using System.Collections.Generic;

using GalriVo.Base.Rooms;
using LiteNetLib;
using LiteNetLib.Utils;

namespace GalriVo.Network.Mettings
{
	public class UserMetting
	{
		#region Attributes
		private readonly NetPeer peer;
		private readonly HeadMetting head;
		private readonly HandMetting leftHand;
		private readonly HandMetting rightHand;

		private string username;
		private RoomRoles roles;

		private bool connected;

		private string id;
		private string identifier;
		#endregion //Attributes

		#region Properties
		public string Username
		{
			get => username;
			set
			{
				username = value;
				// For example, id "42" and username "test" give "42_test".
				identifier = id + "_" + username;
			}
		}
		public RoomRoles Roles
		{
			get => roles;
			set => roles = value;
		}
		public bool Connected
		{
			get => connected;
			set => connected = value;
		}
		public string Id
		{
			get => id;
			set
			{
				id = value;
				identifier = id + "_" + username;
			}
		}
		public string Identifier => identifier;
		#endregion //Properties

		public UserMetting(NetPeer inPeer, string inName, string inId, RoomRoles inRoles)
		{
			username = inName;
			id = inId;
			identifier = id + "_" + username;
			roles = inRoles;

			head = new HeadMetting();
			leftHand = new HandMetting();
			rightHand = new HandMetting();

			peer = inPeer;
		}

		/// <summary>
		/// Listing constructor: id is empty, and identifier stays null until Username or Id is
		/// assigned.
		/// </summary>
		public UserMetting(NetPeer inPeer, string inName, RoomRoles inRoles)
		{
			username = inName;
			id = string.Empty;
			roles = inRoles;

			head = new HeadMetting();
			leftHand = new HandMetting();
			rightHand = new HandMetting();

			peer = inPeer;
		}

		#region Overriders
		public override bool Equals(object obj)
		{
			if (!(obj is UserMetting other))
				return false;
			
			return EqualityComparer<NetPeer>.Default.Equals(peer, other.peer);
		}

		public override int GetHashCode() => EqualityComparer<NetPeer>.Default.GetHashCode(peer);

		public static bool operator ==(UserMetting a, UserMetting b)
		{
			if (a is null || b is null)
				return ReferenceEquals(a, b);

			// Two users are equal when their peers compare equal with ==. If either peer is null,
			// they are equal only when both peers are null.
			return a.peer == null || b.peer == null ? b.peer == a.peer : a.peer == b.peer;
		}

		public static bool operator !=(UserMetting a, UserMetting b)
		{
			if (a is null || b is null)
				return !ReferenceEquals(a, b);

			return a.peer == null || b.peer == null ? b.peer != a.peer : a.peer != b.peer;
		}
        #endregion //Overriders

        #region Logic
        /// <summary>
        /// Reads head, left hand, then right hand, the same order GetTransform writes, so one
        /// user's written pose can be read straight into another.
        /// </summary>
        public void SetTransform(NetPacketReader inReader)
		{
			head.Set(inReader);
			leftHand.Set(inReader);
			rightHand.Set(inReader);
		}

        public void GetTransform(NetDataWriter inWriter)
		{
			head.Get(inWriter);
			leftHand.Get(inWriter);
			rightHand.Get(inWriter);
		}
		#endregion //Logic
	}
}
