using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBaseCategory;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBaseCategory.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBaseCategory.Queries;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBase.Commands;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;

namespace Pelbefen.Web.ApiClient
{
    /// <summary>
    /// Full create, update and read client for knowledge base categories, rooted at
    /// api/HelpDesk/KnowledgeBaseCategories.
    /// </summary>
    public class KnowledgeBaseCategoryClient : NewBaseClient<KnowledgeBaseCategoryDto, CreateKnowledgeBaseCategoryCommand, UpdateKnowledgeBaseCategoryCommand, GetKnowledgeBaseCategoryListQuery>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="KnowledgeBaseCategoryClient"/> class.
        /// </summary>
        /// <param name="client">The client.</param>
        public KnowledgeBaseCategoryClient(WebApiClient client) : base(client, "api/HelpDesk/KnowledgeBaseCategories") { }

        /// <summary>
        /// Gets all for Knowledge Base.
        /// </summary>
        /// <param name="id">The identifier of the knowledge base.</param>
        /// <returns></returns>
        public virtual Task<List<KnowledgeBaseCategoryDto>> GetAllForKnowledgeBaseAsync(Guid? id)
        {
            // This writes to the shared query object, so the filter stays on this instance and
            // applies to later GetAllAsync calls too; null leaves the result unfiltered by
            // knowledge base.
            _queryDto.KnowledgeBaseId = id;
            return GetAllAsync();
        }
    }
}
