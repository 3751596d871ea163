using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared;

namespace Pelbefen.Domain.Entities.Core;

/// <summary>
/// Represents a SecurityToken entity.
/// </summary>
public class SecurityToken : BaseModel
{
    /// <summary>
    /// Gets or sets the Value.
    /// </summary>
    public string? Value { get; set; }
    /// <summary>
    /// Gets or sets the TokenType.
    /// </summary>
    public SecurityTokenType TokenType { get; set; }
    /// <summary>
    /// Gets or sets the ExpirationDate.
    /// </summary>
    public DateTime ExpirationDate { get; set; }
    /// <summary>
    /// Gets or sets the CreatedDate.
    /// </summary>
    public DateTime CreatedDate { get; set; }
    /// <summary>
    /// Gets or sets the Parameters.
    /// </summary>
    public string? Parameters { get; set; }

    /// <summary>
    /// Represents a SecurityToken entity.
    /// </summary>
    public SecurityToken()
    {
        // Each instance gets a fresh Id at construction. ExpirationDate and CreatedDate stay at
        // their default until they are set.
        Id = Guid.NewGuid();
    }
}
