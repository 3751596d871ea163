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
    /// Product attributes: always module CMDB and business object Product.
    /// </summary>
    public class ProductAttributeClient : AttributeDefinitionClient<GetAttributeDefinitionListQuery>
    {
        public ProductAttributeClient(WebApiClient client) : base(client, "api/core/AttributeDefinitions")
        {
        }
        /// <summary>
        /// Both list overloads pin module 1 (CMDB) and business object 54 (Product), where the
        /// product's system attributes are seeded and its forms are kept.
        /// </summary>
        public override Task<List<AttributeDefinitionDto>?> GetAllAsync()
        {
            return GetAllAsync(1, 54);
        }
        public override Task<ApiResponse<List<AttributeDefinitionDto>>> GetAllAsync(HttpRequest request)
        {
            return GetAllAsync(request, 1, 54);
        }
        public override async Task<ApiResponse<AttributeDefinitionDto>> CreateAsync(CreateAttributeDefinitionCommand o)
        {
            // Module and business object are overwritten whatever the caller set, so created
            // attributes always belong to the same pair the lists read.
            o.Module = 1;
            o.BusinessObject = 54;
            return await base.CreateAsync(o);
        }
    }
}
