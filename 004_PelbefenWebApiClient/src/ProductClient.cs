using Flurl;
using Microsoft.AspNetCore.Http;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.CMDB.Protocol;
using Pelbefen.Web.DTO.Product;
using Pelbefen.Web.DTO.Product.Commands;
using Pelbefen.Web.DTO.Product.Queries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient
{
    /// <summary>
    /// Controls items related to products
    /// </summary>
    public class ProductClient : NewBaseClient<ProductDto, CreateProductCommand, UpdateProductCommand, GetProductListQuery>
    {
        /// <inheritdoc />
        public ProductClient(WebApiClient apiClient) : base(apiClient, "api/products")
        {
        }
        /// <summary>
        /// Will query for task template definition as well
        /// </summary>
        /// <returns></returns>
        public ProductClient WithTaskTemplateDefinition()
        {
            // Returns this same client so the include can be chained before a read.
            AddWith(nameof(ProductDto.TaskTemplateDefinition));
            return this;
        }
        /// <summary>
        /// Gets all products with relation to the given issue
        /// </summary>
        /// <param name="issueId"></param>
        /// <returns></returns>
        public async Task<List<ProductDto>?> GetAllRelatedToIssue(Guid issueId)
        {
            // Writes into the shared query object for this call only; the previous issue filter
            // is restored afterwards.
            var previousIssueId = _queryDto.AssignedToIssueId;
            _queryDto.AssignedToIssueId = issueId;
            try
            {
                return await base.GetAllAsync();
            }
            finally
            {
                _queryDto.AssignedToIssueId = previousIssueId;
            }
        }
        /// <summary>
        /// Gets a list of products with less details. Good for picking venders and so on.
        /// </summary>
        /// <param name="request"></param>
        /// <param name="assetTypeId"></param>
        /// <param name="productIds"></param>
        /// <returns></returns>
        public async Task<ApiResponse<List<ProductListInlineDto>>> GetAllForList(HttpRequest request, Guid? assetTypeId, List<Guid>? productIds = null)
        {
            var q = new GetProductListInlineListQuery()
            {
                AssetTypeId = assetTypeId,
                ProductIds = productIds
            };
            // Grid paging, grouping, sorting and filtering are taken from the first value of each
            // posted form field; missing fields are sent as null.
            var req = $"{_routeUri}/GetAllForList"
                .SetQueryParams(new
                {
                    group = request.Form.TryGetValue("group", out var group) ? group.First() : null,
                    page = request.Form.TryGetValue("page", out var page) ? page.First() : null,
                    pageSize = request.Form.TryGetValue("pageSize", out var pageSize) ? pageSize.First() : null,
                    sort = request.Form.TryGetValue("sort", out var sort) ? sort.First() : null,
                    filter = request.Form.TryGetValue("filter", out var filter) ? filter.First() : null
                });
            // The filter query is applied after the grid parameters; a null productIds leaves the
            // list unfiltered by id.
            return await _client.GetAsync<List<ProductListInlineDto>>(req.SetQueryParams(q).ToString());
        }
        /// <summary>
        /// Gets a list of protocols.
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public async Task<List<ProductProtocolDto>?> GetProductProtocolList(List<Guid> ids)
        {
            var q = new GetProductProtocolListQuery()
            {
                Ids = ids
            };
            // The ids travel as query parameters, so a long list makes a long URL.
            return await _client.GetAsync<List<ProductProtocolDto>>($"{_routeUri}/GetProductProtocolList".SetQueryParams(q).ToString());
        }
    }
}
