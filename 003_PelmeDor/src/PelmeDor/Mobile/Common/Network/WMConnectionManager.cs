namespace PelmeDor.Mobile.Common.Network
{
    /// <summary>
    /// Manages the device's data connections; ConnectionHelper creates the Windows Mobile one.
    /// </summary>
    public interface IConnectionManager
    {
    }

    public class WMConnectionManager : IConnectionManager
    {
    }
}
