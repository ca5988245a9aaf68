/*
 * Runs a LiteNetLib UDP server that keeps an in-memory list of meetings and relays messages
 * between the peers of each one. Run starts the NetManager and a background task that polls it
 * every 15 ms. The listener callbacks below are raised from those PollEvents calls, so they all
 * touch mettingList from that task. A connected peer gets a one-byte greeting and then drives
 * everything through OnNetworkReceive. That method reads a type byte and two strings that select a
 * meeting, handles the type, and answers the sender or forwards to the other members through Send.
 * Stop ends the polling loop, which then stops the NetManager.
 */
using GalriVo.Base.Rooms;
using LiteNetLib;
using LiteNetLib.Utils;
using GalriVo.Network.Mettings;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace TelmeTro
{
    /// <summary>
    /// Implements INetEventListener so the NetManager created in Run reports connection requests,
    /// packets and disconnections back to this instance.
    /// </summary>
    internal class MettingServer : INetEventListener
    {
        /// <summary>
        /// Every outgoing message, including the connection greeting, uses this reliable ordered
        /// mode, so members receive relayed updates in the order the server sent them.
        /// </summary>
        private const DeliveryMethod DefaultDeliveryMethod = DeliveryMethod.ReliableOrdered;

        /// <summary>
        /// Stays Guid.Empty until assigned; its string form is sent to a room creator in the
        /// RoomCreated reply.
        /// </summary>
        private Guid serverIdentifier = Guid.Empty;

        /// <summary>
        /// Set in Run and reported in round-trip ISO 8601 form by the SeeMeeting reply.
        /// </summary>
        private DateTime startTime;

        /// <summary>
        /// These four are only read in Run and OnConnectionRequest; NetManager.Start listens on
        /// both address families at once.
        /// </summary>
        private readonly IPAddress addressIPv4;
        private readonly IPAddress addressIPv6;
        private readonly int port;
        private readonly int maxConnections;

        /// <summary>
        /// Loop flag for the polling task: set by Run, cleared by Stop or when the loop throws.
        /// </summary>
        private bool isRunning;
        private Task task;

        private NetManager netManager;
        /// <summary>
        /// Every meeting created through CreateRoom. Lookups scan it linearly, either by identifier
        /// alone or by identifier and password together.
        /// </summary>
        private readonly List<Metting> mettingList;

        /// <summary>
        /// Defaults to 5050 and plain HTTP. Both are only passed on to clients in the RoomCreated
        /// reply.
        /// </summary>
        private int repositoryPort;
        private bool repositoryUseHttps;

        /// <summary>
        /// Assigning the current value returns early. The two setters below follow the same pattern
        /// and have no other effects.
        /// </summary>
        public Guid ServerIdentifier
        {
            get { return serverIdentifier; }
            set
            {
                if (serverIdentifier == value)
                    return;

                serverIdentifier = value;
            }
        }

        public int RepositoryPort
        {
            get { return repositoryPort; }
            set
            {
                if (repositoryPort == value)
                    return;

                repositoryPort = value;
            }
        }

        public bool RepositoryUseHttps
        {
            get { return repositoryUseHttps; }
            set
            {
                if (repositoryUseHttps == value)
                    return;

                repositoryUseHttps = value;
            }
        }

        /// <summary>
        /// Raw one-byte payload sent on connect. Unlike the replies built in OnNetworkReceive, it
        /// carries no MessageType prefix.
        /// </summary>
        private static readonly byte[] ConnectionOkMessage = new byte[] { 1 };

        /// <summary>
        /// Listens on all IPv4 and IPv6 interfaces, on port 9050, with at most 10 peers.
        /// </summary>
        public MettingServer()
            : this(IPAddress.Any, IPAddress.IPv6Any, 9050, 10)
        {

        }

        public MettingServer(int inPort)
            : this(IPAddress.Any, IPAddress.IPv6Any, inPort, 10)
        {

        }

        public MettingServer(int inPort, int inMaxConnections)
            : this(IPAddress.Any, IPAddress.IPv6Any, inPort, inMaxConnections)
        {

        }

        /// <summary>
        /// Only stores settings; no socket is opened until Run.
        /// </summary>
        public MettingServer(IPAddress inAddressIPv4, IPAddress inAddressIPv6, int inPort, int inMaxConnections)
        {
            addressIPv4 = inAddressIPv4;
            addressIPv6 = inAddressIPv6;
            port = inPort;
            maxConnections = inMaxConnections;
            isRunning = false;
            task = null;
            netManager = null;
            mettingList = new List<Metting>(10);
            repositoryPort = 5050;
            repositoryUseHttps = false;
        }

        /// <summary>
        /// Opens the sockets, hands polling to a background task and returns at once. If the port
        /// cannot be bound, it throws before any task exists.
        /// </summary>
        public void Run()
        {
            isRunning = true;
            startTime = DateTime.UtcNow;

            netManager = new NetManager(this, null);
            if (!netManager.Start(addressIPv4, addressIPv6, port))
                throw new InvalidOperationException(String.Format("The meeting server cannot listen on port {0}.", port));

            // Handling of a received packet waits for the next poll, so it is delayed by up to
            // about 15 ms plus processing time. The same task stops the NetManager after the loop
            // ends, so no poll overlaps the stop.
            task = Task.Run(() =>
            {
                try
                {
                    while (isRunning)
                    {
                        netManager.PollEvents();

                        Thread.Sleep(15);
                    }

                    netManager.Stop();
                }
                catch (Exception)
                {
                    // Any exception from polling, including one escaping a callback, ends the loop
                    // without logging and marks the server as not running.
                    isRunning = false;
                    return;
                }
            });
        }

        /// <summary>
        /// Must follow Run, because it waits on the task Run created. That task finishes once its
        /// next loop check sees the cleared flag and the NetManager has stopped.
        /// </summary>
        public void Stop()
        {
            isRunning = false;
            Task.WaitAll(new Task[] { task });
        }

        /// <summary>
        /// Logs the peer and sends the greeting. The peer belongs to no meeting until it sends
        /// CreateRoom or JoinRoom.
        /// </summary>
        public void OnPeerConnected(NetPeer peer)
        {
            System.Console.WriteLine(String.Format("We got connection : {0}", peer));
            peer.Send(ConnectionOkMessage, DefaultDeliveryMethod);
        }

        /// <summary>
        /// Runs the leave steps for every meeting that holds this peer, since nothing limits a peer
        /// to one meeting. A single writer is reused: it is reset before the UserDisconnect notice
        /// and again before the role message.
        /// </summary>
        public void OnPeerDisconnected(NetPeer peer, DisconnectInfo disconnectInfo)
        {
            NetDataWriter writer = new NetDataWriter();

            for (int i = 0; i < mettingList.Count; i++)
            {
                var metting = mettingList[i];

                if (metting is null)
                    continue;

                var user = metting.GetUser(peer);

                if (user == null)
                    continue;

                System.Console.WriteLine(user.Username + " has disconnected");

                writer.Reset();
                // Notice sent to every remaining member: the type byte, then the leaving user's
                // identifier.
                writer.Put((byte)MessageType.UserDisconnect);
                writer.Put(user.Identifier);

                foreach (var keyValue in metting.Users)
                {
                    if (keyValue.Key.IsNot(peer))
                        Send(keyValue.Key, writer);
                }

                metting.RemoveUser(peer);

                if (metting.Animator != null)
                {
                    // The animator is matched by identifier, and a replacement is sought only when
                    // the leaving user held the role. Only the new animator is told, through
                    // ChangeRoomRoles with a roles value of Animator alone.
                    if (String.Equals(metting.Animator.Identifier, user.Identifier))
                    {
                        var newAnimator = metting.FindNewAnimator();
                        if (newAnimator != null)
                        {
                            System.Console.WriteLine("Animator has changed : " + metting.Animator?.Identifier);
                            writer.Reset();
                            writer.Put((byte)MessageType.ChangeRoomRoles);
                            writer.Put((int)RoomRoles.Animator);

                            Send(newAnimator.Peer, writer);
                        }
                    }
                }
            }
        }

        public void OnNetworkError(IPEndPoint endPoint, SocketError socketError)
        {
        }

        /// <summary>
        /// Dispatches one packet on the polling task. The reply writer starts with the received
        /// type byte, so cases that append to it echo the type. Cases that answer with a different
        /// type reset it first.
        /// </summary>
        public void OnNetworkReceive(NetPeer peer, NetPacketReader inReader, byte channelNumber, DeliveryMethod deliveryMethod)
        {
            // Every packet starts with a type byte and two strings: the meeting identifier, then a
            // second string compared with the meeting's Password. Both strings are read even for
            // types that ignore them, so clients must always send them.
            MessageType messageType = (MessageType)inReader.GetByte();

            // Identification of room and animator
            string identifier = inReader.GetString();
            string identifierAnimator = inReader.GetString();

            // metting is null unless both strings match one meeting, and me is null unless the
            // sender is already a member of it.
            Metting metting = FindMettingInList(identifier, identifierAnimator);
            UserMetting me = (metting != null) ? metting.GetUser(peer) : null;

            NetDataWriter writer = new NetDataWriter();
            writer.Reset();
            writer.Put((byte)messageType);

            try
            {
                switch (messageType)
                {
                    // Only members may move. SetTransform consumes the rest of the packet, and the
                    // relay is the type, the sender's identifier, then the transform as
                    // GetTransform writes it.
                    case MessageType.Transform:
                        {
                            if (me != null)
                            {
                                me.SetTransform(inReader);

                                writer.Put(me.Identifier);
                                me.GetTransform(writer);

                                foreach (var keyValue in metting.Users)
                                {
                                    if (keyValue.Key.IsNot(peer))
                                        Send(keyValue.Key, writer);
                                }
                            }
                        }
                        break;
                    // Explicit leave while the peer stays connected. Unlike OnPeerDisconnected, it
                    // leaves only the meeting matched by the packet header.
                    case MessageType.UserDisconnect:
                        {
                            System.Console.WriteLine(String.Format("We got : {0}", messageType));

                            if (me != null)
                            {
                                System.Console.WriteLine(String.Concat(me.Username, " has disconnected"));

                                // Signal to other users the disconnection of peer
                                writer.Put(me.Identifier);
                                foreach (var keyValue in metting.Users)
                                {
                                    if (keyValue.Key.IsNot(peer))
                                        Send(keyValue.Key, writer);
                                }

                                // Remove user from meeting list
                                metting.RemoveUser(peer);

                                // Animator disconnection process
                                if (metting.Animator != null)
                                {
                                    // As on disconnect, a replacement is sought only when the
                                    // departing member was the animator. Only the chosen user is
                                    // told, with a roles value of Animator alone.
                                    if (String.Equals(metting.Animator.Identifier, me.Identifier))
                                    {
                                        var newAnimator = metting.FindNewAnimator();

                                        System.Console.WriteLine("Animator has changed : " + metting.Animator?.Identifier);

                                        if (newAnimator != null)
                                        {
                                            writer.Reset();
                                            writer.Put((byte)MessageType.ChangeRoomRoles);
                                            writer.Put((int)RoomRoles.Animator);

                                            Send(newAnimator.Peer, writer);

                                        }
                                    }
                                }
                            }
                            else
                            {
                                System.Console.WriteLine("user not found");
                            }
                        }
                        break;
                    // Payload after the header: username, then id. A room already using the
                    // identifier blocks creation whatever its password. This keeps identifiers
                    // unique, so JoinRoom's two lookups land on the same meeting.
                    case MessageType.CreateRoom:
                        {
                            System.Console.WriteLine(String.Format("We got : {0}", messageType));

                            string username = inReader.GetString();
                            string id = inReader.GetString();

                            var room = mettingList.Find(m => String.Equals(m.Identifier, identifier, StringComparison.Ordinal));
                            if (room is null)
                            {
                                var m = new Metting(identifier, identifierAnimator);
                                // The creator joins with both Owner and Animator set. It is
                                // recorded as animator under id and username joined by an
                                // underscore; for example, id 42 and username guest give 42_guest.
                                m.AddUser(peer, username, id, RoomRoles.Owner | RoomRoles.Animator);
                                mettingList.Add(m);

                                m.Animator = new WhiteList(peer, $"{id}_{username}");

                                writer.Reset();
                                // Success reply layout: RoomCreated, status 0, the server
                                // identifier as a string, the repository port as an int, then the
                                // HTTPS flag as a bool.
                                writer.Put((byte)MessageType.RoomCreated);
                                writer.Put((byte)0);   // Good Creation
                                writer.Put(serverIdentifier.ToString());
                                writer.Put(repositoryPort);
                                writer.Put(repositoryUseHttps);

                                Send(peer, writer);

                                System.Console.WriteLine($"Room {identifier} created");
                            }
                            else
                            {
                                writer.Reset();
                                // Failure is reported with the Launch type and status 1, the same
                                // type JoinRoom uses for its outcomes.
                                writer.Put((byte)MessageType.Launch);
                                writer.Put((byte)1);    // Room Creation Failed
                                Send(peer, writer);

                                System.Console.WriteLine($"Room {identifier} creation failed");
                            }
                        }
                        break;
                    // Payload: username, id, then an int giving the newest macro Id the client
                    // already holds. Both lookups must succeed, so a wrong password fails with
                    // Launch status 2. A peer already in the meeting is not added twice but still
                    // receives the full resync below.
                    case MessageType.JoinRoom:
                        {
                            System.Console.WriteLine(String.Format("We got : {0}", messageType));

                            var username = inReader.GetString();
                            var id = inReader.GetString();

                            var room = mettingList.Find(m => String.Equals(m.Identifier, identifier, StringComparison.Ordinal));
                            if (room != null && metting != null)
                            {
                                if (me == null)
                                    room.AddUser(peer, username, id, RoomRoles.User);

                                writer.Reset();
                                writer.Put((byte)MessageType.Launch);
                                writer.Put((byte)0);    // Good Launch
                                Send(peer, writer);

                                System.Console.WriteLine($"Room {identifier} joined");

                                // Stored buffers are replayed so a late joiner gets the latest
                                // data sent through the two buffer messages. Each is written as an
                                // int length followed by the raw bytes.
                                if (metting.RoomInfosBuffer != null)
                                {
                                    writer.Reset();
                                    writer.Put((byte)MessageType.SendRoomInfosBuffer);
                                    writer.Put(metting.RoomInfosBuffer.Length);
                                    writer.Put(metting.RoomInfosBuffer);
                                    Send(peer, writer);
                                }

                                if (metting.UserRepositoryConnectionBuffer != null)
                                {
                                    writer.Reset();
                                    writer.Put((byte)MessageType.SendUserRepositoryConnectionBuffer);
                                    writer.Put(metting.UserRepositoryConnectionBuffer.Length);
                                    writer.Put(metting.UserRepositoryConnectionBuffer);
                                    Send(peer, writer);
                                }

                                // Existing members learn of the newcomer by username and id. The
                                // newcomer then receives a Join and a Transform for each existing
                                // member, the same two forms that live traffic uses.
                                writer.Reset();
                                writer.Put((byte)MessageType.Join);
                                writer.Put(username);
                                writer.Put(id);
                                foreach (var keyValue in metting.Users)
                                {
                                    if (keyValue.Key.IsNot(peer))
                                        Send(keyValue.Key, writer);
                                }

                                // Get All Connected User Infos
                                foreach (var keyValue in metting.Users)
                                {
                                    if (keyValue.Key.IsNot(peer))
                                    {
                                        writer.Reset();
                                        writer.Put((byte)MessageType.Join);
                                        writer.Put(keyValue.Value.Username);
                                        writer.Put(keyValue.Value.Id);
                                        Send(peer, writer);

                                        writer.Reset();
                                        writer.Put((byte)MessageType.Transform);
                                        writer.Put(keyValue.Value.Identifier);
                                        keyValue.Value.GetTransform(writer);
                                        Send(peer, writer);
                                    }
                                }

                                // Macro Object
                                int macroID = inReader.GetInt();

                                // Only macros whose Id is above the client's value are resent. If
                                // the client sends 3 and the room holds macros with Ids 1 to 5,
                                // those with Ids 4 and 5 are sent, in list order.
                                for (int i = 0; i < room.MacroMettingCount; i++)
                                {
                                    MacroMeetingBase infos = room.GetMacroMettingInfos(i);
                                    
                                    if (infos.Id > macroID)
                                    {
                                        writer.Reset();
                                        room.WriteMacroMetting(writer, i);
                                        Send(peer, writer);
                                    }
                                }
                                
                                // Animator
                                me = metting.GetUser(peer);
                                // me is fetched again because the peer may have just been added. A
                                // whitelisted user fills an empty animator slot: User is cleared
                                // and Animator set, so a roles value of User becomes Animator
                                // while any other flags stay. The new value is sent only to the
                                // joiner.
                                if (room.Animator is null)
                                {
                                    if (room.IsInWhiteList(me.Identifier))
                                    {
                                        room.Animator = new WhiteList(peer, me.Identifier);

                                        var user = room.GetUser(peer);

                                        user.Roles &= ~RoomRoles.User;
                                        user.Roles |= RoomRoles.Animator;

                                        writer.Reset();
                                        writer.Put((byte)MessageType.ChangeRoomRoles);
                                        writer.Put((int)user.Roles);
                                        Send(peer, writer);

                                        System.Console.WriteLine("Animator has changed : " + metting.Animator?.Identifier);
                                    }
                                }
                            }
                            else
                            {
                                writer.Reset();
                                writer.Put((byte)MessageType.Launch);
                                writer.Put((byte)2);    // Room Join Failed
                                Send(peer, writer);

                                System.Console.WriteLine($"Room {identifier} join failed");
                            }
                        }
                        break;
                    // Block primitives are stored as a macro on the packet's meeting. The newest
                    // entry is then written out and relayed to the other members, and later
                    // joiners catch up through JoinRoom's macro loop.
                    case MessageType.SendBlockManutilatePrimitive:
                        {
                            System.Console.WriteLine(String.Format("We got : {0}", messageType));
                            metting.AddMacroMetting(inReader, MacroType.BlockManutilate);

                            writer.Reset();
                            metting.WriteMacroMetting(writer, metting.MacroMettingCount - 1);

                            foreach (var keyValue in metting.Users)
                            {
                                if (keyValue.Key.IsNot(peer))
                                    Send(keyValue.Key, writer);
                            }
                        }
                        break;
                    // Same flow as the block case, tagged as a table macro.
                    case MessageType.SendTableManutilatePrimitive:
                        {
                            System.Console.WriteLine(String.Format("We got : {0}", messageType));
                            metting.AddMacroMetting(inReader, MacroType.TableManutilate);

                            writer.Reset();
                            metting.WriteMacroMetting(writer, metting.MacroMettingCount - 1);

                            foreach (var keyValue in metting.Users)
                            {
                                if (keyValue.Key.IsNot(peer))
                                    Send(keyValue.Key, writer);
                            }
                        }
                        break;
                    // A non-animator's request is forwarded with its identifier to the first
                    // member holding Animator. A request from the animator itself, or from a
                    // non-member, produces nothing.
                    case MessageType.ChangePixelRatio:
                        {
                            System.Console.WriteLine(String.Format("We got : {0}", messageType));

                            if (me != null)
                            {
                                if (!me.Roles.Contains(RoomRoles.Animator))
                                {
                                    foreach (var keyValue in metting.Users)
                                    {
                                        if (keyValue.Value.Roles.Contains(RoomRoles.Animator))
                                        {
                                            writer.Reset();
                                            writer.Put((byte)MessageType.ChangePixelRatio);
                                            writer.Put(me.Identifier);
                                            Send(keyValue.Key, writer);

                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    // Payload: the target's identifier. Only the current animator can hand the
                    // role on; otherwise, or when the target is unknown, the break leaves the
                    // switch with nothing changed. Targeting oneself ends with Animator still set,
                    // because the target's updates run last.
                    case MessageType.ChangeRoomRoles:
                        {
                            System.Console.WriteLine(String.Format("We got : {0}", messageType));

                            var targetIdentifier = inReader.GetString();

                            NetPeer oldPeer = peer;
                            UserMetting oldUser = me;

                            NetPeer newPeer = null;
                            UserMetting newUser = null;

                            foreach (var keyValue in metting.Users)
                            {
                                if (String.Equals(keyValue.Value.Identifier, targetIdentifier))
                                {
                                    newPeer = keyValue.Key;
                                    newUser = keyValue.Value;
                                    break;
                                }
                            }

                            if (oldUser == null || newUser == null || !oldUser.Roles.Contains(RoomRoles.Animator))
                                break;

                            // Each side's new roles are sent only to that side, and Animator then
                            // records the target by identifier. Other members get no notice.
                            oldUser.Roles &= ~RoomRoles.Animator;
                            oldUser.Roles |= RoomRoles.User;

                            newUser.Roles &= ~RoomRoles.User;
                            newUser.Roles |= RoomRoles.Animator;

                            writer.Reset();
                            writer.Put((byte)MessageType.ChangeRoomRoles);
                            writer.Put((int)oldUser.Roles);
                            Send(oldPeer, writer);

                            writer.Reset();
                            writer.Put((byte)MessageType.ChangeRoomRoles);
                            writer.Put((int)newUser.Roles);
                            Send(newPeer, writer);

                            metting.Animator = new WhiteList(newPeer, newUser.Identifier);
                            System.Console.WriteLine("Animator has changed : " + metting.Animator?.Identifier);
                        }
                        break;
                    // Needs no matching meeting. The reply holds the start time and the meeting
                    // count. Each meeting then adds its identifier, an empty string, its user
                    // count, and every member's identifier and roles cast to byte, so only the low
                    // eight role bits are sent. A reader must rely on UserCount to know how many
                    // member pairs follow.
                    case MessageType.SeeMeeting:
                        {
                            System.Console.WriteLine(String.Format("We got : {0}", messageType));

                            writer.Put(startTime.ToString("O"));

                            writer.Put(mettingList.Count);
                            for (int i = 0; i < mettingList.Count; i++)
                            {
                                var m = mettingList[i];

                                writer.Put(m.Identifier);
                                writer.Put(string.Empty);
                                writer.Put(m.UserCount);

                                foreach (var keyValue in m.Users)
                                {
                                    writer.Put(keyValue.Value.Identifier);
                                    writer.Put((byte)keyValue.Value.Roles);
                                }
                            }

                            Send(peer, writer);
                        }
                        break;
                    // Payload: an int length, then that many bytes. A negative length, or one
                    // beyond what remains (10 claimed with 6 left), drops the packet. Otherwise
                    // the stored buffer is replaced and relayed after the echoed type as length
                    // then bytes; the length is written explicitly because Put on a byte array
                    // adds none.
                    case MessageType.SendRoomInfosBuffer:
                        {
                            System.Console.WriteLine(String.Format("We got : {0}", messageType));

                            int length = inReader.GetInt();
                            if (length < 0 || length > inReader.AvailableBytes)
                                break;

                            metting.RoomInfosBuffer = new byte[length];
                            inReader.GetBytes(metting.RoomInfosBuffer, length);

                            writer.Put(length);
                            writer.Put(metting.RoomInfosBuffer);

                            foreach (var keyValue in metting.Users)
                            {
                                if (keyValue.Key.IsNot(peer))
                                    Send(keyValue.Key, writer);
                            }
                        }
                        break;
                    // Same layout and checks as SendRoomInfosBuffer. The stored copy is what
                    // JoinRoom replays to newcomers.
                    case MessageType.SendUserRepositoryConnectionBuffer:
                        {
                            System.Console.WriteLine(String.Format("We got : {0}", messageType));

                            int length = inReader.GetInt();
                            if (length < 0 || length > inReader.AvailableBytes)
                                break;

                            metting.UserRepositoryConnectionBuffer = new byte[length];
                            inReader.GetBytes(metting.UserRepositoryConnectionBuffer, length);

                            writer.Put(length);
                            writer.Put(metting.UserRepositoryConnectionBuffer);

                            foreach (var keyValue in metting.Users)
                            {
                                if (keyValue.Key.IsNot(peer))
                                    Send(keyValue.Key, writer);
                            }
                        }
                        break;
                    // Answers with SendRooms: the meeting count, then for each meeting the Name
                    // from CreateDescription and an empty string. No password or membership is
                    // needed.
                    case MessageType.GetRooms:
                        {
                            System.Console.WriteLine(String.Format("We got : {0}", messageType));

                            writer.Reset();
                            writer.Put((byte)MessageType.SendRooms);

                            writer.Put(mettingList.Count);
                            for (int i = 0; i < mettingList.Count; i++)
                            {
                                var desc = mettingList[i].CreateDescription();

                                writer.Put(desc.Name);
                                writer.Put(string.Empty);
                            }

                            Send(peer, writer);
                        }
                        break;
                }

                // Returns the reader to LiteNetLib's pool once the packet is handled, so nothing
                // may read from it afterwards.
                inReader.Recycle();
            }
            catch
            {
                // Any exception from a handler becomes this one log line, and the sender gets no
                // reply.
                System.Console.WriteLine("Unknow Error");
            }
        }

        public void OnNetworkReceiveUnconnected(IPEndPoint remoteEndPoint, NetPacketReader reader, UnconnectedMessageType messageType)
        {
        }

        public void OnNetworkLatencyUpdate(NetPeer peer, int latency)
        {
        }

        /// <summary>
        /// Admits a peer only while fewer than maxConnections peers are connected and its key
        /// matches the fixed key. With the default of 10, a request arriving while ten peers are
        /// connected is rejected.
        /// </summary>
        public void OnConnectionRequest(ConnectionRequest request)
        {
            if (netManager.ConnectedPeersCount < maxConnections)
                request.AcceptIfKey("SomeConnectionKey");
            else
                request.Reject();
        }

        /// <summary>
        /// Single send path, so all replies and relays share DefaultDeliveryMethod.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private void Send(NetPeer peer, NetDataWriter writer)
        {
            peer.Send(writer, DefaultDeliveryMethod);
        }

        /// <summary>
        /// Returns the first meeting whose identifier and password both match by ordinal,
        /// case-sensitive comparison, or null if none does.
        /// </summary>
        private Metting FindMettingInList(string inIdentifier, string inPassword)
        {
            for (int i = 0; i < mettingList.Count; i++)
            {
                var m = mettingList[i];
                if (String.Equals(m.Identifier, inIdentifier, System.StringComparison.Ordinal) && String.Equals(m.Password, inPassword, System.StringComparison.Ordinal))
                    return m;
            }

            return null;
        }
    }
}
