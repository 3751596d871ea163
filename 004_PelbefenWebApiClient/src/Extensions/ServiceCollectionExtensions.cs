/*
 * Registers everything the Web API client needs in one call. It sets up a named "apiClient"
 * HttpClient that asks for JSON over HTTP/2 and passes each request through
 * ServiceAccountAuthenticationHandler. It also adds a separate typed ServiceAccountClient with a
 * short timeout and no redirects, a keyed memory cache with ApiObjectCache, transient endpoint
 * clients found on ApiContext, and AutoMapper. The caller's configureClient runs on both
 * HttpClients before the fixed settings, and configurePrimaryHandler can adjust both primary
 * handlers after their defaults are set.
 */
using System.Net.Http.Headers;
using System.Reflection;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Helpers;

namespace Pelbefen.Web.ApiClient.Extensions;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddPelbefenWebApiClient(this IServiceCollection services,
        Action<IServiceProvider, HttpClient> configureClient,
        Action<IServiceProvider, HttpClientHandler>? configurePrimaryHandler = null)
    {

        services.AddHttpClient("apiClient", (IServiceProvider sp, HttpClient httpClient) =>
        {
            // Runs first, so any Timeout, request version or Accept header the caller sets is
            // replaced by the values below.
            configureClient(sp, httpClient);
            httpClient.Timeout = TimeSpan.FromMinutes(10);
            httpClient.DefaultRequestVersion = new Version(2, 0);
            httpClient.DefaultRequestHeaders.Accept.Clear();
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        })
            .AddHttpMessageHandler(sp => new ServiceAccountAuthenticationHandler(sp))
            .ConfigurePrimaryHttpMessageHandler(serviceProvider =>
        {
            var handler = new HttpClientHandler()
            {
                UseDefaultCredentials = true,
                ClientCertificateOptions = ClientCertificateOption.Manual
            };

            configurePrimaryHandler?.Invoke(serviceProvider, handler);

            return handler;
        });

        services.AddKeyedSingleton<IMemoryCache>("ApiObjects", static (_, _) => new MemoryCache(new MemoryCacheOptions()));
        services.AddSingleton<ApiObjectCache>();

        // Each public instance property type of ApiContext becomes a transient service, so adding
        // a property there also registers its client. ServiceAccountClient is left out because
        // AddHttpClient registers it below.
        var apiEndpointTypes = typeof(ApiContext)
    .GetProperties(BindingFlags.Public | BindingFlags.Instance)
    .Select(x => x.PropertyType)
    .Where(type => type != typeof(ServiceAccountClient))
    .ToList();

        foreach (var type in apiEndpointTypes)
        {
            services.AddTransient(type);
        }
        services.AddHttpClient<ServiceAccountClient>("ServiceAccountClient", (sp, client) =>
        {
            configureClient(sp, client);
            client.Timeout = TimeSpan.FromSeconds(15);
        })
        .ConfigurePrimaryHttpMessageHandler(serviceProvider =>
        {
            var handler = new HttpClientHandler()
            {
                AllowAutoRedirect = false
            };

            configurePrimaryHandler?.Invoke(serviceProvider, handler);

            return handler;
        });
        services.AddTransient<ApiContext>();
        services.AddTransient<WebApiClient>();
        services
                .AddAutoMapper(cfg =>
                {
                    cfg.AddProfile(new AutoMapProfile());
                });
        return services;
    }

    /// <summary>
    /// This overload only sets BaseAddress. apiAddress must be an absolute URI, or the Uri
    /// constructor throws when the client is configured.
    /// </summary>
    public static IServiceCollection AddPelbefenWebApiClient(this IServiceCollection services, string apiAddress)
    {
        return services.AddPelbefenWebApiClient((sp, client) =>
        {
            client.BaseAddress = new Uri(apiAddress);
        });
    }

}
