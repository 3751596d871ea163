/*
 * Copies an issue's newest comment and its attachment files to a remote instance. DoActionAsync
 * logs in with the configured credentials to get a bearer token. It then uploads each attachment
 * file, building a map from local file ids to the ids the remote side returns. Next it posts a
 * create-comment command against the remote issue whose id is the local issue's external key. The
 * order matters: attachment DTOs can only be built once every upload has returned its remote id.
 * AddToQueueAsync defers the whole run by storing the parameters as JSON.
 */
#nullable disable
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common.Dtos;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.DTO.HelpDesk.IssueComment.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentAttachment;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using System.Net.Http.Headers;
using System.Net.Http;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

public class PelbefenTransferIssueCommentAction : IssueAction, IRuleAction
{
    /// <summary>
    /// Holds the instance URL, the login credentials, DralaDexId and DisableSSL; every remote call
    /// in DoActionAsync reads its settings from here.
    /// </summary>
    private readonly PelbefenTransferIssueCommentActionParams _params;
    private readonly ILogger<PelbefenTransferIssueCommentAction> _logger;
    private readonly IServiceProvider _serviceProvider;
    private readonly IHttpClientFactory _clientFactory;
    private readonly DAOContext _context;
    private readonly Guid _issueId;
    private readonly IMapper _mapper;

    /// <summary>
    /// Defaults to true, while the other actions in this namespace leave IsQueuable at false.
    /// </summary>
    public bool IsQueuable { get; set; } = true;

    public PelbefenTransferIssueCommentAction(
        Guid issueId,
        PelbefenTransferIssueCommentActionParams @params,
        DAOContext context,
        IServiceProvider serviceProvider,
        Guid ruleActionId,
        Guid? ruleId)
        : base(issueId, ruleActionId, ruleId, null, context)
    {
        _logger = serviceProvider.GetService<ILogger<PelbefenTransferIssueCommentAction>>();
        _serviceProvider = serviceProvider;
        _params = @params;
        _context = context;
        _clientFactory = serviceProvider.GetService<IHttpClientFactory>();
        _mapper = serviceProvider.GetService<IMapper>();
        _issueId = issueId;
    }

    public Task AddToQueueAsync()
    {
        // Only the parameter object is serialized; the false flag is passed unchanged to the base
        // IssueAction overload.
        return AddToQueueAsync(JsonConvert.SerializeObject(_params), false);

    }

    public async Task DoActionAsync()
    {
        AuthServiceAction pelbefenClient = new AuthServiceAction(_clientFactory, _params.DisableSSL);
        _logger.LogInformation("[Pelbefen issue comment transfer] Authenticating with Pelbefen...");
        // The returned token is used twice: as a raw bearer header on apiClient for file uploads,
        // and through SetAuthenticationToken on the WebApiClient that posts the comment.
        var response = await pelbefenClient.SendPelbefenAsync(
               _params.PelbefenInstanceUrl,
               new PelbefenLoginActionRequestDto(
                   _params.DralaDexId,
                   _params.Username,
                   _params.DecryptPassword()
               ));
        _logger.LogInformation("[Pelbefen issue comment transfer] Authenticated.");


        // Only SendFile uses this client. When DisableSSL is set, it is replaced by a client built
        // on its own handler, so any factory configuration no longer applies.
        HttpClient apiClient = _clientFactory.CreateClient();
        if (_params.DisableSSL)
        {
            HttpClientHandler httpClientHandler = new HttpClientHandler();
            httpClientHandler.ServerCertificateCustomValidationCallback = (sender, certificate, chain, sslPolicyErrors) =>
            {
                return true;
            };
            apiClient = new HttpClient(httpClientHandler);
        }
        // SendFile posts to a relative path, so this base address must be set before any upload.
        apiClient.BaseAddress = new Uri(_params.PelbefenInstanceUrl);
        apiClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + response.AuthenticationToken);

        // The external key becomes the remote IssueId, so it must parse as a GUID. Login has
        // already happened, but nothing has been uploaded yet.
        if (!Guid.TryParse(await _context.IssueRepository.GetIssueExternalKey(issueId), out Guid issueExternalId))
        {
            throw new Exception("[Pelbefen issue comment transfer] External Key must be a GUID");
        }

        // Only the newest comment is sent; an issue with no comments throws here.
        var lastCommentResult = await _context.IssueCommentRepository.GetLastForIssueWithAttachmentsAsync(issueId, new DataQuery());
        IssueComment lastComment = lastCommentResult.Data.FirstOrDefault();
        if (lastComment == null)
        {
            throw new Exception("[Pelbefen issue comment transfer] Couldn't find last comment.");
        }

        // A null map means some upload threw; TryUploadAttachmentFiles has already logged the
        // message.
        Dictionary<Guid, Guid> uploadedFileIds = await TryUploadAttachmentFiles(apiClient, _issueId, lastComment.Id);
        if (uploadedFileIds == null)
        {
            throw new Exception("[Pelbefen issue comment transfer] Failed to upload comment attachments.");
        }


