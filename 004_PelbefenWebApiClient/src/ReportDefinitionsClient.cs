/*
 * Calls the report-definition API through a generic base client bound to
 * `api/Reports/ReportDefinitions`. One method filters the inherited list call through the base's
 * shared query object. Others build report URLs from the request's grid parameters plus an empty
 * query object, or post an id in the query string to get back a file resource.
 */
using Flurl;
using Microsoft.AspNetCore.Http;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.CMDB.Reports;
using Pelbefen.Web.DTO.Core.FileResource;
using Pelbefen.Web.DTO.Reports.ReportData.Queries;
using Pelbefen.Web.DTO.Reports.ReportDefinition;
using Pelbefen.Web.DTO.Reports.ReportDefinition.Commands;
using Pelbefen.Web.DTO.Reports.ReportDefinition.Queries;

namespace Pelbefen.Web.ApiClient;

public class ReportDefinitionsClient : NewBaseClient<ReportDefinitionDto, CreateReportDefinitionCommand, UpdateReportDefinitionCommand, GetReportDefinitionListQuery>
{
    public ReportDefinitionsClient(WebApiClient client)
        : base(client, "api/Reports/ReportDefinitions")
    {
    }

    /// <summary>
    /// The three filters are written to the shared query and are not restored. Later inherited list
    /// calls on the same instance therefore still carry this module, business object and chart
    /// type.
    /// </summary>
    public Task<List<ReportDefinitionDto>> GetAllAsync(ChartReportModule? module, int? businessObject, ChartType? chartType)
    {
        _queryDto.Module = module;
        _queryDto.BusinessObject = businessObject;
        _queryDto.ChartType = chartType;
        return base.GetAllAsync();
    }

    public async Task<List<HardwareIssuanceReportItemDto>> GetHardwareIssuancesReport(HttpRequest request)
    {
        var q = new DTO.CMDB.Reports.Queries.GetHardwareIssuancesReportQuery();
        // Grid parameters come from the request through an extension method and are added first.
        // The empty report query's non-null members are added after them.
        var url = $"{_routeUri}/GetHardwareIssuancesReport".SetQueryParams(request.GetDataSourceRequestAsQueryParams(), Flurl.NullValueHandling.Remove);
        return await _client.GetAsync<List<HardwareIssuanceReportItemDto>>(url.SetQueryParams(q, Flurl.NullValueHandling.Remove));
    }

    public async Task<List<HardwareReturnReportItemDto>> GetHardwareReturnsReport(HttpRequest request)
    {
        var q = new DTO.CMDB.Reports.Queries.GetHardwareReturnsReportQuery();
        var url = $"{_routeUri}/GetHardwareReturnsReport".SetQueryParams(request.GetDataSourceRequestAsQueryParams(), Flurl.NullValueHandling.Remove);
        return await _client.GetAsync<List<HardwareReturnReportItemDto>>(url.SetQueryParams(q, Flurl.NullValueHandling.Remove));
    }
    public async Task<FileResourceDto> CreateZipAttachmentsForReport(Guid id)
    {
        var q = new CreateZipAttachmentsForReportQuery { Id = id };
        var url = _routeUri + "/CreateZipAttachmentsForReport";
        // The id travels in the query string of a POST that has no body, and the result is
        // returned as the bare file resource.
        return await _client.PostAsync<FileResourceDto>(url.SetQueryParams(q, Flurl.NullValueHandling.Remove).ToString());
    }
    public async Task<FileResourceDto> ExportExcelServer(Guid id)
    {
        var c = new ExportExcelServerReportCommand
        {
            Id = id
        };
        var url = _routeUri + "/ExportExcelServer";
        // The export command is serialized into the query string, not into the POST body.
        return await _client.PostAsync<FileResourceDto>(url.SetQueryParams(c, Flurl.NullValueHandling.Remove).ToString());
    }
}
