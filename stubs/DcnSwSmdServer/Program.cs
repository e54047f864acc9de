// Stand-in for the DCN-SWSMD server, which cannot be had here. It is not the real server: it only
// replays the activities of a file to each client, framed as the client reads them.
// Usage: DcnSwSmdServer.exe PORT FILE; each non-blank line of FILE is "Topic<TAB>payload", Topic an
// EnumTopic name or number.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using DcnSwSmdExample;

namespace DcnSwSmdServer
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            while (true)
            {
                using (Socket client = listener.AcceptSocket())
                {
                    try
                    {
                        foreach (string line in File.ReadAllLines(args[1]))
                        {
                            if (line.Trim().Length == 0)
                            {
                                continue;
                            }
                            string[] parts = line.Split(new char[] { '\t' }, 2);
                            int topic = (int)Enum.Parse(typeof(EnumTopic), parts[0]);
                            byte[] payload = Encoding.Unicode.GetBytes(parts[1]);
                            client.Send(BitConverter.GetBytes(topic));
                            client.Send(BitConverter.GetBytes(payload.Length));
                            client.Send(payload);
                        }
                        // Wait until the client closes the connection.
                        while (client.Receive(new byte[1]) > 0)
                        {
                        }
                    }
                    catch (SocketException ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                }
            }
        }
    }
}
