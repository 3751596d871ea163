/*
 * Fixed Guid identifiers for the phone, email and system communication channels, kept as shared
 * read-only values.
 */
namespace Pelbefen.Shared;

public static class CommunicationChannelCode
{
    public static readonly Guid Phone =  new Guid("D43E2604-7FD5-4A83-9152-DA4338DDFA57");
    public static readonly Guid Email =  new Guid("6A83E130-AFEC-4DC5-BDF6-1B17816E3778");
    public static readonly Guid System = new Guid("3956BC87-C337-41B5-9195-7C667F4F6148");

}
