/*
 * Update command whose only added member is an optional issue urgency id.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

public class UpdateUrgencyOfIssueCommand : UpdateCommand
{
    public Guid? IssueUrgencyId { get; set; }
}
