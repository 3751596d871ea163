namespace Pelbefen.Web.DTO.Core.Role;

/// <summary>
/// Specifies the type of permission to perform a requested operation. 
/// </summary>
/// <remarks> <see cref="Grant"/>: Grants the requested permission.
/// <see cref="Revoke"/>: Revokes the requested permission.</remarks>
public enum RolePermissionTypeDto
{
    /// <summary>
    /// Grants the requested permission when the associated role is applied.
    /// </summary>
    Grant,

    /// <summary>
    /// Revokes the requested permission when the associated role is applied.
    /// </summary>
    Revoke
}
