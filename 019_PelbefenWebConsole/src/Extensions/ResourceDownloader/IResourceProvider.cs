/*
 * Fetches a named file resource asynchronously, optionally for a given tenant.
 */
namespace Pelbefen.Web.Console.Extensions.ResourceDownloader
{
  public interface IResourceProvider
  {
    Task<FileResource> GetFileAsync(string name, Guid? tenantId = default);
  }
}
