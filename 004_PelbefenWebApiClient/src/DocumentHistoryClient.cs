/*
 * Reads document history from api/core/DocumentHistory, either through the inherited read client
 * or through a separate GetAllForDocumentInline route. The With methods register related data
 * through AddWith and return the same instance, so they can be chained before a GetAllForDocument
 * call. GetAllForDocument stores the document id on the instance's shared query object, so that id
 * stays set for any later call on the same instance. The inline overloads build their own query
 * object and URL instead.
 */
using Flurl;
using Microsoft.AspNetCore.Http;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Core.DocumentHistory;
using Pelbefen.Web.DTO.Core.DocumentHistory.Queries;
using System.Text.Json;
namespace Pelbefen.Web.ApiClient;

public class DocumentHistoryClient : NewBaseReadClient<DocumentHistoryDto, GetDocumentHistoryListQuery>
{
    public DocumentHistoryClient(WebApiClient client) : base(client, "api/core/DocumentHistory") { }

    public DocumentHistoryClient WithAttributeDefinition()
    {
        AddWith("AttributeDefinition");
        return this;
    }
    public DocumentHistoryClient WithAuthor()
    {
        AddWith("CreatedBy.Person");
        AddWith("RemovedBy.Person");
        AddWith("ModifiedBy.Person");
        // Returning this allows chaining, for example
        // client.WithAttributeDefinition().WithAuthor(), which registers four related paths in
        // all.
        return this;
    }
    public async Task<List<DocumentHistoryDto>> GetAllForDocument(Guid documentId)
    {
        _queryDto.DocumentId = documentId;
        return await base.GetAllAsync();
    }

    public async Task<ApiResponse<List<DocumentHistoryDto>>> GetAllForDocument(HttpRequest request, Guid documentId)
    {
        _queryDto.DocumentId = documentId;
        return await base.GetAllAsync(request);
    }

    public async Task<ApiResponse<List<DocumentHistoryInlineDto>>> GetAllForDocumentInline(
   HttpRequest request,
   Guid documentId)
    {

        var query = new GetDocumentHistoryInlineListQuery();
        query.DocumentId = documentId;

        // Only the first value of each grid form field is copied, and missing fields are left out
        // by NullValueHandling.Ignore; for example, a form with page=2 and pageSize=20 yields
        // ?page=2&pageSize=20.
        var url = _routeUri + "/GetAllForDocumentInline";

        // Grid fields (from DataSource.Read)
        url = url.SetQueryParams(new
        {
            group = request.Form.TryGetValue("group", out var group) ? group.First() : null,
            page = request.Form.TryGetValue("page", out var page) ? page.First() : null,
            pageSize = request.Form.TryGetValue("pageSize", out var pageSize) ? pageSize.First() : null,
            sort = request.Form.TryGetValue("sort", out var sort) ? sort.First() : null,
            filter = request.Form.TryGetValue("filter", out var filter) ? filter.First() : null,
        }, NullValueHandling.Ignore);

        // customFilters is read from the query string, not the form, and all of its values are
        // kept, so each one becomes a repeated parameter.
        if (request.Query.ContainsKey("customFilters"))
        {
            url = url.SetQueryParam("customFilters", request.Query["customFilters"].ToList(), NullValueHandling.Ignore);
        }
        // The query object's DocumentId is appended after the grid parameters.
        var urlWithQuery = url.SetQueryParams(query, NullValueHandling.Ignore);
        return await _client.GetAsync<List<DocumentHistoryInlineDto>>(urlWithQuery.ToString());
    }

    public async Task<List<DocumentHistoryInlineDto>> GetAllForDocumentInline(
   Guid documentId)
    {

        var query = new GetDocumentHistoryInlineListQuery();
        query.DocumentId = documentId;
        var url = _routeUri + "/GetAllForDocumentInline";

        var urlWithQuery = url.SetQueryParams(query, NullValueHandling.Ignore);
        return await _client.GetAsync<List<DocumentHistoryInlineDto>>(urlWithQuery.ToString());
    }
}
