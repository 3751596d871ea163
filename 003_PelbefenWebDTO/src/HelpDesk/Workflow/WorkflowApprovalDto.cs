/*
 * Approval node settings: an Id and Parameters kept as a raw string.
 */
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow;

public class WorkflowApprovalDto : Common.BaseDto
{
    public Guid Id { get; set; }
    public string Parameters { get; set; }
}
