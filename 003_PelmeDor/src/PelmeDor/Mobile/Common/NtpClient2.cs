using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

//Example NTP 24 byte message to return...
//Hex Message(from NTP server) : 24 02 0C E9 00 00 00 81 00 00 00 26 D4 B2 90 B5 CD 61 57 0F CD 61 57 31 01 3F 37 46

namespace PelmeDor.Mobile.Common
{
    public class NtpClient2
    {
        public static DateTime? GetNTPTime()
        {
            // Asks the server of setting NtpServer, else pool.ntp.org, with a 10 second timeout,
            // polled in 50 ms steps.
            string ntpServer = FileSettings.Get("NtpServer");
            return GetNTPTime(string.IsNullOrEmpty(ntpServer) ? "pool.ntp.org" : ntpServer, 10000);
        }

        public static DateTime? GetNTPTime(string ntpServer, int timeout)
        {
            // NTP message size - 48 bytes
            // Create new byte array with size 48
            byte[] ntpData = new byte[48];

            //Setting the Leap Indicator, Version Number and Mode values (First byte)
            ntpData[0] = 0x1B; //LI = 0 (no warning), VN = 3 (IPv4 only), Mode = 3 (Client Mode)

            //Get the IP addresses for the NTP server hostname
            IPAddress[] addresses = Dns.GetHostEntry(ntpServer).AddressList;
            // Gives null when DNS yields no address. DNS failures throw instead.
            if (addresses.Length == 0)
            {
                return null;
            }

			//Use the first address to open the UDP socket
            IPEndPoint serverEP = new IPEndPoint(addresses[0], 123);

            byte[] returnBuffer = null;

            //Create the UDP socket to the NTP server and send the ntpData buffer which contains the 0x1B byte.
            using (UdpClient udpSocket = new UdpClient())
            {
                // Connecting fixes the remote endpoint, so Send needs no address. The reply comes
                // from port 123 of the first resolved address.
                udpSocket.Connect(serverEP);
                udpSocket.Send(ntpData, ntpData.Length);

                //Wait for a response, or in this case until the timeout is reached
                for (int t = 0; t < timeout; t += 50)
                {
                    // Polls rather than blocking in Receive, so the wait is bounded by timeout.
                    // The loop runs about timeout/50 times, e.g. 200 for 10000 ms.
                    if (udpSocket.Client.Available > 0)
                    {
                        returnBuffer = udpSocket.Receive(ref serverEP);
                        break;
                    }
                    else
                    {
                        Thread.Sleep(50);
                    }
                }
            }

            //If a response has been received from the NTP server
            if (returnBuffer != null)
            {
                /* Offset to get to the "Transmit Timestamp" field (time at which the reply 
                        * departed the server for the client, in 64-bit timestamp format."
                        Get the seconds part */
                ulong intPart = BitConverter.ToUInt32(new byte[] { returnBuffer[35], returnBuffer[34], returnBuffer[33], returnBuffer[32] }, 0);

                //Return a DateTime
                return new DateTime(1900, 1, 1).AddSeconds(intPart);
            }
            else
            {
                // Gives null when no reply arrived within the timeout.
                return null;
            }
        }
    }
}
