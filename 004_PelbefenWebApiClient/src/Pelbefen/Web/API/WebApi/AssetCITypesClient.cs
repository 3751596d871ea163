/*
 * Exposes the asset CI type endpoints on top of NewBaseClient. The filter methods set fields on
 * the inherited _queryDto and then delegate to the base GetAllAsync.
 */
using Flurl;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.CMDB.AssetCIType;
using Pelbefen.Web.DTO.CMDB.AssetCIType.Commands;
using Pelbefen.Web.DTO.CMDB.AssetCIType.Queries;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.Web.API.WebApi
{
    /// <summary>
    /// Provides methods for retrieving, creating, updating, and deleting asset CI types via an underlying web API client.
    /// </summary>
    public class AssetCITypesClient : NewBaseClient<
        AssetCITypeDto, 
        CreateAssetCITypeCommand, 
        UpdateAssetCITypeCommand, 
        GetAssetCITypesListQuery>
    {
        public AssetCITypesClient(WebApiClient apiClient) : base(apiClient, "api/cmdb/assetcitypes")
        {
        }

        public AssetCITypesClient WithParent()
        {
            // Returns the same instance so calls can chain, as in WithParent().GetAllAsync().
            AddWith("Parent");
            return this;
        }

        public async Task<List<AssetCITypeDto>> GetAllAwaiableFor(AssetCIType awaiableFor)
        {
            // The enum is cast to a nullable int to fit the query field.
            _queryDto.AwaiableFor = (int?)awaiableFor;

            return await base.GetAllAsync();
        }

        public async Task<List<AssetCITypeDto>> GetAllClientAwaiableFor(AssetCIType awaiableFor)
        {
            _queryDto.AwaiableFor = (int?)awaiableFor;
            // Same as GetAllAwaiableFor, but also sets ForClient.
            _queryDto.ForClient = true;

            return await base.GetAllAsync();
        }

        public virtual Task<List<AssetCITypeDto>> GetBySystemCodeAsync(Guid systemTypeCode)
        {
            _queryDto.SystemCode = systemTypeCode;
            return GetAllAsync();
        }

        public async Task<AssetCITypeDto> GetAssetCITypeFullPathName(Guid id)
        {
            // Builds "api/cmdb/assetcitypes/fullpathname?Id={id}" and returns only Content, so the
            // response status is not passed back to the caller.
            var ce = await _client.GetAsync<AssetCITypeDto>(_routeUri.AppendPathSegment("fullpathname", false).SetQueryParams(new GetAssetCITypeFullPathNameQuery { Id = id }, NullValueHandling.Remove));
            return ce.Content;
        }
    }
}
