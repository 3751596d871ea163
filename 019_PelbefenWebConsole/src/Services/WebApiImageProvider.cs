/*
 * Loads a file through FileResourceClient and returns it as a FileResource only when the client
 * gives back an image, otherwise null.
 */
using Microsoft.AspNetCore.Http;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Extensions.ResourceDownloader;

namespace Pelbefen.Web.Console.Services
{
    public class WebApiImageProvider : IResourceProvider
    {
        IServiceProvider serviceProvider;

        public WebApiImageProvider(IServiceProvider serviceProvider)
        {
            this.serviceProvider = serviceProvider;
        }

        public async Task<FileResource?> GetFileAsync(string name, Guid? tenantId = null)
        {
            var fileClient = this.serviceProvider.GetService<FileResourceClient>();

            var isGuid = Guid.TryParse(name, out Guid result);

            // A name that parses as a GUID is fetched with the authenticated call when no tenant
            // is given or the user is signed in, and anonymously for that tenant otherwise; any
            // other name is fetched by name.
            var file = isGuid 
                ? (tenantId ?? Guid.Empty) == Guid.Empty || (this.serviceProvider.GetService<IHttpContextAccessor>()?.HttpContext?.User?.Identity?.IsAuthenticated ?? false)
                    ? await fileClient.GetAsync(result)
                    : await fileClient.GetAnonymous(result, tenantId!.Value, null)
                : await fileClient.GetAsync(name);
    
            if (file is not null && file.IsImage())
                return new FileResource(name, await file.GetContentStream());

            return null;
        }
    }
}
