/*
 * Tests run the meeting server on a free loopback UDP port and drive it with LiteNetLib clients.
 * StartServer takes the port and the connection limit through OptionsUtilities, as Program.Main
 * does, and waits until the system lists the port as a UDP listener. Each MeetingPeer writes a
 * kind byte, the room and the password, then an optional payload, and keeps every packet it
 * receives. A test asks a peer for the next packet of a given kind, or checks that none arrives
 * within a short wait. The tests cover room creation and joining, relayed poses and buffers, role
 * handover and disconnects, room listings, the diagnostic client and the discovery service; every
 * server test stops its server in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GalriVo.Base.Context;
using GalriVo.Base.Rooms;
using GalriVo.Network;
using GalriVo.Network.Mettings;
using LiteNetLib;
using LiteNetLib.Utils;
using TelmeTro;
using TelmeTroKernel;
using TelmeTroKernel.Options;
using Xunit;

namespace GalriVo.Tests
{
    /// <summary>
    /// The meeting server (TelmeTro's MettingServer) and the discovery service as Program.Main starts them,
    /// driven over UDP on loopback by LiteNetLib clients that write the packets the meeting clients write.
    /// </summary>
    public class MeetingsTests
    {
        /// <summary>
        /// Bounds both WaitUntil and the default wait of MeetingPeer.Take, so a missing answer
        /// fails a test after 5 seconds rather than hanging it.
        /// </summary>
        private const int WaitMilliseconds = 5000;

        #region Helpers

        /// <summary>
        /// Binding to port 0 makes the system pick a free port, and the probe socket is closed on
        /// return so the server can bind that port.
        /// </summary>
        internal static int FreeUdpPort()
        {
            using var probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            return ((IPEndPoint)probe.Client.LocalEndPoint).Port;
        }

        /// <summary>
        /// Matches on the port number alone, whatever local address the listener is bound to.
        /// </summary>
        private static bool UdpPortListened(int inPort)
        {
            return IPGlobalProperties.GetIPGlobalProperties().GetActiveUdpListeners().Any(e => e.Port == inPort);
        }

        /// <summary>
        /// Polls every 10 ms. The deadline is checked only while the condition is still false, so a
        /// condition that turns true just at the deadline still passes.
        /// </summary>
        private static void WaitUntil(Func<bool> inCondition)
        {
            DateTime end = DateTime.UtcNow.AddMilliseconds(WaitMilliseconds);
            while (!inCondition())
            {
                Assert.True(DateTime.UtcNow < end, "timed out");
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Starts the meeting server on loopback, on the port and with the connection limit the options
        /// give (the port set to a free one), as Program.Main starts it.
        /// </summary>
        private static MettingServer StartServer(Guid inServerIdentifier, int inRepositoryPort, bool inUseHttps, out int outPort)
        {
            // The options come from the shared ApplicationContext, so any change to them would be
            // seen by every later test.
            TelmeTroMettingOptions options = ApplicationContext.Current.OptionsManager.Get<TelmeTroMettingOptions>();
            int previousPort = options.ServerPort;
            // The port is set only long enough for OptionsUtilities to read it, and the previous
            // value is put back two lines later so the saved options stay unchanged.
            options.ServerPort = FreeUdpPort();
            int port = OptionsUtilities.GetMettingServerPort();
            // The limit comes through OptionsUtilities as the program reads it; the kernel test
            // shows that a limit of 1 or less is read as 10.
            int maxConnections = OptionsUtilities.GetMettingServerMaxConnections();
            options.ServerPort = previousPort;

            // The server identifier, the repository port and the HTTPS flag set here are what the
            // RoomCreated answer carries after its status byte.
            var server = new MettingServer(IPAddress.Loopback, IPAddress.IPv6Loopback, port, maxConnections) { ServerIdentifier = inServerIdentifier, RepositoryPort = inRepositoryPort, RepositoryUseHttps = inUseHttps };
            server.Run();
            // Waiting for the listener means the first client connects to a port that is already
            // bound.
            WaitUntil(() => UdpPortListened(port));
            outPort = port;
            return server;
        }

        /// <summary>
        /// A meeting client: connects with the server's key, keeps every packet it receives and
        /// pumps its events only while a test waits for a packet.
        /// </summary>
        private sealed class MeetingPeer : IDisposable
        {
            private readonly NetManager manager;
            /// <summary>
            /// Holds packets in arrival order. Take removes only the packet it returns, so packets
            /// of other kinds stay queued for later calls, and kinds can be read in any order.
            /// </summary>
            private readonly List<byte[]> received = new List<byte[]>();
            private readonly NetPeer server;

            public string Username { get; }
            public string Id { get; }
            /// <summary>
            /// Joins the id and the username, for example "7_anna"; relayed poses, disconnects and
            /// role changes name a user by this string.
            /// </summary>
            public string Identifier => Id + "_" + Username;

            public MeetingPeer(int inPort, string inUsername, string inId)
            {
                Username = inUsername;
                Id = inId;

                var listener = new EventBasedNetListener();
                // The bytes are taken from the reader before Recycle hands the reader back to
                // LiteNetLib.
                listener.NetworkReceiveEvent += (peer, reader, channel, method) =>
                {
                    received.Add(reader.GetRemainingBytes());
                    reader.Recycle();
                };
                manager = new NetManager(listener);
                // Port 0 lets each client bind any free local port, on both IPv4 and IPv6
                // loopback.
                Assert.True(manager.Start(IPAddress.Loopback, IPAddress.IPv6Loopback, 0));
                // The returned peer is the server connection that Send writes to.
                server = manager.Connect("127.0.0.1", inPort, "SomeConnectionKey");

                // The server's first packet says the connection is accepted.
                Assert.Equal(new byte[] { 1 }, Take(p => true));
            }

            /// <summary>
            /// Every request starts with the kind byte, the room and the password, even when the
            /// room is unused (GetRooms sends empty strings). ReliableOrdered keeps one peer's
            /// requests in the order they were sent, and PollEvents here also takes in packets that
            /// have already arrived.
            /// </summary>
            public void Send(MessageType inType, string inRoom, string inPassword, Action<NetDataWriter> inPayload = null)
            {
                var writer = new NetDataWriter();
                writer.Put((byte)inType);
                writer.Put(inRoom);
                writer.Put(inPassword);
                inPayload?.Invoke(writer);
                server.Send(writer, DeliveryMethod.ReliableOrdered);
                manager.PollEvents();
            }

            /// <summary>
            /// Because of the do-while, the queue is polled at least once even for a wait of 0 ms.
            /// The first matching packet in arrival order is returned and removed; null means
            /// nothing matched before the deadline.
            /// </summary>
            private byte[] Take(Func<byte[], bool> inMatch, int inMilliseconds = WaitMilliseconds)
            {
                DateTime end = DateTime.UtcNow.AddMilliseconds(inMilliseconds);
                do
                {
                    manager.PollEvents();
                    int index = received.FindIndex(p => inMatch(p));
                    if (index >= 0)
                    {
                        byte[] packet = received[index];
                        received.RemoveAt(index);
                        return packet;
                    }
                    Thread.Sleep(10);
                }
                while (DateTime.UtcNow < end);

                return null;
            }

            /// <summary>
            /// The next packet of that kind, read past its kind byte.
            /// </summary>
            public NetDataReader Receive(MessageType inType)
            {
                // Fails the test when no packet of that kind arrives within WaitMilliseconds.
                byte[] packet = Take(p => p.Length > 0 && p[0] == (byte)inType);
                Assert.True(packet != null, $"no {inType} received");
                var reader = new NetDataReader(packet);
                // Skips the kind byte, so the caller reads the payload fields in the order they
                // were written.
                reader.GetByte();
                return reader;
            }

            /// <summary>
            /// Whether a packet of that kind arrives within the given time.
            /// </summary>
            public bool Receives(MessageType inType, int inMilliseconds)
            {
                // Used to check that a packet does not arrive: the answer is false once the wait
                // is over, and a packet that comes later stays queued.
                return Take(p => p.Length > 0 && p[0] == (byte)inType, inMilliseconds) != null;
            }

            public void Dispose()
            {
                // Stopping the client closes its connection; the role tests use Dispose to make a
                // user leave its room.
                manager.Stop();
            }
        }

        private static void CreateRoom(MeetingPeer inPeer, string inRoom, string inPassword)
        {
            // A creation payload is the creator's username, then its id.
            inPeer.Send(MessageType.CreateRoom, inRoom, inPassword, w => { w.Put(inPeer.Username); w.Put(inPeer.Id); });
        }

        private static void JoinRoom(MeetingPeer inPeer, string inRoom, string inPassword)
        {
            // A join payload is the username, the id and a trailing -1.
            inPeer.Send(MessageType.JoinRoom, inRoom, inPassword, w => { w.Put(inPeer.Username); w.Put(inPeer.Id); w.Put(-1); });
        }

        /// <summary>
        /// A head and two hands as UserMetting reads them, each float from the seed.
        /// </summary>
        private static void PutTransform(NetDataWriter inWriter, float inSeed)
        {
            // The head is 10 floats, seed to seed+9.
            for (int i = 0; i < 10; i++)
                inWriter.Put(inSeed + i);
            // Each hand is a true flag and then 13 floats: hand 0 writes seed+100 to seed+112 and
            // hand 1 writes seed+200 to seed+212. With seed 20 the last float is 232, which the
            // relay test checks. The whole pose is 36 floats.
            for (int hand = 0; hand < 2; hand++)
            {
                inWriter.Put(true);
                for (int i = 0; i < 13; i++)
                    inWriter.Put(inSeed + 100 * (hand + 1) + i);
            }
        }

        /// <summary>
        /// Reads the layout PutTransform writes and asserts that both hand flags are true; the
        /// array holds 36 floats in the order they were written.
        /// </summary>
        private static float[] GetTransform(NetDataReader inReader)
        {
            var values = new List<float>();
            for (int i = 0; i < 10; i++)
                values.Add(inReader.GetFloat());
            for (int hand = 0; hand < 2; hand++)
            {
                Assert.True(inReader.GetBool());
                for (int i = 0; i < 13; i++)
                    values.Add(inReader.GetFloat());
            }
            return values.ToArray();
        }

        #endregion

        [Fact]
        public void CreateRoom_AnswersRoomCreated_ThenJoinAndTransformAreRelayed()
        {
            Guid serverIdentifier = Guid.NewGuid();
            // Repository port 5051 and HTTPS set to true, so the RoomCreated fields can be checked
            // against known values.
            MettingServer server = StartServer(serverIdentifier, 5051, true, out int port);
            try
            {
                using var owner = new MeetingPeer(port, "anna", "7");
                CreateRoom(owner, "123456789", "abcdef");
                NetDataReader created = owner.Receive(MessageType.RoomCreated);
                // Status 0 for the creation, then the server identifier as a string, the
                // repository port and the HTTPS flag.
                Assert.Equal(0, created.GetByte());
                Assert.Equal(serverIdentifier.ToString(), created.GetString());
                Assert.Equal(5051, created.GetInt());
                Assert.True(created.GetBool());

                // The same identifier cannot be created twice.
                using var other = new MeetingPeer(port, "carl", "9");
                CreateRoom(other, "123456789", "zzzzzz");
                // A second creation of an existing room identifier is answered with Launch
                // carrying status 1, and no RoomCreated.
                Assert.Equal(1, other.Receive(MessageType.Launch).GetByte());

                // The owner's pose, then the room information, before anyone joins.
                owner.Send(MessageType.Transform, "123456789", "abcdef", w => PutTransform(w, 1.0f));
                // The pose and both buffers are sent before anyone joins, so the checks below show
                // that the server keeps them and hands them to a later joiner.
                byte[] infos = Encoding.UTF8.GetBytes("room infos");
                owner.Send(MessageType.SendRoomInfosBuffer, "123456789", "abcdef", w => { w.Put(infos.Length); w.Put(infos); });
                owner.Send(MessageType.SendBlockManutilatePrimitive, "123456789", "abcdef", w => { w.Put(3); w.Put(new byte[] { 4, 5, 6 }); });

                using var guest = new MeetingPeer(port, "bob", "8");
                JoinRoom(guest, "123456789", "abcdef");
                // Status 0 means the join is accepted.
                Assert.Equal(0, guest.Receive(MessageType.Launch).GetByte());
                NetDataReader roomInfos = guest.Receive(MessageType.SendRoomInfosBuffer);
                // The buffer is length-prefixed: an int count, then that many bytes.
                byte[] receivedInfos = new byte[roomInfos.GetInt()];
                roomInfos.GetBytes(receivedInfos, receivedInfos.Length);
                Assert.Equal(infos, receivedInfos);

                // The owner learns of the guest; the guest of the owner and its pose, and of the recorded macro.
                NetDataReader joined = owner.Receive(MessageType.Join);
                Assert.Equal("bob", joined.GetString());
                Assert.Equal("8", joined.GetString());
                NetDataReader present = guest.Receive(MessageType.Join);
                Assert.Equal("anna", present.GetString());
                Assert.Equal("7", present.GetString());
                NetDataReader ownerPose = guest.Receive(MessageType.Transform);
                // A relayed pose starts with the sender's Identifier, then the 36 floats.
                Assert.Equal("7_anna", ownerPose.GetString());
                Assert.Equal(1.0f, GetTransform(ownerPose)[0]);
                NetDataReader macro = guest.Receive(MessageType.SendBlockManutilatePrimitive);
                // The relayed macro carries a 0 int before the 3 that the owner wrote.
                Assert.Equal(0, macro.GetInt());
                Assert.Equal(3, macro.GetInt());

                // A pose is relayed to the room's other users only.
                guest.Send(MessageType.Transform, "123456789", "abcdef", w => PutTransform(w, 20.0f));
                NetDataReader guestPose = owner.Receive(MessageType.Transform);
                Assert.Equal("8_bob", guestPose.GetString());
                float[] pose = GetTransform(guestPose);
                Assert.Equal(20.0f, pose[0]);
                Assert.Equal(20.0f + 212, pose[pose.Length - 1]);
                // The sender gets no copy of its own pose, and "other", whose creation was
                // refused, is in no room and gets nothing either.
                Assert.False(guest.Receives(MessageType.Transform, 300));
                Assert.False(other.Receives(MessageType.Transform, 100));

                // A user who does not animate asks the animator for its pixel ratio.
                guest.Send(MessageType.ChangePixelRatio, "123456789", "abcdef");
                // Carries the asking user's Identifier to the owner, the room's animator.
                Assert.Equal("8_bob", owner.Receive(MessageType.ChangePixelRatio).GetString());
            }
            finally
            {
                // The using declarations inside try dispose the clients when the try block ends,
                // before this Stop runs.
                server.Stop();
            }
        }

        [Fact]
        public void JoinRoom_WithAWrongPassword_IsRefused()
        {
            // The repository port and the HTTPS flag are not checked here, so 0 and false serve.
            MettingServer server = StartServer(Guid.NewGuid(), 0, false, out int port);
            try
            {
                using var owner = new MeetingPeer(port, "anna", "7");
                CreateRoom(owner, "111222333", "secret");
                owner.Receive(MessageType.RoomCreated);

                using var intruder = new MeetingPeer(port, "eve", "6");
                JoinRoom(intruder, "111222333", "wrong!");
                // Status 2 for a wrong password, and the owner hears of no Join.
                Assert.Equal(2, intruder.Receive(MessageType.Launch).GetByte());
                Assert.False(owner.Receives(MessageType.Join, 300));

                // Not in the room: the owner's poses do not reach it.
                owner.Send(MessageType.Transform, "111222333", "secret", w => PutTransform(w, 1.0f));
                Assert.False(intruder.Receives(MessageType.Transform, 300));

                // An unknown room is refused the same way.
                JoinRoom(intruder, "999999999", "secret");
                // The same status 2 is given for a room identifier that does not exist.
                Assert.Equal(2, intruder.Receive(MessageType.Launch).GetByte());
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void GetRooms_AndSeeMeeting_ListTheRooms()
        {
            MettingServer server = StartServer(Guid.NewGuid(), 0, false, out int port);
            try
            {
                using var owner = new MeetingPeer(port, "anna", "7");
                CreateRoom(owner, "123456789", "abcdef");
                owner.Receive(MessageType.RoomCreated);
                using var guest = new MeetingPeer(port, "bob", "8");
                JoinRoom(guest, "123456789", "abcdef");
                guest.Receive(MessageType.Launch);

                // GetRooms needs no room or password, so both strings are sent empty.
                guest.Send(MessageType.GetRooms, string.Empty, string.Empty);
                NetDataReader rooms = guest.Receive(MessageType.SendRooms);
                // A count of rooms, then two strings for each room: its identifier, and a string
                // that is empty here.
                Assert.Equal(1, rooms.GetInt());
                Assert.Equal("123456789", rooms.GetString());
                Assert.Equal(string.Empty, rooms.GetString());

                // The diagnostic client reads the meetings, their users and roles.
                var diag = new DiagMeetingClient("127.0.0.1", port);
                // The event's meetings are turned into a task the test can wait on; TrySetResult
                // keeps a second event from throwing.
                var received = new TaskCompletionSource<List<Metting>>();
                diag.DiagReceived += (sender, e) => received.TrySetResult(e.Meetings);
                diag.RequestDiag(true);
                try
                {
                    Assert.True(received.Task.Wait(WaitMilliseconds), "no diag received");
                }
                finally
                {
                    // Stopped in finally, so the diagnostic client is stopped even when no answer
                    // came.
                    diag.Stop();
                }
                Metting meeting = Assert.Single(received.Task.Result);
                Assert.Equal("123456789", meeting.Identifier);
                Assert.Equal(string.Empty, meeting.Password);
                // Both users are listed, each named by its identifier.
                Assert.Equal(2, meeting.UserCount);
                // The users are listed in joining order, with the owner first, and each Username
                // holds the peer's Identifier.
                Assert.Equal(new[] { (owner.Identifier, RoomRoles.Owner | RoomRoles.Animator), (guest.Identifier, RoomRoles.User) },
                    meeting.Users.Select(u => (u.Value.Username, u.Value.Roles)));
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void ChangeRoomRoles_ThenTheAnimatorsDisconnect_IsRelayedAndTheAnimatorReassigned()
        {
            MettingServer server = StartServer(Guid.NewGuid(), 0, false, out int port);
            try
            {
                using var owner = new MeetingPeer(port, "anna", "7");
                CreateRoom(owner, "123456789", "abcdef");
                owner.Receive(MessageType.RoomCreated);
                // Not a using declaration, because the test disposes the guest itself to make it
                // leave the room.
                var guest = new MeetingPeer(port, "bob", "8");
                JoinRoom(guest, "123456789", "abcdef");
                guest.Receive(MessageType.Launch);
                owner.Receive(MessageType.Join);

                // A member who does not animate cannot take the animation.
                guest.Send(MessageType.ChangeRoomRoles, "123456789", "abcdef", w => w.Put(guest.Identifier));
                // The request is ignored: the guest gets no role change within 300 ms.
                Assert.False(guest.Receives(MessageType.ChangeRoomRoles, 300));

                // The owner hands the animation to the guest.
                owner.Send(MessageType.ChangeRoomRoles, "123456789", "abcdef", w => w.Put(guest.Identifier));
                // The owner keeps Owner but drops Animator for User, and the guest gets Animator
                // alone.
                Assert.Equal(RoomRoles.Owner | RoomRoles.User, (RoomRoles)owner.Receive(MessageType.ChangeRoomRoles).GetInt());
                Assert.Equal(RoomRoles.Animator, (RoomRoles)guest.Receive(MessageType.ChangeRoomRoles).GetInt());

                // The repository connection is kept and relayed.
                byte[] connection = Encoding.UTF8.GetBytes("repository");
                // Length-prefixed like the room buffer; only the relayed length is checked.
                guest.Send(MessageType.SendUserRepositoryConnectionBuffer, "123456789", "abcdef", w => { w.Put(connection.Length); w.Put(connection); });
                NetDataReader relayed = owner.Receive(MessageType.SendUserRepositoryConnectionBuffer);
                Assert.Equal(connection.Length, relayed.GetInt());

                // The animator leaves: the owner is told, and animates again.
                guest.Dispose();
                Assert.Equal(guest.Identifier, owner.Receive(MessageType.UserDisconnect).GetString());
                // Once the animator is gone, the owner gets Animator back.
                Assert.Equal(RoomRoles.Animator, (RoomRoles)owner.Receive(MessageType.ChangeRoomRoles).GetInt());
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void AnimatorHandedOverAndBack_ThenTheOwnerLeaves_TheFormerAnimatorAnimatesAgain()
        {
            MettingServer server = StartServer(Guid.NewGuid(), 0, false, out int port);
            try
            {
                // Disposed by the test itself to make the owner leave, so it is not a using
                // declaration.
                var owner = new MeetingPeer(port, "anna", "7");
                CreateRoom(owner, "123456789", "abcdef");
                owner.Receive(MessageType.RoomCreated);
                using var guest = new MeetingPeer(port, "bob", "8");
                JoinRoom(guest, "123456789", "abcdef");
                guest.Receive(MessageType.Launch);

                owner.Send(MessageType.ChangeRoomRoles, "123456789", "abcdef", w => w.Put(guest.Identifier));
                owner.Receive(MessageType.ChangeRoomRoles);
                guest.Receive(MessageType.ChangeRoomRoles);
                guest.Send(MessageType.ChangeRoomRoles, "123456789", "abcdef", w => w.Put(owner.Identifier));
                // Handing the animation back leaves the guest a plain User and makes the owner
                // Owner|Animator again.
                Assert.Equal(RoomRoles.User, (RoomRoles)guest.Receive(MessageType.ChangeRoomRoles).GetInt());
                Assert.Equal(RoomRoles.Owner | RoomRoles.Animator, (RoomRoles)owner.Receive(MessageType.ChangeRoomRoles).GetInt());

                // The guest, allowed to animate since the owner handed it the animation, takes it back.
                owner.Dispose();
                Assert.Equal(owner.Identifier, guest.Receive(MessageType.UserDisconnect).GetString());
                // Although it no longer animates, the guest gets Animator once the owner leaves.
                Assert.Equal(RoomRoles.Animator, (RoomRoles)guest.Receive(MessageType.ChangeRoomRoles).GetInt());
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void Run_OnAPortInUse_Throws()
        {
            // Another program already listens on the meeting port.
            using var other = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            // The probe socket stays open through the assertion, so the port is still held when
            // Run tries to bind it.
            int port = ((IPEndPoint)other.Client.LocalEndPoint).Port;
            var server = new MettingServer(IPAddress.Loopback, IPAddress.IPv6Loopback, port, 10);
            // The server never starts, so there is nothing to stop.
            Assert.Throws<InvalidOperationException>(() => server.Run());
        }

        [Fact]
        public void DiscoveryClient_FindsTheDiscoveryService()
        {
            int discoveryPort = FreeUdpPort();
            // The two ports given after the discovery port are the repository port and the meeting
            // server port that the answer carries back.
            var service = new DiscoveryService(discoveryPort, 5051, 9051);
            service.Run();
            try
            {
                WaitUntil(() => UdpPortListened(discoveryPort));

                var client = new DiscoveryClient(IPAddress.Loopback, discoveryPort);
                // The request goes to loopback on the discovery port, and the wait below is
                // bounded by WaitMilliseconds.
                Task<DiscoveryResult> discovery = client.DiscoverAsync();
                Assert.True(discovery.Wait(WaitMilliseconds), "no discovery answer");
                Assert.NotNull(discovery.Result);
                Assert.True(IPAddress.TryParse(discovery.Result.IpAddress, out IPAddress address));
                // The answer's address must parse as an IPv4 address.
                Assert.Equal(AddressFamily.InterNetwork, address.AddressFamily);
                Assert.Equal(5051, discovery.Result.RepositoryPort);
                Assert.Equal(9051, discovery.Result.MeetingServerPort);
            }
            finally
            {
                // The service checks its flag after each datagram: wake it until Stop returns.
                Task stop = Task.Run(service.Stop);
                // Any datagram does; each one lets the service check its stop flag again.
                using var wake = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
                byte[] bytes = Encoding.UTF8.GetBytes("stop");
                // Up to 50 sends, each after a 100 ms wait for Stop, so about 5 seconds before the
                // assertion below fails.
                for (int i = 0; i < 50 && !stop.Wait(100); i++)
                    wake.Send(bytes, bytes.Length, new IPEndPoint(IPAddress.Loopback, discoveryPort));
                Assert.True(stop.IsCompleted);
            }
        }
    }
}
