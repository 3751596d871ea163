/*
 * Binds the SLA definition DTO, its create and update commands and its list query to the generic
 * base client under the SLADefinitions route. It adds one call that posts a bulk toggle command to
 * the BulkToggle action under that route.
 */
using Flurl;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.HelpDesk.SLADefinition;
using Pelbefen.Web.DTO.HelpDesk.SLADefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLADefinition.Queries;
using System;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient
{
    public class SLADefinitionClient : NewBaseClient<SLADefinitionDto, CreateSLADefinitionCommand, UpdateSLADefinitionCommand, GetSLADefinitionListQuery>
    {
        public SLADefinitionClient(WebApiClient client) : base(client, "api/HelpDesk/SLADefinitions") { }

        public async Task<ApiResponse> BulkToggle(SLADefinitionBulkToggleCommand c)
        {
            return await _client.PostAsync(_routeUri + "/BulkToggle", c);
        }
    }
}
