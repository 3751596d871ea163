/*
 * Update command whose only added member is an optional external key string.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

public class UpdateExternalKeyOfIssueCommand : UpdateCommand
{
    public string? ExternalKey { get; set; }
}
