/*
 * Sets only the route api/products/types. All else comes from the generic base client typed with
 * the product-type DTO, commands and list query.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Product;
using Pelbefen.Web.DTO.Product.Commands;
using Pelbefen.Web.DTO.Product.Queries;

namespace Pelbefen.Web.ApiClient
{
    public class ProductTypeClient : NewBaseClient<ProductTypeDto, CreateProductTypeCommand, UpdateProductTypeCommand, GetProductTypeListQuery>
    {
        public ProductTypeClient(WebApiClient apiClient) : base(apiClient, "api/products/types")
        {
        }
    }
}
