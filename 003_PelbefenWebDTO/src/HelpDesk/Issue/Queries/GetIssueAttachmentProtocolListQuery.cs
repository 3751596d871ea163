/*
 * List query covering several issues at once. IssueIds has no initializer, so it is null unless
 * set.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

public class GetIssueAttachmentProtocolListQuery : BaseListQuery
{
    public List<Guid> IssueIds { get; set; }
}
