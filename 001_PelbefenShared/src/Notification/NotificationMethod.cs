/*
 * Lists the message sending methods, numbered 0 to 4 in declaration order.
 */
namespace Pelbefen.Shared.Notification
{
    public enum NotificationMethod
    {
        GSMModem,
        PLUSGate,
        ServerSMS_PL,
        APIFonica,
        SMSEagle
    }
}
