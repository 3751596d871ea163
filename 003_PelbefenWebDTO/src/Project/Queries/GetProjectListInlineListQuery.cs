using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Project.Queries;

/// <summary>
/// Pick list of projects; all of them when ProjectIds is empty.
/// </summary>
public class GetProjectListInlineListQuery : BaseListQuery
{
    public List<Guid>? ProjectIds { get; set; }
}
