// Stands in for FirebaseAdmin.FirebaseApp of the Firebase Admin SDK: a named app holding its options.
using System.Collections.Concurrent;

namespace FirebaseAdmin;

public sealed class FirebaseApp
{
    private static readonly ConcurrentDictionary<string, FirebaseApp> apps = new(StringComparer.Ordinal);

    private FirebaseApp(string name, AppOptions options)
    {
        Name = name;
        Options = options;
    }

    public string Name { get; }

    public AppOptions Options { get; }

    /// <summary>
    /// Creates the app with this name; a second app with the same name is refused, as in the SDK.
    /// </summary>
    public static FirebaseApp Create(AppOptions options, string name)
    {
        ArgumentNullException.ThrowIfNull(options);
        ArgumentException.ThrowIfNullOrEmpty(name);
        var app = new FirebaseApp(name, options);
        if (!apps.TryAdd(name, app))
        {
            throw new ArgumentException($"FirebaseApp named {name} already exists.");
        }

        return app;
    }

    public static FirebaseApp GetInstance(string name) => apps.TryGetValue(name, out var app) ? app : null;
}
