/*
 * Adds no members to BaseQuery; it only gives the single workflow request its own type.
 */
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.HelpDesk.Workflow;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;
public class GetWorkflowQuery : BaseQuery
{
}
