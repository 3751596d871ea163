/*
 * Registers the CRU options and a typed HttpClient for ICruClient, whose base address and
 * X-API-KEY header come from AgreementsApiOptions. BaseUrl must be absolute or new Uri throws. A
 * trailing slash keeps its path: a base of /api/ resolves publish/agreements to
 * /api/publish/agreements, while /api drops the api segment.
 */
using System;
using System.Net.Http;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

using Pelbefen.ExternalCommunication.CRU.Domain;

namespace Pelbefen.ExternalCommunication.CRU
{
    public static class ServiceCollectionExtensions
    {
        public static IServiceCollection AddCruCommunication(
            this IServiceCollection services,
            Action<AgreementsApiOptions> configure)
        {
            services.Configure(configure);

            services.AddHttpClient<ICruClient, CruClient>((sp, client) =>
            {
                var options = sp
                    .GetRequiredService<IOptions<AgreementsApiOptions>>()
                    .Value;

                client.BaseAddress =
                    new Uri(options.BaseUrl);

                client.DefaultRequestHeaders.Add(
                    "X-API-KEY",
                    options.ApiKey);
            });

            return services;
        }
    }
}
