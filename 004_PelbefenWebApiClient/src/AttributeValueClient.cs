/*
 * Standalone client with no base class that fetches attribute value hints from
 * api/Core/AttributeValues/AttributeHints. It turns the passed query object into query string
 * parameters and returns the full response.
 */
using Pelbefen.Web.DTO.Core.AttributeValues;
using Pelbefen.Web.DTO.Core.AttributeValues.Queries;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Primitives;
using Pelbefen.Web.ApiClient.Client;
using Flurl;

namespace Pelbefen.Web.ApiClient
{
    public class AttributeValueClient
    {
        private WebApiClient client;
        private string baseAddress = "api/Core/AttributeValues";

        public AttributeValueClient(WebApiClient client)
        {
            this.client = client;
        }

        public async Task<ApiResponse<AttributeValueHintsDto>> GetAttributeHints(GetAttributeValueHintListQuery command)
        {
            return await client.GetAsync<AttributeValueHintsDto>((baseAddress + "/AttributeHints").SetQueryParams(command));
        }
    }
}
