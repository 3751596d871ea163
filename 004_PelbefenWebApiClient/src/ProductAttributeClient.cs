using Microsoft.AspNetCore.Http;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Commands;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient
{
    /// <summary>
    /// Only for CMDB, always uses the device attribute parameters.
    /// </summary>
    public class ProductAttributeClient : AttributeDefinitionClient<GetAttributeDefinitionListQuery>
    {
        public ProductAttributeClient(WebApiClient client) : base(client, "api/core/AttributeDefinitions")
        {
        }
        /// <summary>
        /// Both list overloads pin module 3 and business object 54 so only device attributes are
        /// returned.
        /// </summary>
        public override Task<List<AttributeDefinitionDto>?> GetAllAsync()
        {
            return GetAllAsync(3, 54);
        }
        public override Task<ApiResponse<List<AttributeDefinitionDto>>> GetAllAsync(HttpRequest request)
        {
            return GetAllAsync(request, 3, 54);
        }
        public override async Task<ApiResponse<AttributeDefinitionDto>> CreateAsync(CreateAttributeDefinitionCommand o)
        {
            // Module and business object are overwritten whatever the caller set, so created
            // attributes always belong to the same pair the lists read.
            o.Module = 3;
            o.BusinessObject = 54;
            return await base.CreateAsync(o);
        }
    }
}
