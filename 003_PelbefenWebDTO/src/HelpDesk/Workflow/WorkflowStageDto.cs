/*
 * Workflow stage with an Id, an OrderIndex, a Name and an IsAutomatic flag.
 */
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow;

public class WorkflowStageDto : Common.BaseDto
{
    public Guid Id { get; set; }
    public int OrderIndex { get; set; }
    public string Name { get; set; }
    public bool IsAutomatic { get; set; }
}
