/*
 * Binds the software product DTO, its commands and its list query to the generic base client under
 * the AssetManagement route. It adds a list call that builds its query string from the inherited
 * _queryDto.
 */
using Flurl;
using Microsoft.AspNetCore.Http;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.CMDB.Licenses.SoftwareProduct;
using Pelbefen.Web.DTO.CMDB.Licenses.SoftwareProduct.Commands;
using Pelbefen.Web.DTO.CMDB.Licenses.SoftwareProduct.Queries;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient
{
    public class SoftwareProductClient : NewBaseClient<SoftwareProductDto, CreateSoftwareProductCommand, UpdateSoftwareProductCommand, GetSoftwareProductListQuery>
    {
        public SoftwareProductClient(WebApiClient client) : base(client, "api/AssetManagement/SoftwareProducts") { }

        public async Task<List<SoftwareProductDto>?> GetAll(string vendorName)
        {
            // Whatever filters are set on _queryDto at call time are sent as query parameters.
            return await _client.GetAsync<List<SoftwareProductDto>>(_routeUri.SetQueryParams(_queryDto).ToString());
        }
    }
}
