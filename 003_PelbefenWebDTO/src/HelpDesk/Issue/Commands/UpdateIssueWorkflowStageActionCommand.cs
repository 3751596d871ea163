/*
 * Update command carrying a list of action ids, which is null unless set, and an optional person
 * id.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

public class UpdateIssueWorkflowStageActionCommand : UpdateCommand
{    
    public List<Guid> ActionIds { get; set; }
    public Guid? PersonId { get; set; }
}
