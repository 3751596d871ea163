/*
 * Create command whose only added member is an optional template id.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

public class CreateIssueFromTemplateCommand : CreateCommand
{
    public Guid? IssueTemplateId { get; set; }
}
