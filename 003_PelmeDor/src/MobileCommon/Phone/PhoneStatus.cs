/*
 * Line states a device reports for its phone, including Unknown.
 */
namespace MobileCommon.Phone
{
    public enum PhoneStatus
    {
        Unknown,
        ON_HOOK,
        OFF_HOOK,
        INCOMING_CALL
    }
}
