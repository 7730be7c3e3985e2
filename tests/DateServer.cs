// The internet for the daily rewards' tests: a loopback web server answering with the Date header the test chooses.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

// Requests go through the proxy that it installs; Closed sends them to a port where nothing listens.
public class DateServer : IWebProxy
{
    public static readonly DateServer Instance = new DateServer();

    public DateTime Date; // UTC
    public bool Closed, NoDate;
    readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    readonly int closedPort;

    DateServer()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        closedPort = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        listener.Start();
        Task.Run(Serve);
        // .NET's HttpClient reads its proxy once, at the first request; the proxy itself is asked every time.
        HttpClient.DefaultProxy = WebRequest.DefaultWebProxy = this;
    }

    async Task Serve()
    {
        while (true)
        {
            try
            {
                using TcpClient client = await listener.AcceptTcpClientAsync();
                NetworkStream stream = client.GetStream();
                var reader = new StreamReader(stream, Encoding.ASCII);
                while (!string.IsNullOrEmpty(await reader.ReadLineAsync())) { }
                await stream.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\n" + (NoDate ? "" : "Date: " + Date.ToString("r") + "\r\n") + "Content-Length: 0\r\nConnection: close\r\n\r\n"));
            }
            catch (IOException) { }
        }
    }

    public Uri GetProxy(Uri destination) => new Uri("http://127.0.0.1:" + (Closed ? closedPort : ((IPEndPoint)listener.LocalEndpoint).Port));
    public bool IsBypassed(Uri host) => false;
    public ICredentials Credentials { get; set; }
}
