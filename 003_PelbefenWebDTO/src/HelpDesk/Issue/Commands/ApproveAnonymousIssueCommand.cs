/*
 * Update command that adds an optional tenant id and an optional token string, both nullable.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

public class ApproveAnonymousIssueCommand : UpdateCommand
{
    public Guid? TenantId { get; set; }
    public string? Token { get; set; }
}
