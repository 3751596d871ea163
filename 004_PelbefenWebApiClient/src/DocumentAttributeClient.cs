/*
 * Attribute-definition client on "api/core/AttributeDefinitions" that pins every list read and
 * every create to the numbers 5 and 2. The list overloads pass these two numbers to the base
 * two-argument reads, and CreateAsync writes them into Module and BusinessObject.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Commands;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient
{
    public class DocumentAttributeClient(WebApiClient apiClient) : AttributeDefinitionClient<GetAttributeDefinitionListQuery>(apiClient, "api/core/AttributeDefinitions")
    {
        public override Task<List<AttributeDefinitionDto>> GetAllAsync()
        {
            return GetAllAsync(5, 2);
        }
        public override Task<ApiResponse<List<AttributeDefinitionDto>>> GetAllAsync(Microsoft.AspNetCore.Http.HttpRequest request)
        {
            return GetAllAsync(request, 5, 2);
        }

        public override async Task<ApiResponse<AttributeDefinitionDto>> CreateAsync(CreateAttributeDefinitionCommand o)
        {
            // Any Module or BusinessObject value the caller set is overwritten before the base
            // create sends the command.
            o.Module = 5;
            o.BusinessObject = 2;

            return await base.CreateAsync(o);
        }
    }
}
