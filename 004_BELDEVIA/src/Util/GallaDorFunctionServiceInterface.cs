using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace BELDEVIA.Util
{
    /// <summary>
    /// Client of the GallaDor Daemon host service, which does what needs the system's rights:
    /// restarting a device after its FPGA was reloaded and starting or stopping the XVC server of
    /// a device. A request is one line (a JSON array: the operation and its arguments) sent to
    /// the service on this computer; the reply is one line holding the status code.
    /// </summary>
    internal static class GallaDorFunctionServiceInterface
    {
        /// <summary>
        /// Local TCP port of the service.
        /// </summary>
        private const int ServicePort = 18065;

        /// <summary>
        /// Opens (true) or closes the XVC server of the device as the program's XVC configuration
        /// (Config/XvcDebugConfig.json) describes it; 0 when done.
        /// </summary>
        public static int XvcOp(string deviceName, bool open)
        {
            return Request("XvcOp", deviceName, open, Path.Combine(Application.StartupPath, "Config", "XvcDebugConfig.json"));
        }

        /// <summary>
        /// Disables and enables the PCI device with this instance id, so that it is enumerated
        /// again; 0 when done, -2 when only a restart of the computer brings it back, -1 on any
        /// other failure.
        /// </summary>
        public static int DisableAndEnableDevice(string instanceId)
        {
            return Request("DisableAndEnableDevice", instanceId);
        }

        private static int Request(params object[] request)
        {
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    client.Connect(IPAddress.Loopback, ServicePort);
                    client.ReceiveTimeout = 30000;
                    using (NetworkStream stream = client.GetStream())
                    using (StreamWriter writer = new StreamWriter(stream) { AutoFlush = true, NewLine = "\n" })
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        writer.WriteLine(JsonConvert.SerializeObject(request));
                        return Convert.ToInt32(reader.ReadLine());
                    }
                }
            }
            catch
            {
                return -1;
            }
        }
    }
}
