/*
 * Typed client bound to the api/Reports/ReportDefinitionTypes route through NewBaseClient. It adds
 * a list call driven by a caller-built query and a lookup by GUID system code. Both return the
 * deserialized DTOs from the shared WebApiClient rather than an ApiResponse wrapper.
 */
using Flurl;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Reports.ReportDefinitionType;
using Pelbefen.Web.DTO.Reports.ReportDefinitionType.Commands;
using Pelbefen.Web.DTO.Reports.ReportDefinitionType.Queries;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient
{
    public class ReportDefinitionTypesClient : NewBaseClient<
        ReportDefinitionTypeDto,
        CreateReportDefinitionTypeCommand,
        UpdateReportDefinitionTypeCommand,
        GetReportDefinitionTypeListQuery>
    {
        public ReportDefinitionTypesClient(WebApiClient client)
            : base(client, "api/Reports/ReportDefinitionTypes")
        {
        }

        /// <summary>
        /// Flurl's SetQueryParams turns each property of the given query object into a name=value
        /// pair on the route, so the filter comes from the argument rather than from the inherited
        /// _queryDto.
        /// </summary>
        public async Task<List<ReportDefinitionTypeDto>> GetAllAsync(GetReportDefinitionTypeListQuery query) =>
            await this._client.GetAsync<List<ReportDefinitionTypeDto>>(this._routeUri.SetQueryParams(query));

        public async Task<ReportDefinitionTypeDto?> GetBySystemCodeAsync(Guid systemCode)
        {
            // The Guid interpolates in its default hyphenated 36-character form.
            string requestUri = $"{this._routeUri}/GetBySystemCode?systemCode={systemCode}";
            return await this._client.GetAsync<ReportDefinitionTypeDto>(requestUri);
        }
    }
}
