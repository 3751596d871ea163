/*
 * Browses and edits the file system of a remote agent through the AgentFileBrowser API. Every call
 * puts the agent id in the query string. Read, Create, Update and Destroy post a small request DTO
 * naming a target or path; Upload sends a multipart form and Download fetches a stream.
 */
using Flurl;
using Microsoft.AspNetCore.Http;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;

namespace Pelbefen.Web.ApiClient;

public class AgentFileBrowserClient
{
    private readonly WebApiClient client;
    private readonly string baseAddress = "api/AgentsInventory/AgentFileBrowser";

    public AgentFileBrowserClient(WebApiClient client)
    {
        this.client = client;
    }

    public Task<ApiResponse<List<RemoteFileManagerEntryDto>>> Read(Guid agentId, string target)
    {
        return client.PostAsync<List<RemoteFileManagerEntryDto>>(
            $"{baseAddress}/Read".SetQueryParam("agentId", agentId),
            new RemoteFileManagerReadRequestDto { Target = target });
    }

    public Task<ApiResponse<RemoteFileManagerEntryDto>> Create(Guid agentId, string target, string name)
    {
        return client.PostAsync<RemoteFileManagerEntryDto>(
            $"{baseAddress}/Create".SetQueryParam("agentId", agentId),
            new RemoteFileManagerCreateDirectoryRequestDto { Target = target, Name = name });
    }

    public Task<ApiResponse<RemoteFileManagerEntryDto>> Update(Guid agentId, string path, string name)
    {
        return client.PostAsync<RemoteFileManagerEntryDto>(
            $"{baseAddress}/Update".SetQueryParam("agentId", agentId),
            new RemoteFileManagerRenameRequestDto { Path = path, Name = name });
    }

    /// <summary>
    /// Unlike the other posts, this returns an untyped ApiResponse, so callers get a status but no
    /// entry.
    /// </summary>
    public Task<ApiResponse> Destroy(Guid agentId, string path)
    {
        return client.PostAsync(
            $"{baseAddress}/Destroy".SetQueryParam("agentId", agentId),
            new RemoteFileManagerDeleteRequestDto { Path = path });
    }

    public Task<ApiResponse> Upload(Guid agentId, string target, IFormFile file)
    {
        // A null target is sent as an empty UTF-8 string part, so the form always carries a target
        // field next to the file part.
        return client.PostMultipartAsync($"{baseAddress}/Upload".SetQueryParam("agentId", agentId),
            new FormPart { FormPartName = "target", HttpContent = new StringContent(target ?? string.Empty, System.Text.Encoding.UTF8) },
            new FileFormPart("file", file));
    }

    public Task<ApiResponse> Download(Guid agentId, string path)
    {
        // path goes in the query string, not a body; a null path is dropped by Remove, leaving
        // only agentId.
        return client.GetStreamAsync($"{baseAddress}/Download".SetQueryParams(new
        {
            agentId,
            path
        }, Flurl.NullValueHandling.Remove));
    }
}
