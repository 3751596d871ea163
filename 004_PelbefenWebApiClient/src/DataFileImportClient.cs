/*
 * Client for data file import records under api/core/DataFileImport. It adds module and
 * business-object filtering to list requests and a DoImport action that posts an
 * ImportDataFileCommand. The list overloads write into the shared _queryDto before delegating to
 * the inherited GetAllAsync(request).
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Flurl;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Options;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.Core.DataFileImport;
using Pelbefen.Web.DTO.Core.DataFileImport.Commands;
using Pelbefen.Web.DTO.Core.DataFileImport.Queries;

namespace Pelbefen.Web.ApiClient
{
    public class DataFileImportClient : NewBaseClient<DataFileImportDto, CreateDataFileImportCommand, UpdateDataFileImportCommand, GetDataFileImportListQuery>
    {
        public DataFileImportClient(WebApiClient client) : base(client, "api/core/DataFileImport")
        {
        }
        public Task<ApiResponse<List<DataFileImportDto>>> GetAllAsync(HttpRequest request, int module, int businessObject)
        {
            _queryDto.Module = module;
            // Add appends, so calling this overload twice on one instance, first with 3 and then
            // with 5, leaves both 3 and 5 in the filter.
            _queryDto.BusinessObjects.Add(businessObject);
            return this.GetAllAsync(request);
        }
        public Task<ApiResponse<List<DataFileImportDto>>> GetAllAsync(HttpRequest request, int module, List<int> businessObjects)
        {
            _queryDto.Module = module;
            // Replaces the list with the caller's own instance, so later changes the caller makes
            // to that list show up in this query.
            _queryDto.BusinessObjects = businessObjects;
            return this.GetAllAsync(request);
        }

        public Task<ApiResponse<bool>> DoImport(Guid importId)
        {
            return _client.PostAsync<bool>(this._routeUri.AppendPathSegment("DoImport"),
                new ImportDataFileCommand() { DataFileImportId = importId });
        }

        public Task<ApiResponse<bool>> DoImport(Guid importId,Guid modelId)
        {
            // Same endpoint as the single-argument overload; the only difference is that ModelId
            // is set on the command.
            return _client.PostAsync<bool>(this._routeUri.AppendPathSegment("DoImport"),
                new ImportDataFileCommand() { DataFileImportId = importId, ModelId = modelId });
        }
    }    
}
