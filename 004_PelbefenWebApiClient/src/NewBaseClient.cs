/*
 * Adds create, clone, update and delete calls to the generic read client for one REST route. Each
 * call sends through the shared WebApiClient and tags the response with its ApiActionType whether
 * or not it succeeded. Only on success does it call InvalidateReferenceData for the DTO type with
 * the affected id.
 */
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Dictionary;

namespace Pelbefen.Web.ApiClient
{
    public class NewBaseClient<TDto, TCreateDto, TUpdateDto, TQueryDto> : NewBaseReadClient<TDto, TQueryDto>, ICloneApiClient
        where TDto : BaseDto
        where TCreateDto : Command
        where TUpdateDto : Command
        where TQueryDto : DataQuery, new()
    {
        public NewBaseClient(WebApiClient client, string routeUri) : base(client, routeUri)
        {
        }

        public virtual async Task<ApiResponse<TDto>> CreateAsync(TCreateDto o)
        {
            var response = await _client.PostAsync<TDto>(_routeUri, o);
            response.ActionType = ApiActionType.Create;
            if (response.IsSuccess)
            {
                // An id is passed only when the created content is a DictionaryDefinitionDto, and
                // every other type passes null. The cast through object lets any TDto be tested
                // this way.
                _client.InvalidateReferenceData<TDto>(((object)response.Content as DictionaryDefinitionDto)?.Id);
            }
            return response;
        }

        public virtual async Task<ApiResponse<Guid>> CloneAsync(CloneCommand o)
        {
            // The cloned object's id goes into the path. The response body is the new object's
            // Guid, which is what gets invalidated.
            var response = await _client.PostAsync<Guid>($"{_routeUri}/Clone/{o.ClonedObjectId}", o);
            response.ActionType = ApiActionType.Create;
            if (response.IsSuccess)
            {
                _client.InvalidateReferenceData<TDto>(response.Content);
            }
            return response;
        }

        public async Task<ApiResponse> UpdateAsync(TUpdateDto o, Guid id)
        {
            var response = await _client.PutAsync($"{_routeUri}/{id}", o);
            response.ActionType = ApiActionType.Update;
            if (response.IsSuccess)
            {
                _client.InvalidateReferenceData<TDto>(id);
            }
            return response;
        }

        public async Task<ApiResponse> RemoveAsync(Guid id)
        {
            var response = await _client.DeleteAsync($"{_routeUri}/{id}");
            response.ActionType = ApiActionType.Delete;
            if (response.IsSuccess)
            {
                _client.InvalidateReferenceData<TDto>(id);
            }
            return response;
        }
    }
}
