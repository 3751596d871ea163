/*
 * Calls the api/core/fileresources endpoints directly through a WebApiClient held in a field,
 * without a base client class. Uploads post the form file through PostAsync. Deletes and content
 * edits return only the HTTP status code. Downloads turn the raw response into a FileResponse
 * through GetFile. The remaining methods fetch FileResourceDto lists for a document, issue, cost
 * center, person, knowledge base post or asset by building a route from the id.
 */
using Flurl;
using Microsoft.AspNetCore.Http;
using Microsoft.IdentityModel.Tokens;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Core.FileResource;
using Pelbefen.Web.DTO.Core.FileResource.Commands;
using Pelbefen.Web.DTO.Core.FileResource.Queries;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
namespace Pelbefen.Web.ApiClient;

public class FileResourceClient
{
    private WebApiClient _apiClient;
    private string uri = "api/core/fileresources";

    public FileResourceClient(WebApiClient apiClient)
    {
        _apiClient = apiClient;
    }

    public Task<ApiResponse<FileResourceDto>> UploadFile(IFormFile file, Guid? fileRepositoryId = null, Guid? dralaDexId = null, string accessKey = null, bool validate = false)
    {
        var url = uri + "/CreateFileResource".SetQueryParam("fileRepositoryId", fileRepositoryId ?? Guid.Empty, NullValueHandling.Ignore);
        // Each optional parameter is added only when it is given: validate only when true, and
        // dralaDexId only when it has a value.
        if (validate)
        {
            url = url.SetQueryParam("validate", true, NullValueHandling.Ignore);
        }
        if (accessKey != null)
        {
            // The access key is Base64Url-encoded, so any characters in it survive as a query
            // value.
            url = url.SetQueryParam("accessKey", Base64UrlEncoder.Encode(accessKey));
        }
        if (dralaDexId != null)
        {
            url = url.SetQueryParam("dralaDexId", dralaDexId, NullValueHandling.Ignore);
        }
        return _apiClient.PostAsync<FileResourceDto>(url, file);
    }

    public async Task<HttpStatusCode> RemoveFile(Guid fileId)
    {
        var url = $"{uri}/RemoveFileResource/{fileId}";
        // Only the status code is kept, and the response body is discarded.
        var response = await _apiClient.DeleteAsync(url);
        return response.StatusCode;
    }
    public async Task<HttpStatusCode> EditFileResourceContent(EditFileResourceContentCommand c)
    {
        return (await _apiClient.PutAsync(uri + "/EditFileResourceContent", c)).StatusCode;
    }
    /// <summary>
    /// GetAsync is overloaded: a Guid id fetches by path, and a string name fetches by query
    /// parameter.
    /// </summary>
    public async Task<FileResponse> GetAsync(Guid id)
    {
        var apiResponse = await _apiClient.GetAsync($"{uri}/{id}");

        return apiResponse.GetFile();
    }
    public async Task<FileResponse> GetAnonymous(Guid id, Guid tenantId, string accessKey)
    {
        // The id, tenant id and access key travel as query parameters, and a null access key is
        // dropped by NullValueHandling.Ignore.
        var apiResponse = await _apiClient.GetAsync(
            uri
            .AppendPathSegment("GetFileResourceAnonymous")
            .SetQueryParams(new
            {
                id = id,
                tenantId = tenantId,
                accessKey = accessKey
            },
            NullValueHandling.Ignore));

        return apiResponse.GetFile();
    }
    public async Task<FileResponse> GetAsync(string name)
    {
        // The name goes into the query string through SetQueryParam, which URL-encodes it, rather
        // than into the path.
        var apiResponse = await _apiClient.GetAsync(
            (uri ?? "")
            .AppendPathSegments("GetFileResourceByName")
            .SetQueryParam("name", name)
            );

        return apiResponse.GetFile();
    }

    public async Task<List<FileResourceDto>> GetAllAsync(Guid documentId)
    {
        return await _apiClient.GetAsync<List<FileResourceDto>>($"{uri}/GetAll/{documentId}");
    }
    public async Task<FileResourceDto> GetFileResourceDtoAsync(Guid id)
    {
        var result = await _apiClient.GetAsync<FileResourceDto>($"{uri}/GetFileResourceDto/{id}");

        return result;
    }
    public async Task<List<FileResourceDto>> GetAllForIssueAsync(Guid issueId, bool ommitContentAttachments = false, bool onlyContentAttachments = false, bool includeIssueCommentAttachments = false)
    {
        // The three flags are plain bools, so they are always sent, even when false, because
        // NullValueHandling.Ignore affects only null properties.
        var query = new GetFileResourceByIssueIdListQuery();
        query.IssueId = issueId;
        query.OmmitContentAttachments = ommitContentAttachments;
        query.OnlyContentAttachments = onlyContentAttachments;
        query.IncludeIssueCommentAttachments = includeIssueCommentAttachments;
        var url = uri + "/GetAllForIssue";

        var urlWithQuery = url.SetQueryParams(query, NullValueHandling.Ignore);

        return await _apiClient.GetAsync<List<FileResourceDto>>(urlWithQuery.ToString());
    }
    /// <summary>
    /// These per-owner lookups put the id in the route path rather than in the query string.
    /// </summary>
    public async Task<List<FileResourceDto>> GetAllForCostCenterAsync(Guid costCenterId)
    {
        return await _apiClient.GetAsync<List<FileResourceDto>>($"{uri}/GetAllForCostCenter/{costCenterId}");
    }
    public async Task<List<FileResourceDto>> GetAllForPersonAsync(Guid personId)
    {
        return await _apiClient.GetAsync<List<FileResourceDto>>($"{uri}/GetAllForPerson/{personId}");
    }

    public async Task<List<FileResourceDto>> GetAllForKnowledgeBasePostAsync(Guid postId)
    {
        return await _apiClient.GetAsync<List<FileResourceDto>>($"{uri}/GetAllForKnowledgeBasePostAsync/{postId}");
    }

    public async Task<List<FileResourceDto>> GetAllForAssetAsync(Guid assetId)
    {
        return await _apiClient.GetAsync<List<FileResourceDto>>($"{uri}/GetAllForAsset/{assetId}");
    }
}
