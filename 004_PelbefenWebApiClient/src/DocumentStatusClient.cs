/*
 * Client for document statuses at api/core/DocumentStatuses, relying entirely on what
 * NewBaseClient provides.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Core.DocumentStatus;
namespace Pelbefen.Web.ApiClient;


public class DocumentStatusClient : NewBaseClient<DocumentStatusDto, CreateDocumentStatusCommand, UpdateDocumentStatusCommand, GetDocumentStatusListQuery>
{
    public DocumentStatusClient(WebApiClient client) : base(client, "api/core/DocumentStatuses") { }
}
