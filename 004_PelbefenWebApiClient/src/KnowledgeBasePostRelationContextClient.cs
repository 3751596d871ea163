/*
 * Read-only client for knowledge base post relation contexts at
 * api/HelpDesk/KnowledgeBasePostRelationContexts; it adds nothing to what NewBaseReadClient
 * provides for that route and query type.
 */
using AutoMapper;
using Microsoft.Extensions.Caching.Memory;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostRelationContext;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostRelationContext.Queries;
namespace Pelbefen.Web.ApiClient;

public class KnowledgeBasePostRelationContextClient(WebApiClient client) : NewBaseReadClient<
    KnowledgeBasePostRelationContextDto,
    GetKnowledgeBasePostRelationContextListQuery
    >(client, "api/HelpDesk/KnowledgeBasePostRelationContexts")
{
}
