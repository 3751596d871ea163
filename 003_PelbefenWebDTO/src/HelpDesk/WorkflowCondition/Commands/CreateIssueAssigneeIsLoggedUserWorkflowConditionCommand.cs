/*
 * Workflow-scoped form of the assignee-is-logged-user condition create command, adding a
 * WorkflowId marked Required to the inherited members.
 */
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

public class CreateIssueAssigneeIsLoggedUserWorkflowConditionCommand : CreateIssueAssigneeIsLoggedUserConditionCommand
{
    /// <summary>
    /// Identifier of target Workflow
    /// </summary>
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public Guid WorkflowId { get; set; }
}
