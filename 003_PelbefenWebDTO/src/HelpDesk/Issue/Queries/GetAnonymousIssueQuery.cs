/*
 * Query built on BaseQuery, keyed by a tenant id and an access key string rather than an issue id.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

public class GetAnonymousIssueQuery  : BaseQuery
{
    public Guid TenantId { get; set; }
    public string AccessKey { get; set; }
}
