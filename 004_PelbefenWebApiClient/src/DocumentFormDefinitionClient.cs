/*
 * Adds document-specific form-definition endpoints on top of FormDefinitionClient, reusing its
 * _client and _routeUri. Create and update each POST their command to a named sub-route and return
 * the whole ApiResponse. Removal sends a DELETE with the form definition id in the path and
 * returns only the HTTP status.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Core.DocumentFormDefinition.Commands;
using System;
using System.Net;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient
{
    public class DocumentFormDefinitionClient(WebApiClient apiClient) : FormDefinitionClient(apiClient)
    {
        public async Task<ApiResponse> CreateDocumentFormDefinitionAsync(CreateDocumentFormDefinitionCommand c)
        {
            return await _client.PostAsync(_routeUri + "/CreateDocumentFormDefinition", c);
        }

        public async Task<ApiResponse> UpdateDocumentFormDefinitionAsync(UpdateDocumentFormDefinitionCommand c)
        {
            return await _client.PostAsync(_routeUri + "/UpdateDocumentFormDefinition", c);
        }
        public async Task<HttpStatusCode> RemoveDocumentFormDefinition(Guid formDefinitionId)
        {
            var response = await _client.DeleteAsync($"{_routeUri}/RemoveDocumentFormDefinition/{formDefinitionId}");
            return response.StatusCode;
        }
    }
}
