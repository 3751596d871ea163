/*
 * Holds the service registrations and one-time static setup that Program calls around building the
 * app. ConfigureServices adds the Kendo UI services, the localization services and Razor Pages,
 * and backs the distributed cache with Redis. Configure then initializes the binary data helpers
 * with the host environment, installs the captcha image provider into the account proxy, and runs
 * the mapper setup.
 */
using AutoMapper;
using DNTCaptcha.Core;
using Kendo.Mvc;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.Infrastructure;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.AspNetCore.Mvc.Razor;
using Microsoft.AspNetCore.Mvc.Razor.Compilation;
using Microsoft.Extensions.Primitives;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Controllers;
using Pelbefen.Web.DTO;
namespace Pelbefen.Web.Console
{
    public class Startup
    {
        public IConfiguration Configuration { get; }
        public Startup(IConfiguration configuration) => Configuration = configuration;
        public void ConfigureServices(IServiceCollection services)
        {
            AddKendo(services);
            AddLocalization(services);
            services.AddRazorPages();

            // Both Redis values come from the REDIS configuration section: Configuration holds the
            // connection settings, and InstanceName is prefixed to every cache key.
            services.AddStackExchangeRedisCache(option =>
            {
                option.Configuration = Configuration["REDIS:Configuration"];
                option.InstanceName = Configuration["REDIS:InstanceName"];
            });
        }
        public void Configure(IApplicationBuilder app)
        {
            TelerikLicense.SetCompanyNameAndKey("myCompany","<telerik-license-key>");
            BinnaryDataExtensions.Init(app.ApplicationServices.GetService<IWebHostEnvironment>());
            DTNCaptchaRollback();
            MapperConfig();
        }
        public void AddKendo(IServiceCollection services)
        {
            services.AddSingleton<IJavaScriptInitializer, KendoUIJavaScriptInitializer>();
            services.AddKendo();
        }
        /// <summary>
        /// LocalText is registered under several interfaces. Each AddSingleton call with an
        /// implementation type creates its own instance, so these services do not share one
        /// LocalText object.
        /// </summary>
        public void AddLocalization(IServiceCollection services)
        {
            services.AddSingleton<ILocalText, LocalText>();
            services.AddSingleton<ILocalText, LocalText>();
            services.AddScoped<LocalizedResourceTypeService>();
            //local Text
            services.AddScoped<ResourceKeyFormAttribute>();
            services.AddSingleton<IViewLocalizer, LocalText>();
            services.AddSingleton<IHtmlLocalizer, LocalText>();
            services.AddSingleton<ISharedLocalizer, SharedLocalizer>();

        }
        /// <summary>
        /// The regenerate button's click handler reloads the element's src from the controller URL
        /// with get=image and the current timestamp, so each click produces a new URL that no cache
        /// has seen. The factory handed to AccountProxy returns the same provider instance on every
        /// call.
        /// </summary>
        private void DTNCaptchaRollback()
        {
            CustomDNTCaptchaConfiguration config = new CustomDNTCaptchaConfiguration(Configuration);
            CustomDNTCaptchaHtmlProvider.CaptchaHtmlRegeneratorFunc hmtlFunc = new CustomDNTCaptchaHtmlProvider.CaptchaHtmlRegeneratorFunc((id, controllerUrl) => $"<input type='submit' class='btn btn-sm btn-default' id='{id}' href='#' onclick=\"javascript:document.getElementById('{id}').src = '{controllerUrl}?get=image&strval=' + Date.now(); return false;\"/>");
            CustomDNTCaptchaImageProvider imageProviderService = new CustomDNTCaptchaImageProvider(hmtlFunc, config);
            Proxies.AccountProxy.CaptchaServiceFactory = new Proxies.AccountProxy.CaptchaServiceFactoryFunc(() => imageProviderService);
        }
        /// <summary>
        /// Initializes the API client mappings before the shared ones.
        /// </summary>
        private void MapperConfig()
        {
            Pelbefen.Web.ApiClient.MapperConfig.Init();
            Pelbefen.Shared.MapperConfig.Init();
        }
    }
}
