/*
 * Read-only view of one directory user account, with identity and contact fields, a logon count
 * and a photo as raw bytes.
 */
namespace Pelbefen.Shared.Domain.Discovery;

/// <summary>
/// User account read from a directory.
/// </summary>
public interface IDomainUser : IDomainObject
{
    string Username { get; }
    string DisplayName { get; }
    string FirstName { get; }
    string LastName { get; }
    string Company { get; }
    string Title { get; }
    string Department { get; }
    string Description { get; }
    string Mail { get; }
    string TelephoneNumber { get; }
    int LogonCount { get; }
    byte[] ThumbnailPhoto { get; }
    bool IsAccountDisabled_ActiveDirectory { get; }
}
