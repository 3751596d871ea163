/*
 * Reads the notification queue under api/core/NotificationQueue and adds caller-scoped listing,
 * caller-scoped deletion and removal by id. Unlike the generic write client, the deletes here only
 * tag the response with its action type and do not invalidate reference data.
 */
using Flurl;
using Microsoft.AspNetCore.Http;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.NotificationQueue;
using Pelbefen.Web.DTO.Core.NotificationQueue.Queries;
using Kendo.Mvc.UI;
using System;

namespace Pelbefen.Web.ApiClient
{
    public class NotificationQueueClient : NewBaseReadClient<NotificationQueueDto, GetNotificationQueueListQuery>
    {
        const string routeUri = "api/core/NotificationQueue";
        /// <summary>
        /// Holds the same WebApiClient that was passed to the base constructor, which keeps it as
        /// _client.
        /// </summary>
        private readonly WebApiClient client;

        public NotificationQueueClient(WebApiClient client) : base(client, routeUri)
        {
            this.client = client;
        }



        public Task<ApiResponse<List<NotificationQueueDto>>> GetForClient()
        {
            // A fresh query object is used, so only its own default values become query parameters
            // and the shared include list is not sent.
            var uri = routeUri.AppendPathSegment("forCaller").SetQueryParams(new GetWWWNotificationQueueListForCallerQuery());
            return client.GetAsync<List<NotificationQueueDto>>(uri);
        }
      
        public async Task<ApiResponse> DeleteAllWwwForCallerAsync()
        {
            var response = await client.DeleteAsync($"api/core/NotificationQueue/DeleteAllWwwForCaller");
            response.ActionType = ApiActionType.Delete;
            return response;
        }
        public async Task<ApiResponse> RemoveAsync(Guid id)
        {
            var response = await client.DeleteAsync($"{routeUri}/{id}");
            response.ActionType = ApiActionType.Delete;
            return response;
        }

        public NotificationQueueClient WithRecipient()
        {
            AddWith("Recipient");
            return this;
        }

    }
}
