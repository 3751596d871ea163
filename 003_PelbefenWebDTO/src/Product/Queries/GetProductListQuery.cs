using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Product.Queries;

/// <summary>
/// Products, limited to those assigned to an issue when AssignedToIssueId is set.
/// </summary>
public class GetProductListQuery : BaseListQuery
{
    public Guid? AssignedToIssueId { get; set; }
}
