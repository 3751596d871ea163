/*
 * Serves files under a cache folder in the web root, fetching missing ones from a resource
 * provider on demand. Only requests whose path starts with the configured cache location enter
 * this branch. The folder is created at startup if it is absent. For each request, the rest of the
 * pipeline runs first. If it answers 404, the last path segment is taken as the file name, and the
 * provider writes that file into the folder. The response is then cleared and the pipeline runs
 * again, so later middleware can serve the file that is now cached. A header callback also marks
 * the response as a download when the request did not come from this site's own pages.
 */
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Primitives;

namespace Pelbefen.Web.Console.Extensions.ResourceDownloader;

public static class ApplicationBuilderExtension
{
    public static IApplicationBuilder UseMissingResourceDownloader(this IApplicationBuilder builder, IWebHostEnvironment hostEnvironment, Action<MissingResourceDownloaderOptions> configurator, ILogger<Startup> logger)
    {
        var options = new MissingResourceDownloaderOptions();
        configurator(options);

        // The options are read once, here at startup, so the cache location cannot change per
        // request.
        builder.UseWhen(ctx => ctx.Request.Path.StartsWithSegments($"/{options.CacheLocation}"), innerBuilder =>
        {
                var absoluteCacheLocation = Path.Combine(hostEnvironment.WebRootPath, options.CacheLocation);
                if (!Directory.Exists(absoluteCacheLocation))
                {
                    Directory.CreateDirectory(absoluteCacheLocation);
                }

                var fileProvider = new PhysicalFileProvider(absoluteCacheLocation);
                innerBuilder.Use(async (context, next) =>
                {
                    // Register OnStarting to conditionally set Content-Disposition: attachment only when needed
                    context.Response.OnStarting(() =>
                    {
                        var referer = context.Request.Headers["Referer"].ToString();
                        var host = context.Request.Host.Value;
                        
                        if (string.IsNullOrEmpty(referer) || !referer.Contains(host))
                        {
                            var filename = context.Request.Path.Value.Split('/').Last();
                            // Only modify if response hasn't started yet
                            if (!context.Response.HasStarted)
                            {
                                context.Response.Headers["Content-Disposition"] = $"attachment; filename=\"{filename}\"";
                            }
                        }

                        return Task.CompletedTask;
                    });
                    
                    await next();

                    // Only a 404 from the first pass starts a fetch; any other status is passed
                    // through unchanged.
                    if (context.Response.StatusCode == 404)
                    {
                        var filename = context.Request.Path.Value.Split('/').Last();
                        // Names that are empty, "." or "..", or that contain a backslash, are
                        // rejected so the name cannot point outside the cache folder. The 404 then
                        // stands.
                        if (string.IsNullOrWhiteSpace(filename) || filename == "." || filename == ".." || filename.Contains('\\'))
                            return;

                        Guid? tenantId = null;
                        if (Guid.TryParse(context.Request.Query["tenantId"].FirstOrDefault(), out var id))
                            tenantId = id;

                        // The file name comes from the last path segment, so any subfolders in the
                        // request path are dropped.
                        string fileLocation = absoluteCacheLocation + "/" + filename;

                        if (!File.Exists(fileLocation))
                        {
                            // The factory is called on each miss, so each fetch gets a provider
                            // from the factory. The optional tenantId query value is passed along,
                            // and it is null when it is absent or not a valid GUID.
                            var resource = await options.MissingResourceProviderFactory().GetFileAsync(filename, tenantId);

                            if (resource?.Content != null)
                            {
                                await using (FileStream readStream = new(fileLocation, FileMode.Create))
                                {
                                    readStream.Position = 0;
                                    await resource.Content.CopyToAsync(readStream);
                                    await readStream.FlushAsync();
                                }

                                // The provider's stream is disposed once it is copied. Nothing is
                                // written when the provider returns no resource or no content.
                                resource.Content?.Dispose();
                            }
                        }


                        // Clear resets the 404 status and headers before the second pass. It
                        // requires that the response has not started yet.
                        context.Response.Clear();
                        await next();
                    }
                });
        });

        return builder;
    }
}

public class MissingResourceDownloaderOptions
{
    /// <summary>
    /// Folder name under the web root. It serves both as the request path prefix and as the folder
    /// on disk.
    /// </summary>
    public string CacheLocation { get; set; }
    /// <summary>
    /// Called on every cache miss to get the provider that supplies the missing file.
    /// </summary>
    public Func<IResourceProvider> MissingResourceProviderFactory { get; set; }
}
