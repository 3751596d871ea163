/*
 * Entity for a login account. It holds a username and email, an optional password hash and salt
 * with their PasswordEncryptionMethod, external-provider and directory-service fields, and
 * SecretKey2FA with Enable2FAuth. UserIdentityLogin rows map the login to user identities, and
 * DefaultUserIdentityId can name one of them. It implements ISoftDeleteable and keeps RemovedDate
 * and RemovedBy apart from the Disabled flag.
 */
using Pelbefen.DataAccess.Entities.ModelPartials;
using Pelbefen.Shared;

namespace Pelbefen.DataAccess.Entities.Models;

public class UserLoginEF : HorizonEntityBase, ISoftDeleteable
{
    public UserLoginEF()
    {
        // The link set starts empty so identity links can be added to a new login before saving.
        UserIdentityLogin = new HashSet<UserIdentityLoginEF>();
    }

    public PasswordEncryptionMethod PasswordEncryptionMethod { get; set; }
    public string? ProviderName { get; set; }
    public string Username { get; set; }
    public string EmailAddress { get; set; }
    /// <summary>
    /// PasswordHash and PasswordSalt are both nullable, so a login row can exist with no stored
    /// password.
    /// </summary>
    public string? PasswordHash { get; set; }
    public string? PasswordSalt { get; set; }
    public string? ProviderKey { get; set; }
    public string? SecretKey2FA { get; set; }
    public string? DirectoryServiceDn { get; set; }
    public bool? DirectoryServiceDisabled { get; set; }
    public string? DirectoryServiceObjectId { get; set; }
    public string? ExternalKey { get; set; }
    public Guid? DefaultUserIdentityId { get; set; }
    public Guid? DomainControllerId { get; set; }
    public Guid? DirectoryServiceSynchronizationConfigurationId { get; set; }
    public Guid? DatabaseConnectionId { get; set; }
    /// <summary>
    /// Disabled is separate from DirectoryServiceDisabled, which is nullable and may stay null for
    /// logins with no directory data.
    /// </summary>
    public bool Disabled { get; set; }
    public bool Enable2FAuth { get; set; }
    public bool IsPasswordAutomaticallyGenerated { get; set; }
    public DateTime? LastLoginDate { get; set; }
    public DateTime? RemovedDate { get; set; }
    public Guid? RemovedById { get; set; }
    public DateTime? CreatedDate { get; set; }
    public DateTime? UpdatedDate { get; set; }

    public UserIdentityEF DefaultUserIdentity { get; set; }
    public DomainControllerEF DomainController { get; set; }
    public DirectoryServiceSynchronizationConfigurationEF DirectoryServiceSynchronizationConfiguration { get; set; }
    public PersonEF RemovedBy { get; set; }
    public ICollection<UserIdentityLoginEF> UserIdentityLogin { get; set; }
}
