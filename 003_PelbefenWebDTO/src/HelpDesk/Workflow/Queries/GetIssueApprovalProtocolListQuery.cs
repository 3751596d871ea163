/*
 * List query over approvals for several issues at once; IssueIds stays null unless set.
 */
using System;
using System.Collections.Generic;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;

public class GetIssueApprovalProtocolListQuery : BaseListQuery
{
    public List<Guid> IssueIds { get; set; }
}
