/*
 * Empty BaseQuery subclass, a distinct request type for project reads.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Project.Queries;

public class GetProjectQuery : BaseQuery
{
}
