/*
 * Drives a GSM phone or modem over a serial port with AT commands and tracks a simple call state.
 * Commands go through SendCommand, which writes the command and reads the reply itself. While it
 * does so, the enableDataReceived flag turns off the port's DataReceived handler, so the reply is
 * not also taken as unsolicited data. Outside commands, that handler reads incoming text, passes
 * it to ModemDataReceived listeners and moves Status on RING, NO CARRIER or BUSY. Status changes
 * from Dial, Answer, HangUp and the ring pin all go through ChangePhoneStatus, which raises
 * StatusChanged only when the value really changes.
 */
using System;
using System.IO.Ports;
using System.Text;

namespace MobileCommon.Phone
{
    //http://pinouts.ru/CellularPhones/nokia6310i_pinout.shtml

    public class GsmPhone : IDisposable
    {
        public SerialPort sp;

        public PhoneStatus Status { get; private set; }
        /// <summary>
        /// Cleared only for the span of SendCommand; the finally block there sets it back even when
        /// the write or read throws.
        /// </summary>
        private bool enableDataReceived = true;
        public event EventHandler<ModemDataReceivedEventArgs> ModemDataReceived;
        public event EventHandler<PhoneStatusChangedEventArgs> StatusChanged;

        public GsmPhone(SerialPort sp)
        {
            this.sp = sp;
            this.sp.DataReceived += new SerialDataReceivedEventHandler(sp_DataReceived);
            this.sp.PinChanged += new SerialPinChangedEventHandler(sp_PinChanged);
            // A new instance starts on hook without asking the phone.
            Status = PhoneStatus.ON_HOOK;
        }

        #region PUBLIC METHODS
        /// <summary>
        /// Any exception from opening is reported as false.
        /// </summary>
        public bool Open()
        {
            try
            {
                sp.Open();
                return sp.IsOpen;
            }
            catch
            {
                return false;
            }
        }

        public bool Close()
        {
            try
            {
                sp.Close();
                return !sp.IsOpen;
            }
            catch
            {
                return false;
            }
        }

        public bool ATTest()
        {
            string output = SendCommand("AT");
            // An empty reply, from a failed command or port error, gives false.
            return output.Contains("OK");
        }

        public void Dial(string phoneNumber)
        {
            ChangePhoneStatus(PhoneStatus.OFF_HOOK);
            // Carriage returns, line feeds and semicolons are removed so the number cannot end the
            // command line early or add a second command; a null number dials an empty string.
            string safeNumber = phoneNumber == null ? "" : phoneNumber.Replace("\r", "").Replace("\n", "").Replace(";", "");
            // The trailing semicolon asks for a voice call, and the status is already OFF_HOOK
            // whatever the modem replies.
            SendCommand("ATDT" + safeNumber + ";");
        }

        public bool Answer()
        {
            string output = SendCommand("ATA");
            bool success = output.Contains("OK");
            if (success)
            {
                ChangePhoneStatus(PhoneStatus.OFF_HOOK);
            }
            return success;
        }

        public bool HangUp()
        {
            string output = SendCommand("ATH");
            // Any reply except an explicit ERROR counts as success; an empty one means the command
            // never reached the modem.
            bool success = output.Length > 0 && !output.Contains("ERROR");
            if (success)
            {
                ChangePhoneStatus(PhoneStatus.ON_HOOK);
            }
            return success;
        }
        
        public string SendCommand(string command)
        {
            string output = "";
            try
            {
                // Opens the port on demand, so commands work without an earlier Open call.
                if (!sp.IsOpen)
                {
                    sp.Open();
                }

                // Clears stale bytes in both directions so the text read next is the reply to this
                // command.
                sp.DiscardOutBuffer();
                sp.DiscardInBuffer();
                enableDataReceived = false;

                sp.Write(command + "\r\n");

                // The reply is whatever one read of the port returns; any exception leaves output
                // empty.
                output = ReadSerialPort();
            }
            catch { }
            finally
            {
                enableDataReceived = true;
            }

            return output;
        }
        #endregion

        #region DATA RECEIVED EVENT HANDLER
        private void sp_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            if (enableDataReceived)
            {
                string serialDataString = ReadSerialPort();

                if (ModemDataReceived != null)
                {
                    ModemDataReceivedEventArgs args = new ModemDataReceivedEventArgs();
                    args.SerialData = serialDataString;
                    ModemDataReceived.Invoke(this, args);
                }

                // If one chunk holds both RING and NO CARRIER or BUSY, the later check wins and
                // the status ends ON_HOOK.
                if (serialDataString.Contains("RING"))
                {
                    ChangePhoneStatus(PhoneStatus.INCOMING_CALL);
                }

                if (serialDataString.Contains("NO CARRIER") || serialDataString.Contains("BUSY"))
                {
                    ChangePhoneStatus(PhoneStatus.ON_HOOK);
                }
            }
        }


        private void sp_PinChanged(object sender, SerialPinChangedEventArgs e)
        {
            // Of all pin changes, only the ring indicator sets INCOMING_CALL.
            if (e.EventType == SerialPinChange.Ring)
            {
                ChangePhoneStatus(PhoneStatus.INCOMING_CALL);
            }
        }
        #endregion 

        #region PRIVATE METHODS
        private void ChangePhoneStatus(PhoneStatus status)
        {
            if (Status != status)
            {
                Status = status;

                if (StatusChanged != null)
                {
                    PhoneStatusChangedEventArgs args = new PhoneStatusChangedEventArgs();
                    args.Status = status;
                    StatusChanged.Invoke(this, args);
                }
            }
        }

        private string ReadSerialPort()
        {
            string output = "";
            try
            {
                byte[] serialBuffer = new byte[4096];
                // Reads at most 4096 bytes in one call, taking what is already buffered; a read
                // error or timeout returns an empty string.
                int bytesRead = sp.Read(serialBuffer, 0, 4096);
                output = Encoding.ASCII.GetString(serialBuffer, 0, bytesRead);
            }
            catch { }
            return output;
        }
        #endregion

        #region DESTRUCTOR
        public void Dispose()
        {
            // Close catches its own errors, so disposal always goes on to release the port, after
            // which sp is null.
            Close();

            try
            {
                if (sp != null)
                {
                    sp.Dispose();
                    sp = null;
                }
            }
            catch { }
        }
        #endregion
    }

    #region EVENT ARGS
    public class ModemDataReceivedEventArgs : EventArgs
    {
        public string SerialData { get; set; }
    }

    public class PhoneStatusChangedEventArgs : EventArgs
    {
        public PhoneStatus Status { get; set; }
    }
    #endregion
}
