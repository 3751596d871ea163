/*
 * List query for file repositories whose members all come from BaseListQuery.
 */
namespace Pelbefen.Web.DTO.Core.FileRepository.Queries;

public class GetFileRepositoryListQuery : BaseListQuery
{
}
