using System;
using System.IO.Ports;
using System.Text;
using System.Text.RegularExpressions;

namespace MobileCommon.Network
{
    public class ATStatusArgs : EventArgs
    {
        string status;

        public ATStatusArgs(string status)
        {
            this.status = status;
        }

        public string Status
        {
            get
            {
                return status;
            }
        }
    }

    public class ATRingingArgs : EventArgs
    {
        bool _ringing;

        public ATRingingArgs(bool ringing)
        {
            _ringing = ringing;
        }


        public bool Ringing
        {
            get
            {
                return _ringing;
            }
        }
    }

    public class ATModem
    {
        /// <summary>
        /// The port is supplied by the caller, and Close disposes it.
        /// </summary>
        SerialPort sp;
        bool IsRinging;
        /// <summary>
        /// Set while SendCommand waits for its reply, so the DataReceived handler leaves the reply
        /// to it.
        /// </summary>
        bool commandPending;

        public event EventHandler<ATRingingArgs> Ringing;

        public ATModem(SerialPort serialPort)
        {
            sp = serialPort;
            // Both handlers are attached here; GSMInit, Dial, Answer and SendAsyncCommand detach
            // sp_DataReceived before adding it again, so it is attached once and one line of data
            // raises the events once.
            sp.PinChanged += new SerialPinChangedEventHandler(sp_PinChanged);
            sp.DataReceived += new SerialDataReceivedEventHandler(sp_DataReceived);
        }

        public SerialPort ATPort
        {
            get
            {
                return sp;
            }
        }

        void sp_PinChanged(object sender, SerialPinChangedEventArgs e)
        {
            if (e.EventType == SerialPinChange.Ring &&
                            Ringing != null)
            {
                // The Ring pin toggles this flag, so ringing state flips on every pin change
                // instead of being read from the line.
                IsRinging = !IsRinging;
                this.Ringing(this, new ATRingingArgs(IsRinging));
            }

        }

        public event EventHandler<ATStatusArgs> ATStatus;

        public bool ATTest()
        {
            string response = SendCommand("AT") ;
            return response.Contains("OK");
        }

        public bool Reset()
        {
            string response = SendCommand("ATZ") ;
            return response.Contains("OK");
        }

        public void GSMInit()
        {
            // One combined init line: no echo (E0), verbose result codes (V1), extended ring
            // reports (+CRC=1) that produce "CRING: VOICE", and text-mode SMS (+CMGF=1).
            SendCommand("ATV1E0\\Q3+CRC=1;+CNMI=2,1;+CMGF=1");
            sp.DataReceived -= new SerialDataReceivedEventHandler(sp_DataReceived);
            sp.DataReceived += new SerialDataReceivedEventHandler(sp_DataReceived);
        }

        public bool Dial(string phoneNumber)
        {
            sp.DataReceived -= new SerialDataReceivedEventHandler(sp_DataReceived);
            sp.DataReceived += new SerialDataReceivedEventHandler(sp_DataReceived);
            // False when the port could not be opened or written.
            return SendAsyncCommand("ATDT " + phoneNumber) != null;
        }

        void sp_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {


            // Nothing is read while no ATStatus subscriber exists, so incoming bytes stay buffered
            // for the next SendCommand to discard; nor while SendCommand reads its reply.
            if (ATStatus != null && !commandPending)
            {
                string received = "";

                // read what we have
                try
                {
                    byte[] buffer = new byte[4096];
                    sp.Read(buffer, 0, 4096);
                    // Decodes the whole 4096-byte buffer, not only the bytes read, so the string
                    // carries trailing NUL characters.
                    received = Encoding.ASCII.GetString(buffer, 0, buffer.Length);

                }
                catch { }


                // Checked in this order, so a chunk with several result codes reports only the
                // first match, e.g. CONNECT wins over ERROR.
                if (received.Contains("CONNECT"))
                {
                    ATStatus(this, new ATStatusArgs("CONNECTED"));
                }
                else if (received.Contains("CRING: VOICE"))
                {
                    this.IsRinging = !this.IsRinging;
                    if (Ringing != null)
                    {
                        Ringing(this, new ATRingingArgs(this.IsRinging));
                    }


                    ATStatus(this, new ATStatusArgs("VOICE RINGING"));
                }
                else if (IsRinging && received.Contains("OK")) // VOICE
                {
                    this.IsRinging = !this.IsRinging;
                    if (Ringing != null)
                    {
                        Ringing(this, new ATRingingArgs(this.IsRinging));
                    }



                    ATStatus(this, new ATStatusArgs("VOICE ANSWERED"));
                }
                else if (received.Contains("NO CARRIER"))
                {
                    ATStatus(this, new ATStatusArgs("NO CARRIER"));
                }
                else if (received.Contains("BUSY"))
                {
                    ATStatus(this, new ATStatusArgs("BUSY"));
                }
                else if (received.Contains("NO ANSWER"))
                {
                    ATStatus(this, new ATStatusArgs("NO ANSWER"));
                }
                else if (received.Contains("ERROR"))
                {

                    ATStatus(this, new ATStatusArgs("ERROR"));

                }
                else if (received.Contains("NO DIALTONE"))
                {
                    ATStatus(this, new ATStatusArgs("NO DIAL TONE"));
                }
                else if (received.Contains("+COPS"))
                {
                    ATStatus(this, new ATStatusArgs("Searching Network..."));
                }
            }
        }

