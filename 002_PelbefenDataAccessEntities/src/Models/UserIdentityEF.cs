/*
 * Entity for a user identity tied to exactly one person through the required PersonId. It holds
 * agent and approver flags, last login, removal data and an optional logo file. It reaches logins
 * through UserLogin and through UserIdentityLogin join rows, and reaches roles through
 * UserIdentityRole.
 */
namespace Pelbefen.DataAccess.Entities.Models;

public class UserIdentityEF : HorizonEntityBase
{
    public UserIdentityEF()
    {
        // Three of the four collections are created here. UserIdentityRole stays null on a new
        // instance until it is assigned or loaded.
        UserIdentityLogin = new HashSet<UserIdentityLoginEF>();
        UserLogin = new HashSet<UserLoginEF>();
        RemovedIssues = new HashSet<IssueEF>();
    }

    public string? Name { get; set; }
    public string? Description { get; set; }
    public Guid PersonId { get; set; }
    public Guid? LogoFileResourceId { get; set; }
    public bool IsAgentServiceDesk { get; set; }
    public bool IsAgentManagement { get; set; }
    public bool BusinessApprover { get; set; }
    public DateTime? LastLoginDate { get; set; }
    /// <summary>
    /// RemovedDate and RemovedById are nullable, so an identity with both empty has no recorded
    /// removal.
    /// </summary>
    public DateTime? RemovedDate { get; set; }
    public Guid? RemovedById { get; set; }

    public ICollection<IssueEF> RemovedIssues { get; set; }

    public FileResourceEF? LogoFileResource { get; set; }
    public PersonEF Person { get; set; }
    public PersonEF? RemovedBy { get; set; }

    public ICollection<UserIdentityLoginEF> UserIdentityLogin { get; set; }
    public ICollection<UserLoginEF> UserLogin { get; set; }
    public ICollection<UserIdentityRoleEF> UserIdentityRole { get; set; }
}
