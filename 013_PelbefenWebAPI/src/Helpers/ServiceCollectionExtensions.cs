using Microsoft.Extensions.DependencyInjection;
using Pelbefen.Web.API.Models;
using Pelbefen.Web.API.Services;

namespace Pelbefen.Web.API.Helpers
{
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// Registers T as a hosted service only when the options enable its autostart; otherwise
        /// the collection is returned unchanged.
        /// </summary>
        public static IServiceCollection AddHostedServiceIfAutostart<T>(this IServiceCollection services, HostedServicesOptions options) where T : HostedService
        {
            if (options.IsAutostartEnabled<T>())
            {
                return services.AddHostedService<T>();
            }

            // Return the original collection if autostart is disabled for this service type.
            return services;
        }
    }
}
