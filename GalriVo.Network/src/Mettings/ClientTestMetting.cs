/*
 * Console client for trying out the meeting server. It connects, keeps polling network events in
 * the background, then loops forever: it reads a menu choice from the console and sends the
 * matching packet. Create and join remember the identifier and password typed in. The disconnect,
 * movement and diagnostic requests refuse to send until both are non-empty. Every request starts
 * with a message-type byte and goes over the one reliable ordered connection. Replies arrive
 * through Listener_NetworkReceiveEvent, which prints movement, departures and diagnostic listings.
 */
using System;

using LiteNetLib.Utils;
using LiteNetLib;
using System.Threading.Tasks;

namespace GalriVo.Network.Mettings
{
	public class ClientTestMetting
	{
		/// <summary>
		/// Uses the loopback address and port 9050 when no host or port is given.
		/// </summary>
		public void CLientTest()
		{
			CLientTest("127.0.0.1", 9050);
		}
		
		public void CLientTest(string inHost)
		{
			CLientTest(inHost, 9050);
		}

		public void CLientTest(string inHost, int inPort)
		{
			string dataSend = string.Empty;
			string host = inHost;
			int port = inPort;
			string identifier = "";
			string password = "";
			string username = "test";
			// Offset added to every float in a movement packet. It grows by 2 after each send, so
			// the first packet carries 2.0, the second 4.0, the third 6.0.
			float count = 0;

			EventBasedNetListener listener = new EventBasedNetListener();

			listener.NetworkReceiveEvent += Listener_NetworkReceiveEvent;

			NetDataWriter writer = new NetDataWriter();

			NetManager NetClient = new NetManager(listener);

			NetClient.Start();
			NetClient.Connect(host, port, "SomeConnectionKey");

			// Called without await: the first PollEvents runs here, then the method returns at its
			// first await. The polling carries on in continuations while this loop blocks on
			// ReadLine.
			PollEvent(NetClient);

			while (true)
			{
				Console.WriteLine("\nWhat do you want to send?\n"
					+ "1) Create Room\n"
					+ "2) Join Room\n"
					+ "3) Disconnect\n"
					+ "4) Movement\n"
					+ "5) Diag\n");

				dataSend = Console.ReadLine();

				// The one writer is reused for every request, so it must be emptied before each
				// packet is built.
				writer.Reset();

				switch (dataSend)
				{
					case "1":
						Console.WriteLine("identifier (9 numbers) : ");
						identifier = Console.ReadLine();
						Console.WriteLine("password (6 characters) : ");
						password = Console.ReadLine();

						// Field order is the order the receiver reads: type byte, identifier,
						// password, username, then a fixed id string.
						writer.Put((byte)MessageType.CreateMetting);
						writer.Put(identifier);
						writer.Put(password);
						writer.Put(username);
						writer.Put("test id");
						Send(writer, NetClient);
						break;

					case "2":
						Console.WriteLine("identifier (9 numbers) : ");
						identifier = Console.ReadLine();
						Console.WriteLine("password (6 characters) : ");
						password = Console.ReadLine();

						writer.Put((byte)MessageType.JoinMetting);
						writer.Put(identifier);
						writer.Put(password);
						writer.Put(username);
						writer.Put("test id");
						// The join packet carries one int more than the create packet, after the
						// id string.
						writer.Put(-1);
						Send(writer, NetClient);
						break;

					case "3":
						// Both values stay empty until option 1 or 2 has been used once. They then
						// keep whatever was typed last, since no reply is checked before they are
						// stored.
						if (identifier != "" && password != "")
						{
							writer.Put((byte)MessageType.Disconnect);
							writer.Put(identifier);
							writer.Put(password);
							writer.Put(username);
							Send(writer, NetClient);
						}
						else
							Console.WriteLine("You have not join or create a Meeting, please do it before");
						break;

					case "4":
						if (identifier != "" && password != "")
						{
							writer.Put((byte)MessageType.Moving);
							writer.Put(identifier);
							writer.Put(password);
							// Writes the same value 21 times; the receive side reads exactly 21
							// floats back after the sender's name.
							for (int i = 0; i < 21; i++)
							{
								writer.Put(2.0f + count);
							}
							count += 2.0f;

							Send(writer, NetClient);
						}
						else
							Console.WriteLine("You have not join or create a Meeting, please do it before");
						break;

					case "5":
						if (identifier != "" && password != "")
						{
							writer.Put((byte)MessageType.Diag);
							writer.Put(identifier);
							writer.Put(password);
							Send(writer, NetClient);
						}
						else
							Console.WriteLine("You have not join or create a Meeting, please do it before");
						break;

					default: Console.WriteLine("request not understood\n"); break;
				}
			}
		}

