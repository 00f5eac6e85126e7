using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Launcher.src.utils.udp
{
    public static class UDPPacket
    {
        /// <summary>
        /// Sends App.UDPGame to the counter server's host and, off the UI thread, waits a few
        /// seconds for its answer, then starts App.UDPGamePath in its folder.
        /// </summary>
        public static void RequestList()
        {
            string host = new Uri(App.BaseUrl).Host;
            byte[] packet = Encoding.UTF8.GetBytes(App.UDPGame);
            Task.Run(() =>
            {
                using (UdpClient client = new UdpClient())
                {
                    client.Client.ReceiveTimeout = 3000;
                    try
                    {
                        client.Send(packet, packet.Length, host, 8181);
                        IPEndPoint remote = null;
                        client.Receive(ref remote);
                    }
                    catch (SocketException e)
                    {
                        App.WriteLog($"UDP {App.UDPGame}: {e.Message}");
                    }
                }
                Process.Start(new ProcessStartInfo()
                {
                    WorkingDirectory = Path.GetDirectoryName(App.UDPGamePath),
                    FileName = App.UDPGamePath
                });
            });
        }
    }
}
