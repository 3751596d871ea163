/*
 * List query for approval widget data, with an optional person id on top of BaseListQuery.
 */
using System;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.HelpDesk.Workflow;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;

public class GetIssueApprovalWidgetListQuery : BaseListQuery
{
    public Guid? PersonId { get; set; }
}