        public bool Answer()
        {
            sp.DataReceived -= new SerialDataReceivedEventHandler(sp_DataReceived);
            sp.DataReceived += new SerialDataReceivedEventHandler(sp_DataReceived);
            string response = SendCommand("ATA") ;

            return response.Contains("OK");
        }

        /// <summary>
        /// Detaches the data handler, which is attached once, until GSMInit.
        /// </summary>
        public bool HangUp()
        {
            sp.DataReceived -= new SerialDataReceivedEventHandler(sp_DataReceived);
            // The escape sequence goes out on its own, with a second of silence either side, then
            // the hang-up command.
            System.Threading.Thread.Sleep(1000);
            try { sp.Write("+++"); } catch { }
            System.Threading.Thread.Sleep(1000);
            string response = SendCommand("ATH0");
            Reset();

            // GSMInit reattaches the data handler after the reset.
            GSMInit();

         
            return response.Contains("OK");
        }

        public string GetIMSI()
        {
            string rs = SendCommand("AT+CIMI");

            // NULs are removed first so they cannot break the digit match.
            rs = rs.Replace("\0", "");

            // should be simple string of number only.
            Match m = Regex.Match(rs, "[0-9]{10,20}");
            if (m.Success)
                return m.Value;

            // found nothing, not a number so far, using the old pattern matching.
            rs += "\"\r\n";

            // IndexOf returns -1 when the prefix is missing, giving pos 6, so the pos < 8 test
            // rejects it.
            int pos = rs.IndexOf("+CIMI: ") + 7;
            if (pos < 8) // not found this pattern, goes out.
                return "";

            int pos_end = rs.IndexOf("\r\n", pos);
            if (pos_end < 8)
                return "";
            return rs.Substring(pos, pos_end - pos);
        }
        public string GetIMEI()
        {
            string rs = SendCommand("AT+CGSN");

            rs = rs.Replace("\0","");

            // should be simple string of number only.
            Match m = Regex.Match(rs, "[0-9]{6,20}");
            if (m.Success)
                return m.Value;

            // found nothing, not a number so far, using the old pattern matching.
            rs += "\"\r\n";
            // Adds 8 to an index of a 7-character prefix, so the first character after "+CGSN: "
            // is skipped.
            int pos = rs.IndexOf("+CGSN: ") + 8;
            if (pos < 8) // try this pattern
                pos = rs.IndexOf("+CGSN\r\r\n") + 8;

            if (pos < 8) // not found either pattern, goes out.
                return "";

            // Unlike GetIMSI, the end marker includes the quote, which the appended suffix
            // guarantees is present.
            int pos_end = rs.IndexOf("\"\r\n", pos) ;
            if (pos_end < 8)
                return "";
            return rs.Substring(pos, pos_end - pos);
        }

        public void Close()
        {
            if (sp.IsOpen)
                sp.Close();
            // Disposes the port, so this ATModem cannot be reopened afterwards.
            sp.Dispose();

        }

        public void Open()
        {
            if (!sp.IsOpen)
            {
                sp.Open();
                sp.DiscardInBuffer();
                sp.DiscardOutBuffer();

            }
        }
        public bool SetPDPContext(string apn)
        {
            string command = string.Format("AT+CGDCONT=1,\"IP\",\"{0}\"", apn);

            string rs = SendCommand(command) ;
            return rs.Contains("OK");
        }

        public string SendCommand(string command)
        {
            string temp = "";
            try
            {
                commandPending = true;
                // The read loop below ends on this timeout, so it is set whoever opened the port.
                sp.ReadTimeout = 2000;
                if (!sp.IsOpen)
                {
                    sp.Open();
                }
                // Leftover bytes are discarded so the reply contains only this command's response.
                sp.DiscardOutBuffer();
                sp.DiscardInBuffer();

                sp.Write(command + "\r\n");

                // Gives the modem 100 ms before the first read.
                System.Threading.Thread.Sleep(100);
                
                byte[] buffer = new byte[4096];
                // Ends only when Read throws, normally a TimeoutException after ReadTimeout, which
                // the empty catch absorbs; every reply therefore takes at least that long.
                while (true)
                {
                    int n = sp.Read(buffer, 0, 4096);
                    if (n <= 0)
                        break;
                    temp += Encoding.ASCII.GetString(buffer, 0, n);
                }
            }
            catch
            {
            }
            finally
            {
                commandPending = false;
            }
            return temp;
        }

        /// <summary>
        /// Returns null when the port could not be opened or written.
        /// </summary>
        public string SendAsyncCommand(string command)
        {
            sp.DataReceived -= new SerialDataReceivedEventHandler(sp_DataReceived);
            sp.DataReceived += new SerialDataReceivedEventHandler(sp_DataReceived);
            string temp = "";
            try
            {
                if (!sp.IsOpen)
                {
                    sp.ReadTimeout = 100;
                    sp.Open();
                }
                sp.Write(command + "\r\n");
            }
            catch
            {
                temp = null;
            }
            return temp;
        }


        /// <summary>
        /// Returns the first system port name containing the argument, or an empty string when none
        /// matches.
        /// </summary>
        public static string GetPortName(string port)
        {
            string[] ports = SerialPort.GetPortNames();
            string portName = "";

            foreach (string p in ports )
            {
                if (p.Contains(port))
                {
                    portName = p;
                    break;
                }
            }

            return portName;
        }
    }
}
