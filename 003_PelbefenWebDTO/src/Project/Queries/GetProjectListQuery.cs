using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Project.Queries;

/// <summary>
/// Projects, limited to those assigned to an issue when AssignedToIssueId is set.
/// </summary>
public class GetProjectListQuery : BaseListQuery
{
    public Guid? AssignedToIssueId { get; set; }
}
