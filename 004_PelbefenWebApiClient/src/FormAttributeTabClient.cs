/*
 * Manages form attribute tabs under api/core/FormAttributeTabs, adding tab-specific calls to the
 * inherited create, update and list operations. The list methods fill FormIds on the inherited
 * _queryDto before calling the base GetAllAsync. The remaining calls post or delete on named
 * sub-routes and pass back the HTTP status, plus an integer result for attribute assignment.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Core.FormAttribute.Commands;
using Pelbefen.Web.DTO.Core.FormAttribute.Queries;
using System.Net;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;

namespace Pelbefen.Web.ApiClient
{

    public class FormAttributeTabClient : NewBaseClient<FormAttributeTabDto, CreateFormAttributeTabCommand, UpdateFormAttributeTabCommand, GetFormAttributeTabListQuery>
    {
        public FormAttributeTabClient(WebApiClient apiClient)
            : base(apiClient, "api/core/FormAttributeTabs")
        {
        }

        public Task<List<FormAttributeTabDto>> GetAllForForm(Guid id)
        {
            // A fresh one-element list replaces any FormIds set earlier on this instance.
            _queryDto.FormIds = new List<Guid>();
            _queryDto.FormIds.Add(id);
            return GetAllAsync();
        }
        public Task<List<FormAttributeTabDto>> GetTabsForFormsAsync(List<Guid> Ids)
        {
            // Stores the caller's list itself, not a copy, so later changes the caller makes to
            // that list show up in _queryDto.
            _queryDto.FormIds = Ids;
            return GetAllAsync();
        }

        /// <summary>
        /// Only the status code is returned; any response body is dropped.
        /// </summary>
        public async Task<HttpStatusCode> RemoveAsync(Guid tabId)
        {
            var query = await this._client.DeleteAsync($"{this._routeUri}/DeleteFormAttributeTab/{tabId}");
            return query.StatusCode;
        }

        public async Task<HttpStatusCode> UpdateOrderTabs(UpdateOrderFormAttributeTabsCommand command)
        {
            var c = await this._client.PostAsync($"{this._routeUri}/UpdateOrderFormAttributeTabs", command);
            return c.StatusCode;
        }

        public async Task<(HttpStatusCode, int)> AssignAttributesToForms(AssignAttributesToFormsCommand command)
        {
            var result = await this._client.PostAsync<int>($"{this._routeUri}/AssignAttributesToForms", command);
            // Pairs the status code with the integer the server returns as content.
            return (result.StatusCode, result.Content);
        }
    }
}