		#region Logic
		private void Listener_NetworkReceiveEvent(NetPeer inPeer, NetPacketReader inReader, byte inChannel, DeliveryMethod inDeliveryMethod)
		{
			// The first byte of every packet selects the layout of the rest, and the reads below
			// must follow the sender's write order exactly.
			MessageType type = (MessageType)inReader.GetByte();
			switch (type)
			{
				case MessageType.Moving:
				{
					Console.Write($"{inReader.GetString()} is moving : ");
					for (int i = 0; i < 21; i++)
					{
						Console.Write($"{inReader.GetFloat().ToString()}/");
					}
					Console.Write("\n");
					break;
				}
				case MessageType.Disconnect:
				{
					Console.WriteLine($"{inReader.GetString()} have quit");
					break;
				}
				case MessageType.Diag:
				{
					string started = inReader.GetString();
					// Diagnostic layout: start-time string, meeting count, then per meeting its
					// identifier, password and user count, then per user an identifier string and
					// a role byte.
					int meetingCount = inReader.GetInt();
					Console.WriteLine($"Server start time = {started}");
					Console.WriteLine($"Mettings number = {meetingCount}");
					for (int i = 0; i < meetingCount; i++)
					{
						string identifier = inReader.GetString();
						string password = inReader.GetString();
						int userCount = inReader.GetInt();

						Console.WriteLine($"  Metting n°{i + 1}");
						Console.WriteLine($"     Identifier = {identifier}");
						Console.WriteLine($"     Password = {password}");
						Console.WriteLine($"     Users number = {userCount}");

						for (int j = 0; j < userCount; ++j)
						{
							string userIdentifier = inReader.GetString();
							GalriVo.Base.Rooms.RoomRoles roles = (GalriVo.Base.Rooms.RoomRoles)inReader.GetByte();

							Console.WriteLine($"     User n°{j + 1} Identifier = {userIdentifier} ; Roles = {roles}");
						}
					}
					Console.WriteLine();
					// The menu is printed again because the listing has scrolled the prompt away
					// while ReadLine is still waiting.
					Console.WriteLine("\nWhat do you want to send?\n"
						+ "1) Create Room\n"
						+ "2) Join Room\n"
						+ "3) Disconnect\n"
						+ "4) Movement\n"
						+ "5) Diag\n");
					break;
				}
				default:
				{
					Console.WriteLine($"Unknow message received : {type}");
					break;
				}
			}
		}

		private void Send(NetDataWriter inWriter, NetManager inClientRpc)
		{
			// This client opens a single connection, so its server peer is looked up by id 0.
			inClientRpc.GetPeerById(0).Send(inWriter, DeliveryMethod.ReliableOrdered);
		}
		#endregion //Logic

		#region Poll Event
		/// <summary>
		/// Endless loop: each PollEvents call delivers queued events to the listener, and
		/// Task.Yield lets other work run between polls.
		/// </summary>
		private async void PollEvent(NetManager inClientRpc)
		{
			while (true)
			{
				inClientRpc.PollEvents();
				await Task.Yield();
			}
		}
		#endregion //Poll Event
	}
}
