/*
 * Workflow data with Layout and Parameters as plain strings, unlike the typed
 * WorkflowParametersDto in CreateWorkflowCommand.
 */
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow;

public class WorkflowDto : Common.BaseDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public bool IsActive { get; set; }
    public string Description { get; set; }
    public string Layout { get; set; }
    public bool IsIssueServiceByWorkflowStageActions { get; set; }
    public string Parameters { get; set; }
}
