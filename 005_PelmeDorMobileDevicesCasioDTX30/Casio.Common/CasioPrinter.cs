using PelmeDor.Mobile.Common.Printer;

namespace PelmeDor.Mobile.Devices.Casio.Common
{
    /// <summary>
    /// The G500's printer. IPrinter has no members, so there is nothing to implement.
    /// </summary>
    public class CasioPrinter : IPrinter
    {
    }
}
