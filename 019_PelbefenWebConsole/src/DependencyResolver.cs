/*
 * Keeps one process-wide service provider in a static field so code outside constructor injection
 * can resolve services. Initialize must run before GetService, which reads that stored provider.
 */
using Microsoft.AspNetCore.ResponseCompression;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models;

namespace Pelbefen.Web.Console
{
    public class DependencyResolver
    {
        private static IServiceProvider _serviceProvider;

        public static void Initialize(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        public static TService GetService<TService>()
        {
            return _serviceProvider.GetService<TService>();
        }
    }

}
