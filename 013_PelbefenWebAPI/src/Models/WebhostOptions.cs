using Newtonsoft.Json;

namespace Pelbefen.Web.API.Models;

/// <summary>
/// Configuration options for the web host instance.
/// Contains the unique identifier for this web host to distinguish between multiple instances.
/// </summary>
public class WebHostOptions
{
    /// <summary>
    /// Initializes a new instance of the <see cref="WebHostOptions"/> class.
    /// Generates unique identifiers for this web host instance (both database host ID and runtime session ID).
    /// </summary>
    public WebHostOptions()
    {
        // These are fresh values for each construction. If configuration binding supplies
        // WebhostId, that value replaces this one, but WebhostRuntimeId is always regenerated.
        WebhostId = Guid.NewGuid();
        WebhostRuntimeId = Guid.NewGuid();
    }

    /// <summary>
    /// Gets the unique runtime identifier for this web host session.
    /// This value is not serialized to JSON and is regenerated on each startup.
    /// </summary>
    [JsonIgnore]
    public Guid WebhostRuntimeId { get; private set; }

    /// <summary>
    /// Gets or sets the unique identifier for this web host instance.
    /// </summary>
    /// <remarks>
    /// Used to operate multiple instances of this application against the same database
    /// and distinguish between different web host instances.
    /// </remarks>
    public Guid WebhostId { get; set; }
}
