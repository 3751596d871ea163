/*
 * Holds an approval token string together with the tenant id it belongs to.
 */
namespace Pelbefen.Web.Console.Models.HelpDesk.IssueApproval;

public class AnonymousApprovalVM
{
    public string Token { get; set; }

    public Guid TenantId { get; set; }

    public AnonymousApprovalVM()
    {
    }
}
