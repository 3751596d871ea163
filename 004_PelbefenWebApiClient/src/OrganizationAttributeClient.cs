/*
 * Narrows the attribute-definition client to organization attributes in the Structures module.
 * Both list reads and creation pin the module and business object, so this class cannot reach
 * attribute definitions of other objects.
 */
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;
using Flurl;
using Microsoft.AspNetCore.Http;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Commands;

namespace Pelbefen.Web.ApiClient
{
    public class OrganizationAttributeClient : AttributeDefinitionClient<GetAttributeDefinitionListQuery>
    {

        public OrganizationAttributeClient(WebApiClient client) : base(client, "api/core/AttributeDefinitions")
        {

        }


        public override Task<List<AttributeDefinitionDto>> GetAllAsync()
        {

            return GetAllAsync((int)MHModule.Structures, (int)BusinessObjectType.Organization);
        }

        public override Task<ApiResponse<List<AttributeDefinitionDto>>> GetAllAsync(HttpRequest request)
        {

            return GetAllAsync(request, (int)MHModule.Structures, (int)BusinessObjectType.Organization);
        }

        public async override Task<ApiResponse<AttributeDefinitionDto>> CreateAsync(CreateAttributeDefinitionCommand o)
        {
            // Overwrites whatever module and business object the caller set, and changes the
            // caller's own command object.
            o.Module = (int)MHModule.Structures;
            o.BusinessObject = (int)BusinessObjectType.Organization;
            return await base.CreateAsync(o);
        }

        /// <summary>
        /// Returns this so the include can be chained before a read.
        /// </summary>
        public OrganizationAttributeClient WithDictionaryDefinition()
        {
            AddWith("DictionaryDefinition");
            return this;
        }
    }
}
