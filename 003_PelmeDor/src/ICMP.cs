/*
 * Sends one ICMP echo request over a raw IPv4 socket and measures the round trip in milliseconds.
 * ICMPHelper.Ping fills an ICMP object with the request, asks it for its checksum and wire bytes,
 * and sends them. It then waits for one reply under a receive timeout and parses that reply back
 * into an ICMP object. Ping returns -1 when the wait times out.
 */
using System;
using System.Net.Sockets;
using System.Net;

public class ICMPHelper
{
    /// <summary>
    /// Uses a 3000 ms receive timeout.
    /// </summary>
    public static int Ping(string ipAddress)
    {
        return Ping(ipAddress, 3000);
    }

    public static int Ping(string ipAddress, int timeoutMilliseconds)
    {
        byte[] buffer = new byte[1024];
        int received;

        Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Raw, ProtocolType.Icmp);


        IPEndPoint endPoint = new IPEndPoint(IPAddress.Parse(ipAddress), 0);
        EndPoint tmpEndPoint = endPoint;


        ICMP icmpPacket = new ICMP();
        icmpPacket.Type = 8;
        icmpPacket.Code = 0;
        icmpPacket.Checksum = 0;
        // Bytes 0-3 of the message hold an identifier of 1 and a sequence number of 1, in the
        // platform's byte order.
        Buffer.BlockCopy(BitConverter.GetBytes((short)1), 0, icmpPacket.Message, 0, 2);
        Buffer.BlockCopy(BitConverter.GetBytes((short)1), 0, icmpPacket.Message, 2, 2);
        buffer = System.Text.Encoding.ASCII.GetBytes("test packet");
        Buffer.BlockCopy(buffer, 0, icmpPacket.Message, 4, buffer.Length);
        // "test packet" is 11 ASCII bytes, so MessageSize is 15 and the packet sent is 19 bytes:
        // the 4-byte header plus 15.
        icmpPacket.MessageSize = buffer.Length + 4;
        int icmpPacketSize = icmpPacket.MessageSize + 4;

        // The checksum field must be zero while getChecksum sums the packet, which is why it is
        // set to 0 above and only filled in here.
        icmpPacket.Checksum = icmpPacket.getChecksum();

        socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, timeoutMilliseconds);//timeout

        DateTime dateSent = DateTime.Now;

        socket.SendTo(icmpPacket.getBytes(), icmpPacketSize, SocketFlags.None, endPoint);

        try
        {
            buffer = new byte[1024];
            // A raw socket hands back the reply with its IP header in front; the ICMP(byte[], int)
            // constructor skips it.
            received = socket.ReceiveFrom(buffer, ref tmpEndPoint);
        }
        catch (SocketException)//timeout
        {
            socket.Close();
            return -1;
        }

        DateTime dateReceived = DateTime.Now;
        socket.Close();

        ICMP response = new ICMP(buffer, received);

        Int16 packetID = BitConverter.ToInt16(response.Message, 0);
        Int16 packetSequence = BitConverter.ToInt16(response.Message, 2);

        TimeSpan timeSpan = dateReceived - dateSent;
        // The round trip is the wall-clock difference around send and receive, rounded to whole
        // milliseconds.
        return Convert.ToInt32(timeSpan.TotalMilliseconds);
    }
}

internal class ICMP
{
    public byte Type;
    public byte Code;
    public UInt16 Checksum;
    public int MessageSize;
    public byte[] Message = new byte[1024];

    public ICMP()
    {
    }

    public ICMP(byte[] data, int size)
    {
        // Reads the ICMP header from offset 20, which takes the IP header in front of it to be 20
        // bytes long; the message is everything after the 4-byte ICMP header.
        Type = data[20];
        Code = data[21];
        Checksum = BitConverter.ToUInt16(data, 22);

        MessageSize = size - 24;
        Buffer.BlockCopy(data, 24, Message, 0, MessageSize);
    }

    public byte[] getBytes()
    {
        byte[] data = new byte[MessageSize + 9];
        // BitConverter gives two bytes for the short but only the first is copied, which on a
        // little-endian platform is the byte value itself.
        Buffer.BlockCopy(BitConverter.GetBytes(((short)(Type))), 0, data, 0, 1);
        Buffer.BlockCopy(BitConverter.GetBytes(((short)(Code))), 0, data, 1, 1);
        Buffer.BlockCopy(BitConverter.GetBytes(Checksum), 0, data, 2, 2);
        Buffer.BlockCopy(Message, 0, data, 4, MessageSize);
        return data;
    }

    public UInt16 getChecksum()
    {
        UInt32 checksum = 0;
        byte[] data = getBytes();
        int packetsize = MessageSize + 8;
        int index = 0;

        while (index < packetsize)
        {
            checksum += BitConverter.ToUInt16(data, index);
            index += 2;
        }

        // Folds carries out of the top 16 bits back in, twice because the first fold can carry
        // again; e.g. a sum of 0x1FFFE folds to 0xFFFF, and the one's complement returned is 0.
        checksum = (checksum >> 16) + (checksum & 0xffff);
        checksum += (checksum >> 16);

        return (UInt16)(~checksum);
    }
}
