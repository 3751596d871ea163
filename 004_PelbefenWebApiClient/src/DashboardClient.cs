/*
 * Wraps the dashboard endpoints under api/core/dashboards on top of the generic create, update and
 * list client. The With methods register related-data paths through AddWith and return the same
 * instance, so they chain before a list call. The GetAll variants write filter flags into the
 * shared _queryDto and then call the inherited GetAllAsync, so those values stay on the instance
 * between calls. Widget lookups and the reset action build their own URLs instead.
 */
using System.Net;
using AutoMapper;
using Flurl;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.CMDB.Dashboards.Commands;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.Core.Dashboards;
using Pelbefen.Web.DTO.Core.Dashboards.Queries;
using GetDashboardListQuery = Pelbefen.Web.DTO.CMDB.Dashboards.Queries.GetDashboardListQuery;

namespace Pelbefen.Web.ApiClient
{
    public class DashboardClient : NewBaseClient<DashboardDto, CreateDashboardCommand, UpdateDashboardCommand, GetDashboardListQuery>
    {
        public DashboardClient(WebApiClient apiClient) : base(apiClient, "api/core/dashboards")
        {
        }
        public DashboardClient WithWidgetsAndDefinitions()
        {
            // One dotted path covers the widgets, their definitions and each definition's title
            // entries.
            AddWith("Widgets.Definition.Title.Entries");
            return this;
        }

        public DashboardClient WithDashboardUserConditionalGroups()
        {
            AddWith("UserConditionalGroups");
            return this;
        }
        public DashboardClient WithIssueCategories()
        {
            AddWith("IssueCategories");
            return this;
        }
        public async Task<DashboardWidgetDto> GetWidget(Guid dashboardWidgetId)
        {
            var query = new GetDashboardWidgetQuery
            {
                Id = dashboardWidgetId
            };
            // NullValueHandling.Remove drops null query properties from the URL. The ApiResponse
            // is returned as the DTO through an implicit conversion, so status details are lost.
            var res = await _client.GetAsync<DashboardWidgetDto>((_routeUri + "/GetWidget").SetQueryParams(query, NullValueHandling.Remove));
            return res;
        }

        public async Task<WidgetDataDto> GetWidgetData(Guid widgetDefinitionId)
        {
            var query = new GetDashboardWidgetDataQuery()
            {
                Id = widgetDefinitionId,
            };

            ApiResponse<WidgetDataDto> response = await _client.GetAsync<WidgetDataDto>((_routeUri + "/GetWidgetData").SetQueryParams(query, NullValueHandling.Remove));

            // Only the body is returned; the status code is discarded.
            return response.Content;
        }

        /// <summary>
        /// The three flags are set together so that only OnlyMine is true. DefaultCode is not
        /// touched and keeps whatever an earlier call on this instance stored.
        /// </summary>
        public virtual Task<List<DashboardDto>> GetAllMineAsync(MHModule? module, Guid? systemTypeCode = null)
        {
            _queryDto.OnlyMine = true;
            _queryDto.DefaultUser = false;
            _queryDto.DefaultAgent = false;
            _queryDto.Module = module;
            _queryDto.SystemTypeCode = systemTypeCode;
            return GetAllAsync();
        }

        public virtual Task<List<DashboardDto>> GetAllUserDashboardAsync(MHModule? module, Guid? systemTypeCode = null)
        {
            _queryDto.DefaultUser = true;
            _queryDto.DefaultAgent = false;
            _queryDto.OnlyMine = false;
            _queryDto.Module = module;
            _queryDto.SystemTypeCode = systemTypeCode;
            return GetAllAsync();
        }

        public virtual Task<List<DashboardDto>> GetAllAgentDashboardAsync(MHModule? module, Guid? systemTypeCode = null)
        {
            _queryDto.DefaultAgent = true;
            _queryDto.OnlyMine = false;
            _queryDto.DefaultUser = false;
            _queryDto.Module = module;
            _queryDto.SystemTypeCode = systemTypeCode;
            return GetAllAsync();
        }

        public virtual Task<List<DashboardDto>> GetAllAgentDashboardByDefaultCodeAsync(MHModule? module, Guid defaultCode)
        {
            _queryDto.DefaultAgent = true;
            _queryDto.OnlyMine = false;
            _queryDto.DefaultUser = false;
            _queryDto.Module = module;
            // SystemTypeCode is not reset here and keeps its earlier value on this instance.
            _queryDto.DefaultCode = defaultCode;
            return GetAllAsync();
        }

        public virtual Task<List<DashboardDto>> GetAllByDefaultCodeAsync(MHModule? module, Guid defaultCode)
        {
            _queryDto.DefaultAgent = false;
            _queryDto.OnlyMine = false;
            _queryDto.DefaultUser = false;
            _queryDto.Module = module;
            _queryDto.DefaultCode = defaultCode;
            return GetAllAsync();
        }        

        public async Task<System.Net.HttpStatusCode> ResetDashboardForAll(Guid id)
        {
           // Posts an empty body with the id in the path and hands back only the status code, so
           // callers must check it for success themselves.
           var response =await _client.PostAsync($"{_routeUri}/ResetDashboardForAll/{id}" , null);
           return response.StatusCode;
        }

    }

}
