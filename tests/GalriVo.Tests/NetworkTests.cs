using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using GalriVo.Network;
using Xunit;

namespace GalriVo.Tests
{
    public class NetworkTests
    {
        private static int FreeUdpPort()
        {
            using var probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            return ((IPEndPoint)probe.Client.LocalEndPoint).Port;
        }

        private static string ReceiveText(UdpClient inClient, int inTimeoutMs)
        {
            inClient.Client.ReceiveTimeout = inTimeoutMs;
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
        public void DiscoveryServiceAnswersTheRequestLineOnly()
        {
            int port = FreeUdpPort();
            var service = new DiscoveryService(port, 5051, 9051);
            service.Run();
            var serviceEndPoint = new IPEndPoint(IPAddress.Loopback, port);
            using var client = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            try
            {
                byte[] request = Encoding.UTF8.GetBytes("DISCOVER_TELMETRO_REQUEST");
                string response = null;
                // The service binds inside its task: resend until it answers, bounded.
                for (int i = 0; i < 20 && response == null; i++)
                {
                    client.Send(request, request.Length, serviceEndPoint);
                    response = ReceiveText(client, 250);
                }

                Assert.NotNull(response);
                string[] parts = response.Split('|');
                Assert.Equal(4, parts.Length);
                Assert.Equal("DISCOVER_TELMETRO_RESPONSE", parts[0]);
                Assert.True(IPAddress.TryParse(parts[1], out IPAddress address));
                Assert.Equal(AddressFamily.InterNetwork, address.AddressFamily);
                Assert.Equal("5051", parts[2]);
                Assert.Equal("9051", parts[3]);

                // Anything but the exact request line is ignored.
                byte[] other = Encoding.UTF8.GetBytes("DISCOVER_TELMETRO_REQUEST ");
                client.Send(other, other.Length, serviceEndPoint);
                Assert.Null(ReceiveText(client, 500));
            }
            finally
            {
                // The loop checks its flag after each datagram: wake it until Stop returns.
                Task stop = Task.Run(service.Stop);
                byte[] wake = Encoding.UTF8.GetBytes("stop");
                for (int i = 0; i < 20 && !stop.Wait(100); i++)
                {
                    client.Send(wake, wake.Length, serviceEndPoint);
                }
                Assert.True(stop.Wait(1000));
            }
        }
    }
}
