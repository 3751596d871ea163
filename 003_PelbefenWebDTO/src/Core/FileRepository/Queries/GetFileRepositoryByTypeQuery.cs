/*
 * Query carrying a FileRepositoryType and an optional DralaDexId on top of BaseQuery.
 */
using Pelbefen.Shared;

namespace Pelbefen.Web.DTO.Core.FileRepository.Queries;

public class GetFileRepositoryByTypeQuery : BaseQuery
{
    public FileRepositoryType Type { get; set; }

    public Guid? DralaDexId { get; set; }
}
