/*
 * Delete command that names one issue approval by a non-nullable id.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

public class RemoveIssueApprovalCommand : DeleteCommand
{
    public Guid IssueApprovalId { get; set; }
}
