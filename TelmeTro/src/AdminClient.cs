/*
 * Runs a LiteNetLib client loop on a background task and rebuilds a list of rooms and their users
 * from CreateRoom packets. Run starts one NetManager that reports its events to this class, starts
 * a second NetManager that connects to the fixed host, and then polls every 15 ms until Stop
 * clears isRunning and waits for the task. Because LiteNetLib raises these events from inside
 * PollEvents, OnNetworkReceive fills mettingList on the polling task. All other callbacks are
 * empty.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using LiteNetLib;
using LiteNetLib.Utils;
using GalriVo.Network.Mettings;

namespace TelmeTro
{
    public class AdminClient : INetEventListener
    {
        private readonly string host = "203.0.113.10";
        private readonly int port;
        private bool isRunning;
        private Task task;
        private NetManager netManager;
        /// <summary>
        /// Holds only the rooms from the latest CreateRoom packet; OnNetworkReceive is the only
        /// code that writes it.
        /// </summary>
        private readonly List<Metting> mettingList = new List<Metting>();

        /// <summary>
        /// Receives the events of the second, connecting NetManager; no handlers are attached to it
        /// here.
        /// </summary>
        private EventBasedNetListener listener = new EventBasedNetListener();

        public void Run()
        {
            isRunning = true;

            task = Task.Run(() =>
            {
                try
                {
                    netManager = new NetManager(this);
                    netManager.Start(port);

                    // advertise ->
                    NetManager advertiseNetManager = new NetManager(listener);
                    advertiseNetManager.Start();
                    // The remote side compares this key against the one it accepts and turns the
                    // connection request down if they differ.
                    advertiseNetManager.Connect(host, port, "SomeConnectionKey");
                    // <- advertise

                    while (isRunning)
                    {
                        netManager.PollEvents();
                        Thread.Sleep(15);
                    }

                    netManager.Stop();
                }
                catch (Exception)
                {
                    // Any exception during start-up or polling ends the task with isRunning false,
                    // so a later Stop finds the task already finished.
                    isRunning = false;
                }
            });
        }

        public void Stop()
        {
            isRunning = false;
            // Blocks until the loop sees the cleared flag, which takes at most the current
            // PollEvents call plus one 15 ms sleep, and then netManager.Stop has run.
            Task.WaitAll(task);
        }

        public void OnPeerConnected(NetPeer peer)
        {
        }

        public void OnPeerDisconnected(NetPeer peer, DisconnectInfo disconnectInfo)
        {
        }

        public void OnNetworkError(IPEndPoint endPoint, SocketError socketError)
        {
        }

        public void OnNetworkReceive(NetPeer peer, NetPacketReader inReader, byte channelNumber, DeliveryMethod deliveryMethod)
        {
            // The first byte selects the message; types other than CreateRoom are read no further
            // and are ignored.
            MessageType messageType = (MessageType)inReader.GetByte();

            switch (messageType)
            {
                case MessageType.CreateRoom:
                    {
                        // Clearing first makes each packet replace the whole room list rather than
                        // add to it.
                        mettingList.Clear();

                        int peerRoomListLength = inReader.GetInt();

                        // Per room the layout is a string IP, a string name and an int user count,
                        // followed for each user by a string name and a byte role. For example, a
                        // count of 1 and room "A"/"B" with a user count of 2 yields one Metting
                        // holding two users.
                        for (int i = 0; i < peerRoomListLength; i++)
                        {
                            string roomIP = inReader.GetString();
                            string roomName = inReader.GetString();

                            mettingList.Add(new Metting(roomIP, roomName));

                            int userMettingListLength = inReader.GetInt();
                            for (int j = 0; j < userMettingListLength; j++)
                            {
                                string userName = inReader.GetString();

                                GalriVo.Base.Rooms.RoomRoles userRole = (GalriVo.Base.Rooms.RoomRoles)inReader.GetByte();

                                // Each user goes to the room added just before, and every user is
                                // recorded with the peer that sent the packet.
                                mettingList[mettingList.Count - 1].AddUser(peer, userName, userRole);
                            }
                        }

                        break;
                    }
            }
        }

        public void OnNetworkReceiveUnconnected(IPEndPoint remoteEndPoint, NetPacketReader reader, UnconnectedMessageType messageType)
        {
        }

        public void OnNetworkLatencyUpdate(NetPeer peer, int latency)
        {
        }

        public void OnConnectionRequest(ConnectionRequest request)
        {
        }
    }
}
