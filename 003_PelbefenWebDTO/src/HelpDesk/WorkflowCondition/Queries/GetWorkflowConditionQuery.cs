/*
 * Single-item query for a workflow condition, adding nothing to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Queries;

public class GetWorkflowConditionQuery : BaseQuery
{
}
