using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;

namespace Pelbefen.Web.ApiClient
{
    /// <summary>
    /// Attribute definition client preset to the knowledge base post range, using the core
    /// AttributeDefinitions route.
    /// </summary>
    public class KnowledgeBasePostAttributeClient : AttributeDefinitionClient<GetAttributeDefinitionListQuery>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="KnowledgeBasePostAttributeClient"/> class.
        /// </summary>
        /// <param name="client">The client.</param>
        public KnowledgeBasePostAttributeClient(WebApiClient client) : base(client, "api/core/AttributeDefinitions") { }

        /// <summary>
        /// Gets all attribute definitions of knowledge base posts asynchronous.
        /// </summary>
        /// <returns></returns>
        public override Task<List<AttributeDefinitionDto>?> GetAllAsync() =>
            GetAllAsync((int)MHModule.HelpDesk, (int)BusinessObjectType.KnowledgeBasePost);

        /// <summary>
        /// Gets all attribute definitions of knowledge base posts asynchronous.
        /// </summary>
        /// <returns></returns>
        public override Task<ApiResponse<List<AttributeDefinitionDto>>> GetAllAsync(HttpRequest? request) =>
            GetAllAsync(request, (int)MHModule.HelpDesk, (int)BusinessObjectType.KnowledgeBasePost);
    }
}
