/*
 * Exposes read-only listing of the diagnostics HTTP request action queue at
 * api/settings/diagnostics/HttpRequestActionQueue through the generic read client.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Settings.Diagnostics;
using Pelbefen.Web.DTO.Settings.Diagnostics.Queries;

namespace Pelbefen.Web.ApiClient
{
    public class HttpRequestActionQueueClient : NewBaseReadClient<HttpRequestActionQueueDto, GetHttpRequestActionQueueListQuery>
    {
        public HttpRequestActionQueueClient(WebApiClient client) : base(client, "api/settings/diagnostics/HttpRequestActionQueue")
        {

        }
    }
}
