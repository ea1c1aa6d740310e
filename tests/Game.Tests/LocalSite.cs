using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Game.Tests
{
    /// <summary>
    /// A web site on this machine that answers every request with 200, for the host's --network.
    /// </summary>
    public sealed class LocalSite : IDisposable
    {
        readonly HttpListener server = new HttpListener();

        public readonly string address;

        public LocalSite()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            address = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            server.Prefixes.Add(address + "/");
            server.Start();
            Task.Run(() =>
            {
                while (server.IsListening)
                    server.GetContext().Response.Close();
            });
        }

        public void Dispose()
        {
            server.Close();
        }
    }
}
