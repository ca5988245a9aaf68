/*
 * Exercises the networking pieces over real loopback sockets and generated protobuf types: a
 * serialize-and-parse round trip of the storage schema's messages, connector configurations taken
 * to their gRPC form and back, the diagnostic meeting client against an in-process LiteNetLib
 * server, and the UDP discovery service. The socket tests retry or poll in bounded loops instead
 * of waiting once, because the code under test binds or answers on threads of its own. ReceiveText
 * is the one receive helper, and it turns a socket error into null so that silence becomes an
 * assertion failure rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.WellKnownTypes;
using GalriVo.Base.Storages;
using GalriVo.Network;
using GalriVo.Network.Mettings;
using LiteNetLib;
using LiteNetLib.Utils;
using Xunit;

namespace GalriVo.Tests
{
    public class NetworkTests
    {
        /// <summary>
        /// Waits for one datagram for at most inTimeoutMs and decodes it as UTF-8. A timeout raises
        /// SocketException, which is mapped to null. Callers read that null both as "resend" and as
        /// "nothing was answered".
        /// </summary>
        private static string ReceiveText(UdpClient inClient, int inTimeoutMs)
        {
            // The timeout is set on every call, so the same client can wait 250 ms while probing
            // and 500 ms when proving silence.
            inClient.Client.ReceiveTimeout = inTimeoutMs;
            // Receive fills in the sender's endpoint by ref; the value is not used after the call.
            IPEndPoint from = null;
            try
            {
                return Encoding.UTF8.GetString(inClient.Receive(ref from));
            }
            catch (SocketException)
            {
                return null;
            }
        }

        [Fact]
        public void ConnectedStorageMessagesRoundTripThroughTheirParsers()
        {
            // Every message of the schema has its class, and the service its 24 methods.
            var descriptor = ConnectedstorageReflection.Descriptor;
            // These are the counts of the generated schema, 72 messages and 24 RPCs. Adding or
            // removing a message or a method changes them and fails here.
            Assert.Equal(72, descriptor.MessageTypes.Count);
            // A non-null ClrType on every descriptor shows that each message has its generated C#
            // class.
            Assert.All(descriptor.MessageTypes, m => Assert.NotNull(m.ClrType));
            Assert.Equal(24, descriptor.Services[0].Methods.Count);

            // The root is the only folder with GrpcIsRoot set, and its connector id is the empty
            // Guid in string form.
            var root = new GrpcStorageFolder { GrpcConnectorId = Guid.Empty.ToString(), GrpcPath = "/", GrpcIsRoot = true };
            var folder = new GrpcStorageFolder { GrpcName = "models", GrpcPath = "/models", GrpcParentFolder = root };
            // The thumbnail is itself a GrpcStorageFile nested in the file, so the round trip
            // covers a message inside its own type, as the folder's parent does.
            var file = new GrpcStorageFile { GrpcName = "part", GrpcPath = "/models/part.stl", GrpcExt = ".stl", GrpcThumbnail = new GrpcStorageFile { GrpcPath = "/models/part.stl.png" } };
            var reply = new GetItemsReply();
            reply.Items.Add(new GetItemsReply.Types.GetItemReply { Folder = folder });
            reply.Items.Add(new GetItemsReply.Types.GetItemReply { File = file });

            // Protobuf messages compare by value, so any field lost between ToByteArray and
            // ParseFrom fails the equality below.
            GetItemsReply parsed = GetItemsReply.Parser.ParseFrom(reply.ToByteArray());

            Assert.Equal(reply, parsed);
            // The oneof case shows which of Folder or File each item carries after parsing.
            Assert.Equal(GetItemsReply.Types.GetItemReply.ItemTypeOneofCase.Folder, parsed.Items[0].ItemTypeCase);
            Assert.Equal(GetItemsReply.Types.GetItemReply.ItemTypeOneofCase.File, parsed.Items[1].ItemTypeCase);
            // The optional root flag keeps its presence: set on the root, absent on the child.
            Assert.True(parsed.Items[0].Folder.GrpcParentFolder.HasGrpcIsRoot);
            // Presence is what separates "never set" from "set to false"; without the optional
            // flag both would read as false.
            Assert.False(parsed.Items[0].Folder.HasGrpcIsRoot);
            Assert.Equal("/models/part.stl.png", parsed.Items[1].File.Thumbnail.Path);

            var licences = new GetLicensesReply();
            // Timestamp.FromDateTime accepts only a UTC DateTime, which is why the Kind is given
            // explicitly.
            licences.Licences.Add(new GrpcLicenseData { GrpcProduct = "product", GrpcQuantity = 2, GrpcExpiration = Timestamp.FromDateTime(new DateTime(2030, 1, 1, 0, 0, 0, DateTimeKind.Utc)) });
            Assert.Equal(licences, GetLicensesReply.Parser.ParseFrom(licences.ToByteArray()));

            var versions = new GetVersionsReply { ApplicationVersion = "1.0", TelmeTroId = Guid.Empty.ToString() };
            Assert.Equal(versions, GetVersionsReply.Parser.ParseFrom(versions.ToByteArray()));
        }

        [Fact]
        public void NetworkConnectorConfigurationsGoToTheirGrpcFormAndBack()
        {
            var connectorId = Guid.NewGuid();
            var storageId = Guid.NewGuid();
            var source = new List<IStorageConnectorConfiguration>
            {
                new NetworkStorageConnectorConfiguration(connectorId, "server", 5051, true, new StorageConfiguration(storageId, "/models", "Models")),
            };
            var grpc = new RepeatedField<GrpcStorageConnectorConfiguration>();
            // Fill works in both directions by overload: here from the program's configurations
            // into the repeated gRPC field, and below from that field back into a local list.
            ConnectedStorageClient.Fill(source, grpc);

            // Unknown connectors are added to a new list.
            var local = new List<IStorageConnectorConfiguration>();
            // Given an empty local list, Fill leaves it untouched and returns the one unknown
            // connector in a new list.
            List<IStorageConnectorConfiguration> added = ConnectedStorageClient.Fill(grpc, local);
            Assert.Empty(local);
            var network = Assert.IsType<NetworkStorageConnectorConfiguration>(Assert.Single(added));
            Assert.Equal(connectorId, network.ConnectorIdentifier);
            Assert.Equal(("server", 5051, true), (network.Host, network.Port, network.UseHttps));
            var storage = Assert.Single(network.StorageConfigurations);
            Assert.Equal((storageId, "/models", "Models"), (storage.Identifier, storage.Path, storage.Name));

            // Known connectors are updated in place: nothing added, the storage renamed.
            grpc[0].Configurations[0].Name = "Parts";
            // Passing added as the local list makes the connector known. Fill then returns null
            // instead of a list and renames the storage on the same network object checked above.
            Assert.Null(ConnectedStorageClient.Fill(grpc, added));
            Assert.Equal("Parts", Assert.Single(network.StorageConfigurations).Name);
        }

        [Fact]
        public void DiagMeetingClientReadsTheMeetingsOfADiagAnswer()
        {
            // A meeting server on loopback that answers the diagnostic as MettingServer does.
            var listener = new EventBasedNetListener();
            var server = new NetManager(listener);
            // Only a client presenting this exact key is accepted; with any other key it would
            // never receive a diagnostic.
            listener.ConnectionRequestEvent += request => request.AcceptIfKey("SomeConnectionKey");
            string requestRoom = null;
            listener.NetworkReceiveEvent += (peer, reader, channel, method) =>
            {
                // A request is a MessageType byte followed by two strings. The strings are
                // recorded joined by '|' so the test can check what the client sent.
                var kind = (MessageType)reader.GetByte();
                requestRoom = reader.GetString() + "|" + reader.GetString();
                // Requests of any other kind are recorded but get no answer.
                if (kind != MessageType.SeeMeeting)
                    return;
                var writer = new NetDataWriter();
                // The reply is the SeeMeeting byte, a round-trip ("O") timestamp and a meeting
                // count of 1. Then come that meeting's identifier and password, a user count of 1,
                // and one user made of a string and a role byte that combines the Owner and
                // Animator flags.
                writer.Put((byte)MessageType.SeeMeeting);
                writer.Put(DateTime.UtcNow.ToString("O"));
                writer.Put(1);
                writer.Put("123456789");
                writer.Put("secret");
                writer.Put(1);
                writer.Put("7_ana");
                writer.Put((byte)(GalriVo.Base.Rooms.RoomRoles.Owner | GalriVo.Base.Rooms.RoomRoles.Animator));
                peer.Send(writer, DeliveryMethod.ReliableOrdered);
            };
            // Port 0 on both loopbacks lets the system pick a free port, which the client gets
            // from LocalPort.
            Assert.True(server.Start(IPAddress.Loopback, IPAddress.IPv6Loopback, 0));
            var client = new DiagMeetingClient("127.0.0.1", server.LocalPort);
            try
            {
                List<Metting> meetings = null;
                client.DiagReceived += (sender, e) => meetings = e.Meetings;
                client.RequestDiag(true);
                // Up to 200 polls 15 ms apart, about 3 s. PollEvents runs the listener's handlers
                // on this thread, so without it the server never answers.
                for (int i = 0; i < 200 && meetings == null; i++)
                {
                    server.PollEvents();
                    System.Threading.Thread.Sleep(15);
                }

                Assert.NotNull(meetings);
                // The client sent two empty strings, so only the separator was recorded.
                Assert.Equal("|", requestRoom);
                Metting meeting = Assert.Single(meetings);
                Assert.Equal(("123456789", "secret", 1), (meeting.Identifier, meeting.Password, meeting.UserCount));
            }
            finally
            {
                client.Stop();
                server.Stop();
            }
        }

        [Fact]
        public void DiscoveryServiceAnswersTheRequestLineOnly()
        {
            int port = MeetingsTests.FreeUdpPort();
            // The two trailing numbers come back unchanged as the third and fourth fields of the
            // response.
            var service = new DiscoveryService(port, 5051, 9051);
            service.Run();
            var serviceEndPoint = new IPEndPoint(IPAddress.Loopback, port);
            // The client is bound to loopback with its own port so the service's replies come back
            // to it.
            using var client = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            try
            {
                byte[] request = Encoding.UTF8.GetBytes("DISCOVER_TELMETRO_REQUEST");
                string response = null;
                // The service binds inside its task: resend until it answers, bounded.
                for (int i = 0; i < 20 && response == null; i++)
                {
                    // Each resend gives a service that has not yet bound another chance; 20 tries
                    // of 250 ms bound the wait to about 5 s.
                    client.Send(request, request.Length, serviceEndPoint);
                    response = ReceiveText(client, 250);
                }

                Assert.NotNull(response);
                // The expected answer has the form "DISCOVER_TELMETRO_RESPONSE|address|5051|9051".
                string[] parts = response.Split('|');
                Assert.Equal(4, parts.Length);
                Assert.Equal("DISCOVER_TELMETRO_RESPONSE", parts[0]);
                Assert.True(IPAddress.TryParse(parts[1], out IPAddress address));
                Assert.Equal(AddressFamily.InterNetwork, address.AddressFamily);
                Assert.Equal("5051", parts[2]);
                Assert.Equal("9051", parts[3]);

                // Anything but the exact request line is ignored.
                byte[] other = Encoding.UTF8.GetBytes("DISCOVER_TELMETRO_REQUEST ");
                // The same line with one trailing space must not match.
                client.Send(other, other.Length, serviceEndPoint);
                // Half a second with nothing received counts as "ignored".
                Assert.Null(ReceiveText(client, 500));
            }
            finally
            {
                // The loop checks its flag after each datagram: wake it until Stop returns.
                Task stop = Task.Run(service.Stop);
                // The wake payload is not the request line, so it gets no answer; it only makes
                // the loop check its flag again.
                byte[] wake = Encoding.UTF8.GetBytes("stop");
                // Sends a wake datagram every 100 ms, 20 times at most, until Stop has returned.
                for (int i = 0; i < 20 && !stop.Wait(100); i++)
                {
                    client.Send(wake, wake.Length, serviceEndPoint);
                }
                Assert.True(stop.Wait(1000));
            }
        }
    }
}
