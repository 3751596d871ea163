/*
 * Client for file repositories at api/core/filerepositories, adding a lookup of one repository by
 * its type and dralaDexId.
 */
using Flurl;
using Pelbefen.Shared;
using System;
using System.Threading.Tasks;
using Pelbefen.Web.DTO.Core.FileRepository;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Core.FileRepository.Queries;
using Pelbefen.Web.DTO.Core.FileRepository.Commands;
namespace Pelbefen.Web.ApiClient;

public class FileRepositoryClient : NewBaseClient<FileRepositoryDto, CreateFileRepositoryCommand, UpdateFileRepositoryCommand, GetFileRepositoryListQuery>
{
    public FileRepositoryClient(WebApiClient client) : base(client, "api/core/filerepositories") { }

    public async Task<FileRepositoryDto> GetByType(FileRepositoryType type, Guid dralaDexId)
    {
        // A new query object is built on each call, so nothing from the inherited shared query
        // state is sent; the GetByType route and query string are built inline.
        var query = new GetFileRepositoryByTypeQuery() { Type = type, DralaDexId = dralaDexId };
        return await _client.GetAsync<FileRepositoryDto>((_routeUri + "/GetByType").SetQueryParams(query, NullValueHandling.Ignore).ToString());
    }
}
