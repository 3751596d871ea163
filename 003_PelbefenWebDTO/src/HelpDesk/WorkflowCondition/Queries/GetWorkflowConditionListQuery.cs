using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Queries;

/// <summary>
/// Lists workflow conditions; both filters are optional, and null means no filter.
/// </summary>
public class GetWorkflowConditionListQuery : BaseListQuery
{
    /// <summary>
    /// Determines the category - type of the issue condition <see cref="Enums.HelpDesk.ConditionKind"/>
    /// </summary>
    public int? ConditionKind { get; set; }

    /// <summary>
    /// Narrows the list to one workflow.
    /// </summary>
    public Guid? WorkflowId { get; set; }
}
