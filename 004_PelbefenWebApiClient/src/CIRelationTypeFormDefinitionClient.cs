using System.Net;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.CMDB.CIRelationTypeFormDefinition;
using Pelbefen.Web.DTO.CMDB.CIRelationTypeFormDefinition.Commands;

namespace Pelbefen.Web.ApiClient;

/// <summary>
/// Client for managing CIRelationTypeFormDefinition API operations.
/// </summary>
public class CIRelationTypeFormDefinitionClient(WebApiClient apiClient) : FormDefinitionClient(apiClient)
{
    /// <summary>
    /// Creates a new CIRelationTypeFormDefinition.
    /// </summary>
    /// <param name="c">The create command.</param>
    /// <returns>API response.</returns>
    public Task<ApiResponse> CreateCIRelationTypeFormDefinitionAsync(CreateCIRelationTypeFormDefinitionCommand c) 
        => _client.PostAsync($"{_routeUri}/CreateCIRelationTypeFormDefinition", c);

    /// <summary>
    /// Updates an existing CIRelationTypeFormDefinition.
    /// </summary>
    /// <param name="c">The update command.</param>
    /// <returns>API response.</returns>
    public async Task<ApiResponse> UpdateCIRelationTypeFormDefinitionAsync(UpdateCIRelationTypeFormDefinitionCommand c)
        => await _client.PostAsync($"{_routeUri}/UpdateCIRelationTypeFormDefinition", c);

    /// <summary>
    /// Removes a CIRelationTypeFormDefinition by ID.
    /// </summary>
    /// <param name="formDefinitionId">The form definition ID to remove.</param>
    /// <returns>HTTP status code.</returns>
    public async Task<HttpStatusCode> RemoveCIRelationTypeFormDefinition(Guid formDefinitionId)
        => (await _client.DeleteAsync($"{_routeUri}/RemoveCIRelationTypeFormDefinition/{formDefinitionId}")).StatusCode;
}
