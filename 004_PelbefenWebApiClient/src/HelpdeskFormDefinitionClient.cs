/*
 * Extends the form definition client with issue form definition calls on the same
 * api/core/FormDefinitions route, inheriting its list filters and clone support. Each method
 * appends a named action segment to the route, and both creation and update use POST.
 */
using Flurl;
using Microsoft.AspNetCore.Http;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.Core.FormDefinition;
using Pelbefen.Web.DTO.Core.FormDefinition.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueFormDefinition;
using Pelbefen.Web.DTO.HelpDesk.IssueFormDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueFormDefinition.Queries;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient
{
    public class HelpdeskFormDefinitionClient : FormDefinitionClient
    {
        public HelpdeskFormDefinitionClient(WebApiClient apiClient) : base(apiClient)
        {

        }

        public Task<ApiResponse<IssueFormDefinitionDto>> CreateIssueFormDefinitionAsync(CreateIssueFormDefinitionCommand c)
        {
            return _client.PostAsync<IssueFormDefinitionDto>(_routeUri + "/CreateIssueFormDefinition", c);
        }

        public  async Task<ApiResponse> UpdateIssueFormDefinitionAsync(UpdateIssueFormDefinitionCommand c)
        {
            // Returns the untyped response, so no updated DTO comes back to the caller.
            return await _client.PostAsync(_routeUri + "/UpdateIssueFormDefinition", c);
        }

        public async Task<IssueFormDefinitionDto> GetIssueFormByFormDefinitionAsync(Guid id)
        {
            var q = new GetIssueFormDefinitionQuery
            {
                FormDefinitionId = id
            };


            // The form definition id travels as a query parameter built from
            // GetIssueFormDefinitionQuery, and the ApiResponse is converted to the bare DTO on
            // return.
            return (await _client.GetAsync<IssueFormDefinitionDto>((this._routeUri + "/GetIssueFormByFormDefinition").SetQueryParams(q).ToString()));
        }  

        public async Task<HttpStatusCode> RemoveIssueFormDefinition(Guid formDefinitionId)
        {
            var r = await this._client.DeleteAsync($"{this._routeUri}/RemoveIssueFormDefinition/{formDefinitionId}");
            // Only the status code of the delete is returned.
            return r.StatusCode;
        }
    }
}
