/*
 * Query for a file resource's DTO; every member comes from BaseQuery.
 */
namespace Pelbefen.Web.DTO.Core.FileResource.Queries;

public class GetFileResourceDtoQuery : BaseQuery
{
}
