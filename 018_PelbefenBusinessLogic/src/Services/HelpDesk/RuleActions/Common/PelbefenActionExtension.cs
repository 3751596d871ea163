/*
 * Sends a stored file to a remote API and returns the id that the API assigns to it.
 * UploadFileAsync reads the file through FileResourceService and passes its content and name to
 * SendFileRequestAsync, which posts them as multipart form data.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.DataAccess.Core.Context;
using System.Net.Http.Headers;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;

public class PelbefenActionExtension(DAOContext context, HttpClient apiClient)
{
    private readonly DAOContext _context = context;
    private readonly HttpClient _apiClient = apiClient;

    public async Task<Guid> UploadFileAsync(Guid fileId, Guid dralaDexId) {
        var service = new FileResourceService(_context);

        var file = await service.GetFileResource(fileId);

        return await SendFileRequestAsync(file.Content, file.Name, dralaDexId);
    }

    /// <summary>
    /// The URL is relative, so the HttpClient must have a BaseAddress; fileRepositoryId is always
    /// sent as Guid.Empty.
    /// </summary>
    private async Task<Guid> SendFileRequestAsync(byte[] fileContent, string fileName, Guid dralaDexId) {
        string url = $"/api/core/fileresources/CreateFileResource?fileRepositoryId={Guid.Empty}&dralaDexId={dralaDexId}";

        var fileContent2 = new ByteArrayContent(fileContent);
        fileContent2.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");

        using var multipartFormDataContent = new MultipartFormDataContent();

        multipartFormDataContent.Add(fileContent2, "file", fileName);

        var response = await _apiClient.PostAsync(url, multipartFormDataContent);
        // Any non-success status throws HttpRequestException here, before the body is parsed.
        response.EnsureSuccessStatusCode();
        var result = JsonConvert.DeserializeObject<PelbefenUploadFileResponseDto>(await response.Content.ReadAsStringAsync());

        return result.Id;
    }
}
