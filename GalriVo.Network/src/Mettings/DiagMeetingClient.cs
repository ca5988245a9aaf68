/*
 * Fetches a diagnostic listing of meetings from the server on a background task and hands it out
 * through DiagReceived. Start runs a loop that creates a NetManager with this object as listener,
 * connects once, and polls every 15 ms until isRunning is cleared. In start-and-stop mode,
 * RequestDiag starts that loop, OnPeerConnected sends the Diag request, and OnNetworkReceive stops
 * the loop when the answer arrives and parses it into Metting objects. Listener callbacks run
 * inside PollEvents, so they execute on the background task.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

using LiteNetLib;
using LiteNetLib.Utils;
using System.Collections.Generic;

namespace GalriVo.Network.Mettings
{
	public class DiagReceivedEventArgs : EventArgs
	{
		public readonly List<Metting> Meetings;

		public DiagReceivedEventArgs(List<Metting> inMeetings)
		{
			Meetings = inMeetings;
		}
	}

    public sealed class DiagMeetingClient : INetEventListener
	{
		public event DiagReceivedEventHandler DiagReceived;

		#region Attributes
		private readonly string host;
		private readonly int port;

		/// <summary>
		/// Shared between the caller's thread and the polling task; clearing it ends the loop after
		/// the current poll.
		/// </summary>
		private bool isRunning;
		private Task task;

		private NetManager netManager;

		/// <summary>
		/// Set only by RequestDiag. When true, the connection sends one request and shuts down
		/// after the reply.
		/// </summary>
		private bool startAndStop;
		#endregion //Attributes

		#region Constructors
		public DiagMeetingClient(string inHost, int inPort)
		{
			host = inHost;
			port = inPort;

			isRunning = false;
			task = null;

			netManager = null;

			startAndStop = false;
		}
		#endregion //Constructors

		#region Logic
		public void Start()
		{
			isRunning = true;

			task = Task.Run(() =>
			{
				try
				{
					netManager = new NetManager(this);
					netManager.Start();

					bool connected = false;
					while (isRunning)
					{
						// Connect is issued a single time, and only once the manager reports
						// itself running.
						if (netManager.IsRunning && !connected)
						{
							connected = true;
							netManager.Connect(host, port, "SomeConnectionKey");
						}

						netManager.PollEvents();
						Thread.Sleep(15);
					}

					netManager.Stop();
				}
				catch (Exception)
				{
					// Any failure in setup or polling ends the run. The exception is dropped and
					// isRunning cleared, so RequestDiag can start a new run.
					isRunning = false;
				}
			});
		}

		public void RequestDiag(bool inStartAndStop)
		{
			// Passing false does nothing, and a request while a run is active is ignored.
			if (inStartAndStop && !isRunning)
			{
				startAndStop = true;
				Start();
			}
		}

		private void Send()
		{
			NetDataWriter writer = new NetDataWriter();
			writer.Reset();
			writer.Put((byte)MessageType.Diag);
			// Every packet the server reads carries a meeting identifier and password after its
			// kind; the diagnostic names no meeting.
			writer.Put(string.Empty);
			writer.Put(string.Empty);
			netManager.GetPeerById(0).Send(writer, DeliveryMethod.ReliableOrdered);
		}

		public void Stop()
		{
			isRunning = false;
			// Stop is reached from OnNetworkReceive on the polling task itself, and waiting there
			// would never return, so the wait happens only from elsewhere. If Start never ran,
			// both ids are null and nothing is awaited.
			if (Task.CurrentId != task?.Id)
				Task.WaitAll(task);
		}
		#endregion //Logic
		#region INetEventListener

		#region Not Used
		void INetEventListener.OnPeerConnected(NetPeer peer)
		{
			// In start-and-stop mode the request goes out once the connection is made.
			if (startAndStop)
				Send();
		}

		void INetEventListener.OnPeerDisconnected(NetPeer peer, DisconnectInfo disconnectInfo)
		{

		}

		void INetEventListener.OnNetworkError(IPEndPoint endPoint, SocketError socketError)
		{

		}
		#endregion //Not Used

		void INetEventListener.OnNetworkReceive(NetPeer peer, NetPacketReader reader, byte channelNumber, DeliveryMethod deliveryMethod)
		{
			MessageType type = (MessageType)reader.GetByte();
			switch (type)
			{
				case MessageType.Diag:
					{
						// Stop here only clears isRunning; the loop ends once this PollEvents call
						// returns, so the parsing below still runs.
						if(startAndStop)
							Stop();

						string started = reader.GetString();
						int meetingCount = reader.GetInt();

						// Initial capacity is capped by the bytes left, so a corrupt count cannot
						// force a huge allocation. A count of 1,000,000 with 40 bytes remaining
						// reserves 40 slots.
						List<Metting> meetings = new List<Metting>(Math.Min(meetingCount, reader.AvailableBytes));
						for (int i = 0; i < meetingCount; i++)
						{
							string identifier = reader.GetString();
							string password = reader.GetString();
							Metting metting = new Metting(identifier, password);
							int userCount = reader.GetInt();
							for (int j = 0; j < userCount; ++j)
							{
								string userIdentifier = reader.GetString();
								GalriVo.Base.Rooms.RoomRoles roles = (GalriVo.Base.Rooms.RoomRoles)reader.GetByte();

								// Every user comes through the same server peer; the meeting lists
								// them in order rather than by peer, so each one is kept.
								metting.AddUser(peer, userIdentifier, roles);
							}
							meetings.Add(metting);
						}

						// Handlers run on the polling task, not on the thread that called
						// RequestDiag.
						DiagReceived?.Invoke(this, new DiagReceivedEventArgs(meetings));
						break;
					}
			}
		}

		void INetEventListener.OnNetworkReceiveUnconnected(IPEndPoint remoteEndPoint, NetPacketReader reader, UnconnectedMessageType messageType)
		{

		}

		void INetEventListener.OnNetworkLatencyUpdate(NetPeer peer, int latency)
		{

		}

		void INetEventListener.OnConnectionRequest(ConnectionRequest request)
		{

		}
		#endregion //INetEventListener
	}
}
