/*
 * Create command carrying one issue id and a list of task ids. The list has no initializer, so it
 * is null unless set.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

public class CreateIssueTaskCommand : CreateCommand
{
    public Guid IssueId { get; set; }
    public List<Guid> TaskIds { get; set; }
}
