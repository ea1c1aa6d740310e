using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Game.Tests
{
    /// <summary>
    /// A web site on this machine that answers every request with 200, or with a redirect to
    /// the location given, for the host's --network.
    /// </summary>
    public sealed class LocalSite : IDisposable
    {
        readonly HttpListener server = new HttpListener();

        public readonly string address;

        public LocalSite(string location = null)
        {
            address = FreeAddress();
            server.Prefixes.Add(address + "/");
            server.Start();
            Task.Run(() =>
            {
                while (server.IsListening)
                {
                    HttpListenerResponse response = server.GetContext().Response;
                    if (location != null)
                        response.Redirect(location);
                    response.Close();
                }
            });
        }

        /// <summary>
        /// The address of a port on this machine that nothing listens on.
        /// </summary>
        public static string FreeAddress()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string free = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return free;
        }

        public void Dispose()
        {
            server.Close();
        }
    }
}
