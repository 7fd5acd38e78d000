namespace PelmeDor.Mobile.Common.Printer
{
    /// <summary>
    /// A device's printer, offered by IDevice.Printer when HasPrinter is true.
    /// </summary>
    public interface IPrinter
    {
    }
}
