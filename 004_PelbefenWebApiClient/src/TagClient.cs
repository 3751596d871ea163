/*
 * Binds the tag DTO, its create and update commands and its list query to the generic base client
 * under the core tags route, adding nothing of its own.
 */
using Flurl;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Core.Tags;
using Pelbefen.Web.DTO.Core.Tags.Commands;
using Pelbefen.Web.DTO.Core.Tags.Queries;

namespace Pelbefen.Web.ApiClient
{
    public class TagClient : NewBaseClient<TagDto, CreateTagCommand, UpdateTagCommand, GetTagsListQuery>
    {
        public TagClient(WebApiClient apiClient) : base(apiClient, "api/core/tags") { }
    }
}
