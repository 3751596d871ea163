/*
 * Calls the protocol-definition API through a generic base client that supplies the route, the
 * HTTP client and a shared list query. Two overloads filter the inherited list call by data type
 * by setting the shared query for one call and restoring it afterwards. The remaining methods
 * build their own URLs under the same route. They put ids in the path, query objects into the
 * query string, or commands in the request body.
 */
using Flurl;
using Microsoft.AspNetCore.Http;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.CMDB.Protocol;
using Pelbefen.Web.DTO.CMDB.Protocol.Commands;
using Pelbefen.Web.DTO.CMDB.Protocol.Queries;
using Pelbefen.Web.DTO.HelpDesk.Issue;

namespace Pelbefen.Web.ApiClient
{
    /// <summary>
    /// The inherited list and CRUD calls go to `api/AssetManagement/ProtocolDefinitions`, and every
    /// custom endpoint below is appended to that route.
    /// </summary>
    public class ProtocolClient : NewBaseClient<ProtocolDefinitionDto, CreateProtocolDefinitionCommand, UpdateProtocolDefinitionCommand,
        GetProtocolDefinitionListQuery>
    {
        public ProtocolClient(WebApiClient client) :
            base(client, "api/AssetManagement/ProtocolDefinitions")
        {
        }

        /// <summary>
        /// Sets the data-type filter on the shared query before delegating, and restores the
        /// previous filter afterwards for later list calls on this instance.
        /// </summary>
        public async Task<ApiResponse<List<ProtocolDefinitionDto>>> GetAllForDataType(HttpRequest request, List<ProtocolDataType> protocolDataTypes)
        {
            var previousDataTypes = _queryDto.ProtocolDataTypes;
            _queryDto.ProtocolDataTypes = protocolDataTypes;
            try
            {
                return await base.GetAllAsync(request);
            }
            finally
            {
                _queryDto.ProtocolDataTypes = previousDataTypes;
            }
        }

        /// <summary>
        /// This works like the request-based overload but sends no grid parameters and returns the
        /// bare list. The `finally` block puts back the earlier data types even when the call
        /// throws, so the filter does not carry over to later calls.
        /// </summary>
        public async Task<List<ProtocolDefinitionDto>> GetAllForDataType(List<ProtocolDataType> protocolDataTypes)
        {
            var previousDataTypes = _queryDto.ProtocolDataTypes;
            _queryDto.ProtocolDataTypes = protocolDataTypes;
            try
            {
                return await base.GetAllAsync();
            }
            finally
            {
                _queryDto.ProtocolDataTypes = previousDataTypes;
            }
        }

        public async Task<ApiResponse<ProtocolDefinitionDto>> UpdateProtocolFileAsync(UpdateProtocolDefinitionFileCommand c, Guid id)
        {
            // The id goes in the path and the file command is sent as the PUT body.
            return await _client.PutAsync<ProtocolDefinitionDto>($"{_routeUri}/UpdateProtocolDefinitionFile/{id}", c);
        }

        public Task<ApiResponse<ProtocolDefinitionDto>> CreateProtocolAsync(CreateProtocolCommmand c)
        {
            return _client.PostAsync<ProtocolDefinitionDto>($"{_routeUri}/CreateProtocol", c);
        }

        public async Task<ApiResponse<List<ProtocolForAdvancedViewDto>>> GetProtocolByFileId(Guid fileId)
        {
            var q = new GetProtocolByFileIdListQuery { FileId = fileId };
            // `FileId` becomes a query parameter, and null members of the query are left out.
            var url = $"{_routeUri}/GetProtocolByFileId".SetQueryParams(q, Flurl.NullValueHandling.Remove);
            return await _client.GetAsync<List<ProtocolForAdvancedViewDto>>(url);
        }

        /// <summary>
        /// Grid parameters are read only from `request.Form`, so the request must carry form
        /// content. A null person or asset id is left out of the URL, so it does not filter.
        /// </summary>
        public async Task<ApiResponse<List<ProtocolDto>>> GetAllProtocols(HttpRequest request, Guid? personId, Guid? assetId)
        {
            var q = new GetProtocolListQuery { PersonId = personId, AssetId = assetId };
            var url = $"{_routeUri}/GetAllProtocols".SetQueryParams(new
            {
                group = request.Form.TryGetValue("group", out var v) ? v.First() : null,
                page = request.Form.TryGetValue("page", out var t) ? t.First() : null,
                pageSize = request.Form.TryGetValue("pageSize", out var ps) ? ps.First() : null,sort = request.Form.TryGetValue("sort", out var so) ? so.First() : null,
                filter = request.Form.TryGetValue("filter", out var f) ? f.First() : null
            }, Flurl.NullValueHandling.Remove);
            return await _client.GetAsync<List<ProtocolDto>>(url.SetQueryParams(q, Flurl.NullValueHandling.Remove));
        }

        public async Task<ApiResponse<List<ProtocolDto>>> GetAllUserPortalProtocols(HttpRequest request)
        {
            // The query object is created with no values set, so only its non-null defaults can
            // reach the URL.
            var q = new GetUserPortalProtocolListQuery();
            var url = $"{_routeUri}/GetAllUserPortalProtocols".SetQueryParams(new
            {
                group = request.Form.TryGetValue("group", out var v) ? v.First() : null,
                page = request.Form.TryGetValue("page", out var t) ? t.First() : null,
                pageSize = request.Form.TryGetValue("pageSize", out var ps) ? ps.First() : null,sort = request.Form.TryGetValue("sort", out var so) ? so.First() : null,
                filter = request.Form.TryGetValue("filter", out var f) ? f.First() : null
            }, Flurl.NullValueHandling.Remove);
            return await _client.GetAsync<List<ProtocolDto>>(url.SetQueryParams(q, Flurl.NullValueHandling.Remove));
        }

        public async Task<ApiResponse<List<ProtocolTranslationDto>>> GetAllProtocolLanguages(Guid protocolId)
        {
            var q = new GetProtocolLanguageListQuery
            {
                ProtocolId = protocolId
            };
            // `protocolId` is sent as a query parameter, not as a path segment.
            var url = _routeUri + "/GetAllProtocolLanguages";
            return await _client.GetAsync<List<ProtocolTranslationDto>>(url.SetQueryParams(q, Flurl.NullValueHandling.Remove));
        }
        public async Task<ApiResponse> RemoveProtocol(Guid id)
        {
            var result = await _client.DeleteAsync($"{_routeUri}/RemoveProtocol/{id}");
            // The response from `DeleteAsync` is tagged with the delete action type in place and
            // then returned.
            result.ActionType = ApiActionType.Delete;
            return result;
        }
        public async Task<ApiResponse> Generate(Guid protocolId, LanguageCode languageCode, List<Guid> objectIds, List<Guid> additionalObjectIds, Guid? personId)
        {
            // All arguments go into the POST body, so null id lists or a null person id are sent
            // as they are rather than left out.
            var c = new GenerateProtocolCommand { ProtocolId = protocolId, ObjectIds = objectIds, AdditionalObjectIds = additionalObjectIds, PersonId = personId, LanguageCode = languageCode };
            return await _client.PostAsync($"{_routeUri}/Generate", c);
        }

        public async Task<List<string>> GetReportForDesigner(Guid protocolId, LanguageCode lang)
        {
            var q = new GetProtocolReportForDesignerQuery
            {
                ProtocolId = protocolId,
                LanguageCode = lang
            };
            // The awaited response is returned as a bare `List<string>`, which depends on a
            // conversion from the API response type to its payload.
            return await _client.GetAsync<List<string>>((_routeUri + "/GetReportForDesigner").SetQueryParams(q, Flurl.NullValueHandling.Remove));
        }
        public Task<ApiResponse<IssueDto>> CreateProtocolTranslation(CreateProtocolTranslationCommand c)
        {
            // The translation command is posted as the body, and the response payload is typed as
            // `IssueDto`.
            return _client.PostAsync<IssueDto>($"{_routeUri}/CreateProtocolTranslation", c);
        }
        public async Task<ApiResponse> RemoveProtocolTranslation(RemoveProtocolTranslationCommand c)
        {
            // Removal is sent as a POST with the command in the body, not as an HTTP DELETE.
            return await _client.PostAsync($"{_routeUri}/RemoveProtocolTranslation", c);
        }
    }
}
