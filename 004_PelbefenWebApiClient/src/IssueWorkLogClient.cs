/*
 * Calls the issue work log endpoints under api/HelpDesk/IssueWorkLogs. Fluent With* methods and
 * ForReport accumulate includes and report context on the inherited _queryDto before a list call
 * is made. GetAllForGrid copies that accumulated state into its own grid query. StartWorkLog and
 * StopWorkLog post and put command bodies. The report methods forward the grid's group, page,
 * pageSize, sort and filter form fields as query parameters, then append their own report query,
 * with null values omitted.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.CMDB.Protocol;
using Pelbefen.Web.DTO.HelpDesk.IssueWorkLog;
using Pelbefen.Web.DTO.HelpDesk.IssueWorkLog.Commands;
using Microsoft.AspNetCore.Http;
using Pelbefen.Web.DTO.Reports.ReportData;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.HelpDesk.IssueWorkLog.Queries;
using Pelbefen.Utilities.Extensions;
using Flurl;
using Pelbefen.Shared.Reports;
using Pelbefen.Web.DTO.Reports.ReportData.Queries;

namespace Pelbefen.Web.ApiClient;

public class IssueWorkLogClient : NewBaseClient<IssueWorkLogDto, CreateIssueWorkLogCommand, UpdateIssueWorkLogCommand, GetIssueWorkLogListQuery>
{
	public IssueWorkLogClient(WebApiClient client) : base(client, "api/HelpDesk/IssueWorkLogs") {}

	/// <summary>
	/// Sets the issue filter on the shared query object before delegating, so the issue id stays on
	/// this client instance for later list calls.
	/// </summary>
	public virtual Task<ApiResponse<List<IssueWorkLogDto>>> GetAllAsync(HttpRequest request, Guid issueId)
	{
		this._queryDto.IssueId = issueId;
		return base.GetAllAsync(request);
	}

	public IssueWorkLogClient WithPerson()
	{
		this.AddWith("Person");
		return this;
	}

	/// <summary>
	/// Includes the work log type together with the entries of its Name and FullPathName, so the
	/// nested text is requested along with the type.
	/// </summary>
	public IssueWorkLogClient WithWorklogType()
	{
		this.AddWith("WorklogType");
		this.AddWith("WorklogType.Name.Entries");
		this.AddWith("WorklogType.FullPathName.Entries");
		return this;
	}

	public IssueWorkLogClient WithIssue()
	{
		this.AddWith("Issue");
		this.AddWith("Issue.CommunicationChannel.Name.Entries");
		return this;
	}

	public IssueWorkLogClient WithOrganizationContractBillingRateUnitMultiplier()
	{
		this.AddWith("OrganizationContractBillingRateUnitMultiplier");
		return this;
	}

	public IssueWorkLogClient WithConfigurationItems()
	{
		this.AddWith("ConfigurationItems");
		return this;
	}

	/// <summary>
	/// Stores the report context on the shared query object without making a request. GetAllForGrid
	/// later copies these four values into its own query. Optional arguments left null are removed
	/// from the query string rather than sent empty.
	/// </summary>
	public IssueWorkLogClient ForReport(Guid reportId, string? reportGroupingObjectId = null, string? reportSubGroupingObjectId = null, string? columnName = null)
	{
		this._queryDto.ReportId = reportId;
		this._queryDto.ReportGroupingObjectId = reportGroupingObjectId;
		this._queryDto.ReportSubGroupingObjectId = reportSubGroupingObjectId;
		this._queryDto.ColumnName = columnName;
		return this;
	}

	/// <summary>
	/// Start sends the command as a POST body, and StopWorkLog sends its command as a PUT body.
	/// </summary>
	public async Task<Pelbefen.Web.ApiClient.Client.ApiResponse<IssueWorkLogDto?>> StartWorkLog(StartIssueWorkLogCommand command)
	{
		return await this._client.PostAsync<IssueWorkLogDto>(this._routeUri + "/StartWorkLog", command);
	}

	public async Task<Pelbefen.Web.ApiClient.Client.ApiResponse<IssueWorkLogDto?>> StopWorkLog(StopIssueWorkLogCommand command)
	{
		return await this._client.PutAsync<IssueWorkLogDto>(this._routeUri + "/StopWorkLog", command);
	}
	
	/// <summary>
	/// Reading request.Form expects a form-encoded request. Each grid field contributes its first
	/// value only, and a missing field becomes null and is dropped. For example, a form with only
	/// page=2 yields ?page=2 followed by the UnitType, UnitTypeMask and WorklogColumn parameters.
	/// </summary>
	public async Task<ApiResponse<List<ReportUnitTypeDataDto>>> GetReportWorkTimeGroupedData(HttpRequest request, EReportUnitType unitType, string unitTypeMask, string worklogColumn)
	{
		GetReportWorkTimeGroupedDataListQuery queryDTO = new GetReportWorkTimeGroupedDataListQuery
		{
			UnitType = unitType,
			UnitTypeMask = unitTypeMask,
			WorklogColumn = worklogColumn
		};
		return await this._client.GetAsync<List<ReportUnitTypeDataDto>>($"{this._routeUri}/GetReportWorkTimeGroupedData".SetQueryParams(new
		{
			group = request.Form.TryGetValue("group", out var group) ? group.First() : null,
			page = request.Form.TryGetValue("page", out var page) ? page.First() : null,
			pageSize = request.Form.TryGetValue("pageSize", out var pageSize) ? pageSize.First() : null,
			sort = request.Form.TryGetValue("sort", out var sort) ? sort.First() : null,
			filter = request.Form.TryGetValue("filter", out var filter) ? filter.First() : null
		}, NullValueHandling.Remove).SetQueryParams(queryDTO, NullValueHandling.Remove));
	}

	public async Task<ApiResponse<List<ReportUnitTypeDataDto>>> GetReportWorkTimeByPersonInTimeData(HttpRequest request, int? aggregateField, int? subAggregateField, EReportUnitType unitType, string unitTypeMask, string worklogColumn)
	{
		GetReportWorkTimeByPersonInTimeDataListQuery queryDTO = new GetReportWorkTimeByPersonInTimeDataListQuery
		{
			AggregateField = aggregateField,
			SubAggregateField = subAggregateField,
			UnitType = unitType,
			WorklogColumn = worklogColumn,
			UnitTypeMask = unitTypeMask
		};
		return await this._client.GetAsync<List<ReportUnitTypeDataDto>>($"{this._routeUri}/GetReportWorkTimeByPersonInTimeData".SetQueryParams(new
		{
			group = request.Form.TryGetValue("group", out var group) ? group.First() : null,
			page = request.Form.TryGetValue("page", out var page) ? page.First() : null,
			pageSize = request.Form.TryGetValue("pageSize", out var pageSize) ? pageSize.First() : null,
			sort = request.Form.TryGetValue("sort", out var sort) ? sort.First() : null,
			filter = request.Form.TryGetValue("filter", out var filter) ? filter.First() : null
		}, NullValueHandling.Remove).SetQueryParams(queryDTO, NullValueHandling.Remove));
	}

	/// <summary>
	/// Generic form of the report calls: the caller supplies the query object and the endpoint name
	/// after the route, and the form fields are forwarded the same way.
	/// </summary>
	public async Task<ApiResponse<List<TDto>>> GetReportData<TDto, TQuery>(HttpRequest request, TQuery query, string endpoint)
	{
		return await this._client.GetAsync<List<TDto>>($"{this._routeUri}/{endpoint}".SetQueryParams(new
		{
			group = request.Form.TryGetValue("group", out var group) ? group.First() : null,
			page = request.Form.TryGetValue("page", out var page) ? page.First() : null,
			pageSize = request.Form.TryGetValue("pageSize", out var pageSize) ? pageSize.First() : null,
			sort = request.Form.TryGetValue("sort", out var sort) ? sort.First() : null,
			filter = request.Form.TryGetValue("filter", out var filter) ? filter.First() : null
		}, NullValueHandling.Remove).SetQueryParams(query, NullValueHandling.Remove));
	}

	/// <summary>
	/// The issue ids are passed as query parameters on the query object, with no request body.
	/// </summary>
	public async Task<List<IssueWorkLogProtocolDto>> GetWorkLogProtocolList(List<Guid> issueIds)
	{
		GetIssueWorkLogProtocolListQuery queryDTO = new GetIssueWorkLogProtocolListQuery
		{
			IssueIds = issueIds
		};
		return await this._client.GetAsync<List<IssueWorkLogProtocolDto>>((this._routeUri + "/GetWorkLogProtocolList").SetQueryParams(queryDTO, NullValueHandling.Remove));
	}

	/// <summary>
	/// Builds a fresh grid query, so includes and report context from the With* and ForReport calls
	/// must be copied over explicitly, or they would be lost. The URL is assembled in order:
	/// queryParams first, then customFilters, then the grid query.
	/// </summary>
	public async Task<ApiResponse<List<IssueWorkLogGridInlineDto>>> GetAllForGrid(HttpRequest request, DataSourceRequestQueryParams queryParams)
	{
		var queryDTO = new GetIssueWorkLogGridInlineListQuery();
		this._queryDto.With?.ForEach(x => queryDTO.AddWith(x));
		queryDTO.ReportId = this._queryDto.ReportId;
		queryDTO.ReportGroupingObjectId = this._queryDto.ReportGroupingObjectId;
		queryDTO.ReportSubGroupingObjectId = this._queryDto.ReportSubGroupingObjectId;
		queryDTO.ColumnName = this._queryDto.ColumnName;

		// A viewDefinitionId that is present but not a valid Guid, such as "abc", leaves the value
		// null, so the parameter is omitted rather than failing.
		Guid? customViewGuid = null;
		if (request.Query.ContainsKey("viewDefinitionId"))
		{
			var customView = (string?)request.Query["viewDefinitionId"] ?? "";
			if(customView.IsGuid())
				customViewGuid = new Guid(customView);
		}
		queryDTO.ViewDefinitionId = customViewGuid;

		var url = $"{this._routeUri}/GetAllForGrid".SetQueryParams(queryParams, NullValueHandling.Remove);
		// Every customFilters value from the incoming query is forwarded as a list, so repeated
		// keys keep all their values.
		if (request.Query.ContainsKey("customFilters"))
			url = url.SetQueryParam("customFilters", request.Query["customFilters"].ToList(), NullValueHandling.Remove);

		var response = await this._client.GetAsync<List<IssueWorkLogGridInlineDto>>(url.SetQueryParams(queryDTO, NullValueHandling.Remove));
		return response;
	}
}
