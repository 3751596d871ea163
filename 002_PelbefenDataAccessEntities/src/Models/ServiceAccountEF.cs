using System;
using Pelbefen.Shared;

namespace Pelbefen.DataAccess.Entities.Models;

/// <summary>
/// Represents a service or integration account that authenticates using an external identifier and a hashed secret.
/// </summary>
/// <remarks>Service accounts are typically used for machine-to-machine authentication and integrations where a
/// user account is not appropriate. Each account can be assigned to a role, which determines its permissions. Secrets
/// are stored as hashes; plain-text secrets are never persisted.</remarks>
public class ServiceAccountEF : EntityBase
{
    /// <summary>
    /// Gets or sets the external unique identifier for the entity.
    /// </summary>
    public Guid ExternalId { get; set; }

    /// <summary>
    /// Name is optional. This class derives from EntityBase rather than HorizonEntityBase, so its
    /// base members differ from most models here.
    /// </summary>
    public string? Name { get; set; }

    /// <summary>
    /// Gets or sets the hashed representation of the secret value.
    /// </summary>
    /// <remarks>The stored value should be a cryptographic hash of the original secret, never the secret
    /// itself. Use appropriate hashing algorithms to compute this value before assignment to ensure the secret remains
    /// protected.</remarks>
    public string SecretHash { get; set; }

    /// <summary>
    /// Gets or sets the current status of the service account.
    /// </summary>
    public ServiceAccountStatus Status { get; set; }

    /// <summary>
    /// Gets or sets the unique identifier associated with the user's role.
    /// </summary>
    /// <remarks>The role identifier determines the user's assigned permissions. Set
    /// to <see langword="null"/> if the user does not have an assigned role.</remarks>
    public Guid? RoleId { get; set; }

    /// <summary>
    /// Gets or sets the date and time, in Coordinated Universal Time (UTC), when the resource was created.
    /// </summary>
    public DateTime CreatedAtUtc { get; set; }
}
