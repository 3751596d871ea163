/*
 * Reads HelpDesk service categories under the base client's route in three ways: the full list,
 * the children of one parent, and the code linked to one category. Each call fills a fresh query
 * object, and Flurl turns that object's public properties into query string parameters on the
 * route.
 */
using Flurl;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.HelpDesk.ServiceCategory;
using Pelbefen.Web.DTO.HelpDesk.ServiceCategory.Commands;
using Pelbefen.Web.DTO.HelpDesk.ServiceCategory.Queries;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient
{
    public class ServiceCategoryClient : NewBaseClient<ServiceCategoryDto, CreateServiceCategoryCommand, UpdateServiceCategoryCommand, GetServiceCategoryListQuery>
    {
        public ServiceCategoryClient(WebApiClient client) : base(client, "api/HelpDesk/ServiceCategories") { }

        /// <summary>
        /// Uses a new, empty query instead of the inherited _queryDto, so filters set elsewhere on
        /// this instance are not sent.
        /// </summary>
        public async Task<List<ServiceCategoryDto>> GetAllAsync()
        {
            var q = new GetServiceCategoryListQuery();
            return await this._client.GetAsync<List<ServiceCategoryDto>>((this._routeUri.SetQueryParams(q)).ToString());
        }

        public async Task<List<ServiceCategoryDto>> GetAllForParentAsync(Guid? parentId)
        {
            var q = new GetServiceCategoryNodeListQuery();
            q.ParentId = parentId;
            // The parent filter travels as a query parameter on the GetAllForParent action, not in
            // the path.
            return await this._client.GetAsync<List<ServiceCategoryDto>>((this._routeUri + "/GetAllForParent").SetQueryParams(q).ToString());
        }

        public async Task<Guid?> GetServiceCategoryCodeByCategoryId(Guid serviceCategoryId)
        {
            var q = new GetServiceCategoryCodeByCategoryIdQuery();
            q.ServiceCategoryId = serviceCategoryId;
            return await this._client.GetAsync<Guid?>((this._routeUri + "/GetServiceCategoryCodeByCategoryId").SetQueryParams(q).ToString());
        }
    }
}
