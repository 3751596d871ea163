// Stands in for FirebaseAdmin.Messaging.Message of the Firebase Admin SDK.
namespace FirebaseAdmin.Messaging;

public sealed class Message
{
    public string Token { get; set; }

    public string Topic { get; set; }

    public IReadOnlyDictionary<string, string> Data { get; set; }
}
