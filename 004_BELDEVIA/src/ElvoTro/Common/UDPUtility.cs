using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace ElvoTro.Common
{
    /// <summary>
    /// Sends an RMObject as one UTF-8 JSON datagram and reads the replies the same way.
    /// </summary>
    internal static class UDPUtility
    {
        /// <summary>
        /// One request, one reply; null when nothing valid arrives within timeoutMs.
        /// </summary>
        public static RMObject UDPSendRecv(string ip, RMObject request, int port, int timeoutMs)
        {
            try
            {
                using (UdpClient client = new UdpClient())
                {
                    client.Client.ReceiveTimeout = timeoutMs;
                    Send(client, ip, request, port);
                    IPEndPoint from = null;
                    return JsonConvert.DeserializeObject<RMObject>(Encoding.UTF8.GetString(client.Receive(ref from)));
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Sends the request to <see cref="Constants.UDPPort"/>, then passes every reply to callback
        /// until it returns true or token is cancelled; null when the request cannot be sent.
        /// </summary>
        public static Task UDPSendAsyncRecv(string ip, RMObject request, UDPRecvCallback callback, CancellationToken token, int timeoutMs)
        {
            UdpClient client = new UdpClient();
            try
            {
                client.Client.ReceiveTimeout = timeoutMs;
                Send(client, ip, request, Constants.UDPPort);
            }
            catch
            {
                client.Close();
                return null;
            }
            return Task.Factory.StartNew(() =>
            {
                using (client)
                {
                    while (!token.IsCancellationRequested)
                    {
                        RMObject reply = null;
                        try
                        {
                            IPEndPoint from = null;
                            reply = JsonConvert.DeserializeObject<RMObject>(Encoding.UTF8.GetString(client.Receive(ref from)));
                        }
                        catch (SocketException)
                        {
                            continue;
                        }
                        catch
                        {
                        }
                        if (callback(reply))
                        {
                            return;
                        }
                    }
                }
            }, TaskCreationOptions.LongRunning);
        }

        private static void Send(UdpClient client, string ip, RMObject request, int port)
        {
            byte[] data = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(request));
            client.Send(data, data.Length, ip, port);
        }
    }
}
