using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace GalriVo.Network;

public class DiscoveryClient
{
    private readonly IPAddress discoveryAddress = IPAddress.Broadcast;
    private readonly int discoveryPort;

    public DiscoveryClient()
    {
        discoveryPort = DiscoveryService.DiscoveryPort;
    }

    public DiscoveryClient(int inDiscoveryPort)
    {
        discoveryPort = inDiscoveryPort;
    }

    /// <summary>
    /// Sends the request to one address (a known host, or loopback for a server on this machine)
    /// instead of the broadcast address.
    /// </summary>
    public DiscoveryClient(IPAddress inDiscoveryAddress, int inDiscoveryPort)
    {
        discoveryAddress = inDiscoveryAddress;
        discoveryPort = inDiscoveryPort;
    }

    /// <summary>
    /// Sends one request (broadcast unless an address was given) and waits for the first reply,
    /// with no timeout, so this can block indefinitely. Returns null if the reply is malformed.
    /// </summary>
    public async Task<DiscoveryResult?> DiscoverAsync()
    {
        using var udp = new UdpClient { EnableBroadcast = true };
        var request = System.Text.Encoding.UTF8.GetBytes(DiscoveryService.DiscoveryRequestMessage);

        await udp.SendAsync(request, request.Length, new IPEndPoint(discoveryAddress, discoveryPort));
        var response = await udp.ReceiveAsync();
        var message = System.Text.Encoding.UTF8.GetString(response.Buffer);

        if (message.StartsWith(DiscoveryService.DiscoveryResponseMessage, System.StringComparison.Ordinal))
        {
            var messageParameters = message.Split('|');
            // Expected reply: "RESPONSE|ip|repositoryPort|meetingServerPort". Extra fields are
            // ignored.
            if (messageParameters.Length < 4 || string.IsNullOrEmpty(messageParameters[1]))
            {
                return null;
            }

            if (!int.TryParse(messageParameters[2], out var repositoryPort) || !int.TryParse(messageParameters[3], out var meetingServerPort))
            {
                return null;
            }

            return new DiscoveryResult(messageParameters[1], repositoryPort, meetingServerPort);
        }

        return null;
    }
}

public sealed class DiscoveryResult
{
    public readonly string IpAddress;
    public readonly int RepositoryPort;
    public readonly int MeetingServerPort;

    public DiscoveryResult(string inIpAddress, int inRepositoryPort, int inMeetingServerPort)
    {
        IpAddress = inIpAddress;
        RepositoryPort = inRepositoryPort;
        MeetingServerPort = inMeetingServerPort;
    }
}