        CreateIssueCommentCommand issueComment = new CreateIssueCommentCommand()
        {
            Content = lastComment.Content,
            IssueId = issueExternalId,
            IsInternalEntry = lastComment.IsInternalEntry,
            Attachments = GetAttachmentDtos(lastComment, uploadedFileIds)
        };


        // The status is optional. When it is set, its external key must be a GUID, and a failure
        // here throws after the attachment files were already uploaded.
        if (lastComment.IssueStatusId != null)
        {
            if (!Guid.TryParse(context.IssueStatusRepository.GetExternalKey(lastComment.IssueStatusId.Value), out Guid statusId))
            {
                throw new Exception($"[Pelbefen issue comment transfer] Issue status with ID '{lastComment.IssueStatusId.Value}' - External key must be a GUID");
            }
            issueComment.IssueStatusId = statusId;
        }

        _logger.LogInformation("[Pelbefen issue comment transfer] Transfering latest comment...");
        // This client is configured with the same token and base URL as apiClient, so the comment
        // and its files go to the same instance.
        var apiClientService = new WebApiClient(_clientFactory, _serviceProvider, _mapper, null, _params.DisableSSL);
        apiClientService.SetAuthenticationToken(response.AuthenticationToken);
        apiClientService.SetBaseAddress(_params.PelbefenInstanceUrl);
        await (await new IssueCommentClient(apiClientService).CreateAsync(issueComment)).EnsureStatusCodeAsync();
        _logger.LogInformation("[Pelbefen issue comment transfer] Transfering completed.");
    }

    /// <summary>
    /// Returns an empty list when Attachments is null. Otherwise it overwrites each attachment's
    /// FileResourceId in place before mapping. Example: an attachment with FileResourceId A and map
    /// {A→B} yields a DTO carrying B. A local id missing from the map throws KeyNotFoundException.
    /// </summary>
    private List<IssueCommentAttachmentDto> GetAttachmentDtos(IssueComment issueComment, Dictionary<Guid, Guid> fileIds)
    {
        if (issueComment.Attachments == null)
        {
            return new List<IssueCommentAttachmentDto>();
        }

        foreach (IssueCommentAttachment attachment in issueComment.Attachments)
        {
            Guid newFileId = fileIds[attachment.FileResourceId];
            attachment.FileResourceId = newFileId;
        }
        return issueComment.Attachments.Select(x => _mapper.Map<IssueCommentAttachmentDto>(x)).ToList();
    }

    /// <summary>
    /// Uploads the comment's files one at a time and records local id → remote id. Any exception,
    /// including Add on a repeated file id, logs only its message and returns null. The partial map
    /// is then discarded, so the caller cannot tell which files already reached the remote side.
    /// </summary>
    private async Task<Dictionary<Guid, Guid>> TryUploadAttachmentFiles(HttpClient apiClient, Guid issueId, Guid commentId)
    {
        _logger.LogInformation("[Pelbefen issue comment transfer] Uploading attachment files...");

        Dictionary<Guid, Guid> currFileToCreated = new Dictionary<Guid, Guid>();
        try
        {
            var fileResources = await _context.FileResourceRepository.GetAllAssociatedWithIssueComment(issueId, commentId);

            FileResourceService fileService = new FileResourceService(_context, _logger);
            foreach (var file in fileResources)
            {
                var fileToUpload = await fileService.GetFileResource(file);
                var createdFileId = await SendFile(apiClient, fileToUpload.Content, fileToUpload.Name);
                currFileToCreated.Add(file, createdFileId);
            }
        }
        catch (Exception exc)
        {
            _logger.LogError(exc.Message);
            return null;
        }

        _logger.LogInformation("[Pelbefen issue comment transfer] Uploading attachment files completed.");
        return currFileToCreated;
    }

    /// <summary>
    /// Posts one multipart part named "file" as octet-stream with the original file name. A
    /// non-success status makes EnsureSuccessStatusCode throw HttpRequestException. Otherwise the
    /// Id in the JSON body is the remote file id.
    /// </summary>
    private async Task<Guid> SendFile(HttpClient apiClient, byte[] fileContent, string fileName)
    {
        string url = $"/api/core/fileresources/CreateFileResource?fileRepositoryId={Guid.Empty}&dralaDexId={_params.DralaDexId}";
        var fileContentApi = new ByteArrayContent(fileContent);
        fileContentApi.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
        using var content = new MultipartFormDataContent();
        content.Add(fileContentApi, "file", fileName);

        var response = await apiClient.PostAsync(url, content);
        response.EnsureSuccessStatusCode();

        var responseBody = await response.Content.ReadAsStringAsync();
        var uploadResponse = JsonConvert.DeserializeObject<PelbefenUploadFileResponseDto>(responseBody);

        return uploadResponse.Id;
    }
}
