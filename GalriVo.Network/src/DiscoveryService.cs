/*
 * Answers UDP discovery requests on one port so that clients can learn this machine's address and
 * ports. Run starts a background loop that receives datagrams and answers the exact request text
 * with the response text, the first IPv4 address of this host, and the repository and meeting
 * server ports, separated by '|'. Stop clears the running flag, cancels the pending receive and
 * waits for the loop to finish.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace GalriVo.Network;

public sealed class DiscoveryService
{
    /// <summary>
    /// Port used by the constructor that takes no discovery port.
    /// </summary>
    public const int DiscoveryPort = 15000;
    internal const string DiscoveryRequestMessage = "DISCOVER_TELMETRO_REQUEST";
    internal const string DiscoveryResponseMessage = "DISCOVER_TELMETRO_RESPONSE";

    private readonly int discoveryPort;
    private readonly int repositoryPort;
    private readonly int meetingServerPort;
    private Task? task;
    private volatile bool isRunning = true;
    private CancellationTokenSource? cts;

    public DiscoveryService(int inRepositoryPort, int inMeetingServerPort)
    {
        discoveryPort = DiscoveryPort;
        repositoryPort = inRepositoryPort;
        meetingServerPort = inMeetingServerPort;
        task = null;
    }

    public DiscoveryService(int inDiscoveryPort, int inRepositoryPort, int inMeetingServerPort)
    {
        discoveryPort = inDiscoveryPort;
        repositoryPort = inRepositoryPort;
        meetingServerPort = inMeetingServerPort;
        task = null;
    }

    public void Run()
    {
        isRunning = true;
        cts = new CancellationTokenSource();
        var token = cts.Token;
        task = Task.Run(async () =>
        {
            try
            {
                using var udp = new UdpClient(discoveryPort);

                // Stop cancels the pending receive, so the loop ends without waiting for another
                // datagram.
                while (isRunning)
                {
                    var result = await udp.ReceiveAsync(token);
                    var message = Encoding.UTF8.GetString(result.Buffer);

                    if (message == DiscoveryRequestMessage)
                    {
                        // For ports 5001 and 5002, the reply is the response text, '|', the host's
                        // IPv4 address, then "|5001|5002".
                        var response = $"{DiscoveryResponseMessage}|{GetLocalIp()}|{repositoryPort}|{meetingServerPort}";
                        var respBytes = Encoding.UTF8.GetBytes(response);
                        await udp.SendAsync(respBytes, respBytes.Length, result.RemoteEndPoint);
                    }
                }
            }
            catch (Exception)
            {
                // Any exception ends the loop here and clears the running flag, including the
                // cancellation caused by Stop or a failure in GetLocalIp.
                isRunning = false;
            }
        });
    }

    public void Stop()
    {
        isRunning = false;
        cts?.Cancel();
        // Stop must follow Run, since it waits on the task that Run created.
        Task.WaitAll(task!);
    }

    private static string GetLocalIp()
    {
        // The address is looked up on every request. First throws when the host has no IPv4
        // address.
        return Dns.GetHostEntry(Dns.GetHostName()).AddressList.First(ip => ip.AddressFamily == AddressFamily.InterNetwork).ToString();
    }
}
