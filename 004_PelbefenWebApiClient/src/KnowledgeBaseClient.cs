/*
 * Binds NewBaseClient to the knowledge base DTO, its create and update commands and its list
 * query, on the api/HelpDesk/KnowledgeBases route; it adds no members, so all behaviour comes from
 * the base class.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBase;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBase.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBase.Queries;

namespace Pelbefen.Web.ApiClient
{
    public class KnowledgeBaseClient : NewBaseClient<KnowledgeBaseDto, CreateKnowledgeBaseCommand, UpdateKnowledgeBaseCommand, GetKnowledgeBaseListQuery>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="KnowledgeBaseClient"/> class.
        /// </summary>
        /// <param name="client">The client.</param>
        public KnowledgeBaseClient(WebApiClient client) : base(client, "api/HelpDesk/KnowledgeBases") { }
    }
}
