/*
 * Client for warehouse documents at api/warehouses/documents. It has a list call built from grid
 * form fields and a lookup of a document's type. Its confirm and cancel commands post the document
 * id to fixed routes.
 */
using Microsoft.AspNetCore.Http;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.Warehouse;
using Pelbefen.Web.DTO.Warehouse.Commands;
using Pelbefen.Web.DTO.Warehouse.Queries;

namespace Pelbefen.Web.ApiClient;

public class WarehouseDocumentClient : NewBaseClient<WarehouseDocumentDto, CreateWarehouseDocumentCommand, UpdateWarehouseDocumentCommand, GetWarehouseDocumentListQuery>
{
    public WarehouseDocumentClient(WebApiClient apiClient) : base(apiClient, "api/warehouses/documents")
    {
    }

    public async Task<ApiResponse<List<WarehouseDocumentListDto>>> GetAllForListAsync(HttpRequest request, Guid? productId = null)
    {
        // Each call gets a fresh query object, so ProductId is not left on the shared _queryDto.
        var query = new GetWarehouseDocumentListQuery();
        query.ProductId = productId;

        // Each value is the first value of the named form field, or null when the field is absent.
        // Reading request.Form throws when the request does not have a form content type.
        string gridSkip = request.Form.TryGetValue("group", out var skip) ? skip.First() : null;
        string gridPage = request.Form.TryGetValue("page", out var page) ? page.First() : null;
        string gridTake = request.Form.TryGetValue("pageSize", out var take) ? take.First() : null;
        string gridSort = request.Form.TryGetValue("sort", out var sort) ? sort.First() : null;
        string gridFilter = request.Form.TryGetValue("filter", out var filter) ? filter.First() : null;

        // The five values go out under the same names they came in with, for example
        // page=2&pageSize=20. The ProductId from the query object follows them.
        var queryUrl = (_routeUri).SetQueryParams(new
        {
            group = gridSkip,
            page = gridPage,
            pageSize = gridTake,
            sort = gridSort,
            filter = gridFilter,

        });
        return await _client.GetAsync<List<WarehouseDocumentListDto>>(queryUrl.SetQueryParams(query).ToString());
    }

    public async Task<WarehouseDocumentType> GetWarehouseDocumentType(Guid documentId)
    {
        var query = new GetWarehouseDocumentTypeQuery();
        query.DocumentId = documentId;
        // DocumentId travels as a query parameter to .../GetDocumentType. The awaited response
        // converts implicitly to WarehouseDocumentType for the return.
        return await _client.GetAsync<WarehouseDocumentType>((this._routeUri + "/GetDocumentType").SetQueryParams(query).ToString());
    }

    public async Task<ApiResponse> ConfirmDocument(Guid documentId)
    {
        // The id goes in the POST body inside the command, not in the route. CancelDocument does
        // the same on its own route.
        var command = new ConfirmDocumentCommand();
        command.DocumentId = documentId;

        return await _client.PostAsync(_routeUri + "/ConfirmDocument", command);
    }

    public async Task<ApiResponse> CancelDocument(Guid documentId)
    {
        var command = new CancelDocumentCommand();
        command.DocumentId = documentId;

        return await _client.PostAsync(_routeUri + "/CancelDocument", command);
    }
}
