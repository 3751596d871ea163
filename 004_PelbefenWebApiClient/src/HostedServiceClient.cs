/*
 * Lists hosted services and sends them commands through api/settings/HostedServices. It calls the
 * shared WebApiClient directly rather than going through a base client.
 */
using Flurl;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.Settings.HostedServices;
using Pelbefen.Web.DTO.Settings.HostedServices.Commands;
using Pelbefen.Web.DTO.Settings.HostedServices.Queries;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient
{
    public class HostedServiceClient
    {
        private readonly WebApiClient apiClient;
        const string routeUri = "api/settings/HostedServices";
        public HostedServiceClient(WebApiClient apiClient)
        {
            this.apiClient = apiClient;
        }
        public virtual Task<ApiResponse<List<HostedServiceDto>>> GetAllAsync()
        {

            // A fresh, unset query object is serialized on each call, so the list request carries
            // only the defaults of that type.
            return this.apiClient.GetAsync<List<HostedServiceDto>>(routeUri.SetQueryParams(new GetHostedServicesListQuery()).ToString());
        } 

        public Task<ApiResponse<HostedServiceDto>> RunCommand(string serviceName, HostedServiceCommandCode commandCode)
        {
            // Wraps the service name and command code in a HostedServiceCommand and returns the
            // service DTO sent back by the server.
            return this.apiClient.PostAsync<HostedServiceDto>(routeUri+"/RunCommand", new HostedServiceCommand() { ServiceName = serviceName, CommandCode = commandCode });
        }
    }
}
