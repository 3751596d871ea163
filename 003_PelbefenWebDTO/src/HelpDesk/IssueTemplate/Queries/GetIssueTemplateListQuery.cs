/*
 * List request for templates with an optional IssueTypeId.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.IssueTemplate.Queries
{
    public class GetIssueTemplateListQuery : BaseListQuery
    {
        public Guid? IssueTypeId { get; set; }
    }
}
