/*
 * List query for SLA conditions, narrowed by SLA definition and action type.
 */
using System;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.SLACondition.Queries;

public class GetSLAConditionListQuery : BaseListQuery
{
    /// <summary>
    /// Nullable, so a request may leave it out.
    /// </summary>
    public Guid? AssignedToSLADefinitionId { get; set; }
    public SLAConditionActionType ActionType { get; set; }
}
