#:project ../GalriVo.Network/GalriVo.Network.csproj
// Runs the meeting test clients of GalriVo.Network against a running meeting server:
//   dotnet run tools/MeetingClient.cs -- [host] [port]        ClientTestMetting's console menu
//   dotnet run tools/MeetingClient.cs -- [host] [port] diag   DiagMeetingClient: prints the meetings once
using System;
using System.Threading;
using GalriVo.Network.Mettings;

string host = args.Length > 0 ? args[0] : "127.0.0.1";
int port = args.Length > 1 ? int.Parse(args[1]) : 9050;

if (args.Length > 2 && args[2] == "diag")
{
    var received = new ManualResetEventSlim();
    var diag = new DiagMeetingClient(host, port);
    diag.DiagReceived += (sender, e) =>
    {
        Console.WriteLine($"Meetings number = {e.Meetings.Count}");
        foreach (Metting metting in e.Meetings)
            Console.WriteLine($"  Identifier = {metting.Identifier} ; Password = {metting.Password}");
        received.Set();
    };
    diag.RequestDiag(true);
    if (!received.Wait(TimeSpan.FromSeconds(10)))
    {
        Console.WriteLine("No answer from the meeting server.");
        diag.Stop();
        return 1;
    }
    return 0;
}

new ClientTestMetting().CLientTest(host, port);
return 0;
