// Stand-in for an NTP time server (pool.ntp.org, or the one setting NtpServer names): answers NTP
// client requests on UDP port 123 of the address given on the command line with this machine's
// UTC time, as a stratum 1 server on its local clock.
//
//     mono NtpServer.exe 127.0.0.1
using System;
using System.Net;
using System.Net.Sockets;

namespace NtpServer
{
    public static class Program
    {
        private static readonly DateTime NtpEpoch = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static void Main(string[] args)
        {
            IPEndPoint local = new IPEndPoint(IPAddress.Parse(args[0]), 123);
            using (UdpClient server = new UdpClient(local))
            {
                Console.WriteLine("Listening on " + local);
                while (true)
                {
                    IPEndPoint client = new IPEndPoint(IPAddress.Any, 0);
                    byte[] request = server.Receive(ref client);
                    DateTime received = DateTime.UtcNow;
                    if (request.Length < 48 || (request[0] & 0x07) != 3)
                    {
                        continue; // not a client request
                    }

                    byte[] reply = new byte[48];
                    reply[0] = (byte)((request[0] & 0x38) | 4); // no leap warning, the client's version, server mode
                    reply[1] = 1;                                // stratum 1: a reference clock
                    reply[2] = request[2];                       // the client's poll interval
                    reply[3] = 0xEC;                             // precision about 2^-20 s
                    reply[12] = (byte)'L';                       // reference id "LOCL", the local clock
                    reply[13] = (byte)'O';
                    reply[14] = (byte)'C';
                    reply[15] = (byte)'L';
                    WriteTimestamp(reply, 16, received);         // reference: when the clock was read
                    Array.Copy(request, 40, reply, 24, 8);       // originate: the client's transmit time
                    WriteTimestamp(reply, 32, received);         // receive
                    WriteTimestamp(reply, 40, DateTime.UtcNow);  // transmit
                    server.Send(reply, reply.Length, client);
                }
            }
        }

        /// <summary>
        /// Writes the time as an NTP timestamp: seconds since 1900 and the fraction of a second,
        /// each 32 bits, most significant byte first.
        /// </summary>
        private static void WriteTimestamp(byte[] buffer, int offset, DateTime utc)
        {
            TimeSpan sinceEpoch = utc - NtpEpoch;
            uint seconds = (uint)(sinceEpoch.Ticks / TimeSpan.TicksPerSecond);
            uint fraction = (uint)((sinceEpoch.Ticks % TimeSpan.TicksPerSecond) * 0x100000000L / TimeSpan.TicksPerSecond);
            for (int i = 0; i < 4; i++)
            {
                buffer[offset + i] = (byte)(seconds >> (24 - 8 * i));
                buffer[offset + 4 + i] = (byte)(fraction >> (24 - 8 * i));
            }
        }
    }
}
