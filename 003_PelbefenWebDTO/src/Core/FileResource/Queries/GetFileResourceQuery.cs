/*
 * Requires a ProjectDataDirectory string at initialization and takes an optional tenant key.
 */
using Pelbefen.Shared;

namespace Pelbefen.Web.DTO.Core.FileResource.Queries;

public class GetFileResourceQuery : BaseQuery
{
    public required string ProjectDataDirectory { get; set; }
    public Guid? TenantId { get; set; }
}
