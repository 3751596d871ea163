// Stands in for FirebaseAdmin.Messaging.FirebaseMessaging of the Firebase Admin SDK. No push service
// is reached from here: a message is checked as the SDK checks it, kept in the app's outbox and given
// a message name.
using System.Collections.Concurrent;

namespace FirebaseAdmin.Messaging;

public sealed class FirebaseMessaging
{
    private static readonly ConcurrentDictionary<FirebaseApp, FirebaseMessaging> instances = new();
    private readonly FirebaseApp app;
    private readonly ConcurrentQueue<Message> outbox = new();

    private FirebaseMessaging(FirebaseApp app)
    {
        this.app = app;
    }

    /// <summary>
    /// Messages accepted for this app, oldest first.
    /// </summary>
    public IReadOnlyCollection<Message> Outbox => outbox.ToArray();

    public static FirebaseMessaging GetMessaging(FirebaseApp app)
    {
        ArgumentNullException.ThrowIfNull(app);
        return instances.GetOrAdd(app, a => new FirebaseMessaging(a));
    }

    /// <summary>
    /// Accepts a message addressed to exactly one token or topic and returns its name,
    /// "projects/{projectId}/messages/{id}".
    /// </summary>
    public Task<string> SendAsync(Message message, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(message);
        cancellationToken.ThrowIfCancellationRequested();
        bool hasToken = !string.IsNullOrEmpty(message.Token);
        bool hasTopic = !string.IsNullOrEmpty(message.Topic);
        if (hasToken == hasTopic)
        {
            throw new ArgumentException("Exactly one of Token or Topic is required.");
        }

        outbox.Enqueue(message);
        return Task.FromResult($"projects/{app.Options.ProjectId}/messages/{Guid.NewGuid():N}");
    }
}
