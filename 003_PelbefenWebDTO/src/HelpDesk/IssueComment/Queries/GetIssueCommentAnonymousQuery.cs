/*
 * Query that adds a tenant ID and an access key string to BaseQuery.
 */
using System;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.IssueComment.Queries;

public class GetIssueCommentAnonymousQuery : BaseQuery
{
    public Guid TenantId { get; set; }

    public string AccessKey { get; set; }
}
