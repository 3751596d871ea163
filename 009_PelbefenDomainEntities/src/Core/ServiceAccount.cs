using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared;

namespace Pelbefen.Domain.Entities.Core;

/// <summary>
/// Represents a ServiceAccount entity.
/// </summary>
public class ServiceAccount : BaseModel
{
    /// <summary>
    /// Gets or sets the ExternalId.
    /// </summary>
    public Guid ExternalId { get; set; }
    /// <summary>
    /// Gets or sets the Name.
    /// </summary>
    public string Name { get; set; }
    /// <summary>
    /// Gets or sets the SecretHash.
    /// </summary>
    public string SecretHash { get; set; }
    /// <summary>
    /// Gets or sets the Status.
    /// </summary>
    public ServiceAccountStatus Status { get; set; }
    /// <summary>
    /// Gets or sets the RoleId.
    /// </summary>
    public Guid? RoleId { get; set; }
    /// <summary>
    /// Gets or sets the CreatedAtUtc.
    /// </summary>
    public DateTime CreatedAtUtc { get; set; }
}
