/*
 * Create command naming one issue and one stage by non-nullable ids, plus optional lists of
 * person, action and user group ids.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

public class CreateIssueWorkflowStageActionCommand : CreateCommand
{    
    public Guid IssueId { get; set; }
    public Guid StageId { get; set; }
    public List<Guid>? PersonIds { get; set; }
    public List<Guid>? ActionIds { get; set; }
    public List<Guid>? UserGroupIds { get; set; }
}
