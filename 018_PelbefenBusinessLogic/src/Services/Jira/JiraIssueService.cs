/*
 * Creates Jira issues from Pelbefen issues, edits them and reads Jira metadata over two client
 * paths. The SDK client in _jiraClient handles issue objects, comments and attachments. It is set
 * by Initialize, or created on first use by GetSdkClientAsync. Raw REST calls get a new HttpClient
 * from the factory each time, and their JSON body differs between Cloud and Server depending on
 * _isCloud. Only Initialize sets that flag, so it is false until Initialize runs. Most methods
 * catch exceptions and signal failure by returning null, false or an empty collection;
 * UploadAttachmentsAsync lets exceptions through.
 */
using Atlassian.Jira;
using Flurl;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.Jira.Common;
using Pelbefen.BusinessLogic.Services.Jira.Models;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using System.Net.Http.Json;
using Issue = Atlassian.Jira.Issue;

namespace Pelbefen.BusinessLogic.Services.Jira;

public class JiraIssueService
{
    private readonly DAOContext _context;
    private readonly JiraClientFactory _clientFactory;
    private readonly ILogger _logger;
    /// <summary>
    /// Stays null until Initialize or GetSdkClientAsync assigns it. CreateAsync uses the field
    /// directly, so Initialize must run before CreateAsync.
    /// </summary>
    private Atlassian.Jira.Jira _jiraClient = null!;
    private bool _isCloud;

    public JiraIssueService(
        DAOContext context,
        JiraClientFactory clientFactory,
        ILogger logger)
    {
        _context = context;
        _clientFactory = clientFactory;
        _logger = logger;
    }

    /// <summary>
    /// Because of ??=, an existing client is kept, and a second call only updates the Cloud flag.
    /// </summary>
    public async Task Initialize(bool isCloud)
    {
        _isCloud = isCloud;
        _jiraClient ??= await _clientFactory.CreateSdkClientAsync();
    }

    /// <summary>
    /// Returns the saved issue, whether an assignee was set (only ever true on Server), and the
    /// caught exception. On failure the result is (null, false, ex).
    /// </summary>
    public async Task<(Issue? issue, bool assigned, Exception? err)> CreateAsync(Guid issueId,
        AddJiraIssueActionParams @params)
    {
        try
        {
            LogInformation(@params.ToString());

            // The lookup blocks synchronously through .Result. If the relation context is missing,
            // the null surfaces when its Id is read below, and the catch block reports it as err.
            var contentAttachmentRelation = _context.IssueRelationContextRepository
                .GetBySystemCodeAsync(IssueAttachmentRelationContextCode.ContentAttachment)
                .Result.Data!.FirstOrDefault()!;

            Issue? jiraIssue = null!;
            var issue = (await _context.IssueRepository.GetAsync(issueId)).Data?.FirstOrDefault();
            // If the Pelbefen issue does not exist, issue! lets a NullReferenceException through
            // here, and it is returned as err.
            var attachments = _context.FileResourceRepository.GetAllAssociatedWithIssue(issue!.Id).Data;
            bool hasInlineContent = issue.IssueRelationIssue.Any(r => r.IssueRelationContextId == contentAttachmentRelation.Id);

            List<Project> projects = (await _jiraClient.Projects.GetProjectsAsync()).ToList();
            // The project is matched by Key against params.ProjectId. When nothing matches, the
            // following call throws and the catch block handles it.
            var selectedProject = projects.FirstOrDefault(x => x.Key == @params.ProjectId)!;
            await selectedProject.GetIssueTypesAsync();
            var issueTypes = await selectedProject.GetIssueTypesAsync();
            var selectedIssueType = issueTypes.FirstOrDefault(x => x.Id == @params.IssueTypeId)!;

            var issuePriorities = await _jiraClient.Priorities.GetPrioritiesAsync();

            bool assigned = false;

            // The summary and description go through placeholder replacement in en-US before they
            // are sent to Jira; To is left empty.
            FieldsWithPlaceholders itemToUpdate = new FieldsWithPlaceholders()
            {
                Contents = @params.Description,
                Subject = @params.Summary,
                To = ""
            };

            IssueAction issueAction = new IssueAction(issueId, _context);
            itemToUpdate = await issueAction.ReplacePlaceholderFields(itemToUpdate, LanguageCode.EN_US,
                new FieldsWithPlaceholdersOptions(issueId));

            jiraIssue = _jiraClient.CreateIssue(selectedProject.Key);
            jiraIssue.Type = selectedIssueType;
            // A priority id with no match leaves Priority null.
            jiraIssue.Priority = issuePriorities.FirstOrDefault(x => x.Id == @params.IssuePriorityId);
            jiraIssue.Summary = itemToUpdate.Subject;
            jiraIssue.Description = itemToUpdate.Contents;
            // Replaces each HTML image with "PELBEFEN_IMG_START:<name>:PELBEFEN_IMG_END", where
            // name is the last path segment of src without "cid:". For example, "cid:foo/bar.png"
            // becomes "PELBEFEN_IMG_START:bar.png:PELBEFEN_IMG_END".
            jiraIssue.Description = jiraIssue.Description.StripHtmlAndTryReplaceImages(node =>
            {
                const string startMarker = "PELBEFEN_IMG_START:";
                var src = node.Attributes["src"]?.Value?.Replace("cid:", "").Split('/').LastOrDefault() ?? "bad image";
                return $"{startMarker}{src}:PELBEFEN_IMG_END";
            });

            // On Server, the assignee and reporter are set directly on the new issue. On Cloud,
            // the issue is never assigned here, and the reporter is changed through REST after the
            // save.
            if (!_isCloud)
            {
                assigned = !string.IsNullOrEmpty(@params.AssgineeId);
                jiraIssue.Assignee = assigned ? @params.AssgineeId : null;
                jiraIssue.Reporter = @params.ReporterId;
            }

            // The Tempo account custom-field id comes from configuration, and the field is filled
            // only when both that id and the user's Tempo id are non-empty.
            var tempoPluginKey = await _context.Configuration.GetValueByKey(ConfigurationKey.JiraTempoAccountFieldId);
            if (!string.IsNullOrEmpty(tempoPluginKey) && !string.IsNullOrEmpty(@params.JiraTempoUserId))
            {
                jiraIssue.CustomFields.AddById(tempoPluginKey, @params.JiraTempoUserId);
            }

            // A null list skips the component lookup entirely, and component ids that are not in
            // the project are skipped without error.
            if (@params.ComponentIds != null)
            {
                var projectComponents = await _jiraClient.Components.GetComponentsAsync(selectedProject.Key);
                foreach (var componentId in @params.ComponentIds)
                {
                    var component = projectComponents.FirstOrDefault(c => c.Id == componentId);
                    if (component != null)
                    {
                        jiraIssue.Components.Add(component);
                    }
                }
            }

            // This first save creates the issue in Jira and gives it the Key that the remote link
            // and the reporter change use afterwards.
            await jiraIssue.SaveChangesAsync();

            if (!@params.RemoteLinkIsNullOrEmpty())
            {
                await jiraIssue.AddRemoteLinkAsync(@params.RemoteLink!, @params.RemoteLinkTitle);
                await jiraIssue.SaveChangesAsync();
            }

            if (_isCloud && !string.IsNullOrEmpty(@params.ReporterId))
            {
                // The boolean result is ignored, so a failed reporter change still returns the
                // issue as created with no error.
                await ChangeReporterAsync(jiraIssue.Key!.Value, @params.ReporterId);
            }

            return (jiraIssue, assigned, null);
        }
        catch (Exception ex)
        {
            LogError(ex.ToString());
            return (null, false, ex);
        }
    }

    /// <summary>
    /// Any failure, including an issue that does not exist, is logged and returns null, so callers
    /// cannot tell "missing" from "error".
    /// </summary>
    public async Task<Issue?> GetAsync(string issueKey)
    {
        try
        {
            var sdk = await GetSdkClientAsync();
            return await sdk.Issues.GetIssueAsync(issueKey);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "[JiraIssueService] Error while getting issue {IssueKey}", issueKey);
            return null;
        }
    }

    /// <summary>
    /// Returns an empty sequence on any failure.
    /// </summary>
    public async Task<IEnumerable<Comment>> GetCommentsAsync(string issueKey)
    {
        try
        {
            var sdk = await GetSdkClientAsync();
            return await sdk.Issues.GetCommentsAsync(issueKey);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "[JiraIssueService] Error fetching comments for issue {IssueKey}", issueKey);
            return [];
        }
    }

    /// <summary>
    /// Labels are applied through the SDK and the issue is then saved. Any failure, including a
    /// missing issue, is logged and returns false.
    /// </summary>
    public async Task<bool> SetLabelsAsync(string issueKey, params string[] labels)
    {
        try
        {
            var issue = await GetAsync(issueKey) ?? throw new Exception($"Issue {issueKey} not found.");
            await issue.SetLabelsAsync(labels);
            await issue.SaveChangesAsync();
            return true;
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "[JiraIssueService] Failed setting labels for {IssueKey}", issueKey);
            return false;
        }
    }

    /// <summary>
    /// On Cloud this sends a PUT to .../issue/{key}/assignee with {accountId}. On Server it sends a
    /// PUT to the issue itself, using the same value as the assignee name. For example, "ABC-1" and
    /// "u1" on Server give PUT /rest/api/latest/issue/ABC-1 with
    /// {"fields":{"assignee":{"name":"u1"}}}.
    /// </summary>
    public async Task<bool> AssignAsync(string issueKey, string accountId)
    {
        try
        {
            using var client = await _clientFactory.CreateHttpClientAsync();
            var uri = $"/rest/api/latest/issue/{issueKey}/assignee";
            object body = new { accountId };

            if (!_isCloud)
            {
                body = new { fields = new { assignee = new { name = accountId } } };
                uri = $"/rest/api/latest/issue/{issueKey}";
            }

            var response = await client.PutAsJsonAsync(uri, body);

            // A non-success status is logged together with the response body and returned as
            // false, not thrown.
            if (!response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                _logger.LogWarning(
                    "[JiraIssueService] Failed to assign user {AccountId} to {IssueKey}: {Status} {Body}",
                    accountId, issueKey, response.StatusCode, content);
            }

            return response.IsSuccessStatusCode;
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "[JiraIssueService] Error assigning user to issue {IssueKey}", issueKey);
            return false;
        }
    }

    /// <summary>
    /// Both deployments send a PUT to the issue endpoint, and only the reporter key differs:
    /// accountId on Cloud, name on Server. The whole response is logged, and the method returns
    /// whether the status was a success.
    /// </summary>
    public async Task<bool> ChangeReporterAsync(string issueId, string accountId)
    {
        try
        {
            using var client = await _clientFactory.CreateHttpClientAsync();
            object body = new { fields = new { reporter = new { accountId } } };
            if (!_isCloud)
                body = new { fields = new { reporter = new { name = accountId } } };
            var uri = $"/rest/api/latest/issue/{issueId}";
            var response = await client.PutAsJsonAsync(uri, body);
            _logger.LogInformation("[ChangeReporterAsync] " + response.ToString());
            return response.IsSuccessStatusCode;
        }
        catch (Exception ex)
        {
            _logger.LogError(ex.ToString());
            return false;
        }
    }

    public async Task<byte[]> DownloadAttachmentAsync(string attachmentId)
    {
        try
        {
            var sdk = await GetSdkClientAsync();
            // The download URL is built from the SDK client's base Url, and the call runs
            // synchronously. Failure returns an empty array, which looks the same as an empty
            // file.
            return sdk.RestClient.DownloadData($"{sdk.Url}/secure/attachment/{attachmentId}");
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "[JiraIssueService] Failed to download attachment {AttachmentId}", attachmentId);
            return [];
        }
    }

    /// <summary>
    /// Uploads the files, then maps each FileResource.Id to the Jira attachment's id and name,
    /// matching them by file name. Exceptions propagate, including a null issue when GetAsync
    /// fails.
    /// </summary>
    public async Task<Dictionary<Guid, (string attachmentId, string attachmentName)>> UploadAttachmentsAsync(
        string issueId, List<FileResource> files)
    {
        Issue jiraIssue = (await GetAsync(issueId))!;
        await jiraIssue.AddAttachmentAsync(files.ConvertAll(x => new UploadAttachmentInfo(x.Name, x.Content)).ToArray());

        // The map covers every attachment on the issue, including older ones, so duplicate file
        // names make ToDictionary throw. For example, a file "a.png" with Id G1, stored as
        // attachment "10001", gives res[G1] = ("10001", "a.png").
        var createdIds = (await jiraIssue.GetAttachmentsAsync()).ToDictionary(x => x.FileName,
            y => (attachmentId: y.Id, attachmentName: y.FileName));
        var res = new Dictionary<Guid, (string attachmentId, string attachmentName)>();
        foreach (var file in files)
            res[file.Id] = (createdIds[file.Name].attachmentId, createdIds[file.Name].attachmentName);
        return res;
    }

    /// <summary>
    /// GetJiraData returns null when a request fails; the ! only silences the compiler warning, so
    /// callers can still receive null.
    /// </summary>
    public Task<IEnumerable<JiraStatusDto>> GetStatuses(CancellationToken token = default)
    {
        return GetJiraData<IEnumerable<JiraStatusDto>>("status", token)!;
    }

    public Task<IEnumerable<JiraPriorityDto>> GetPriorities(CancellationToken token = default)
    {
        return GetJiraData<IEnumerable<JiraPriorityDto>>("priority", token)!;
    }

    /// <summary>
    /// Reads the create-screen field metadata for one project and issue type, collected across
    /// pages.
    /// </summary>
    public Task<List<Models.Meta.JiraField>> GetFields(string projectKey, string issueTypeId,
        CancellationToken token = default)
    {
        return GetPaginatedData<Models.Meta.JiraField>($"issue/createmeta/{projectKey}/issuetypes/{issueTypeId}",
            token);
    }

    /// <summary>
    /// The uri is relative to /rest/api/latest/. Failed statuses, cancellation and other errors are
    /// logged and return null. The client is created outside the try block, so a credentials error
    /// from the factory propagates to the caller.
    /// </summary>
    private async Task<T?> GetJiraData<T>(string uri, CancellationToken token = default) where T : class
    {
        using var client = await _clientFactory.CreateHttpClientAsync();

        try
        {
            var url = $"/rest/api/latest/{uri}";
            var response = await client.GetAsync(url, token);
            if (!response.IsSuccessStatusCode)
            {
                LogError($"Error fetching data: {response.StatusCode} - " + await response.Content.ReadAsStringAsync());
                return null;
            }

            string responseBody = await response.Content.ReadAsStringAsync();
            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(responseBody);
        }
        catch (OperationCanceledException)
        {
            LogError("Fetching Jira data was cancelled.");
            return null;
        }
        catch (Exception e)
        {
            LogError($"Error fetching Jira data: " + e.Message);
            return null;
        }
    }

    /// <summary>
    /// Requests pages of 50 starting at startAt, and advances startAt by the number of items
    /// actually received. It stops at an empty page, a failed request or the 10000 cap. For
    /// example, 120 items are fetched at offsets 0 (50), 50 (50), 100 (20), and the request at 120
    /// returns nothing, giving 120 items.
    /// </summary>
    private async Task<List<T>> GetPaginatedData<T>(string endpoint, CancellationToken token = default)
    {
        var result = new List<T>();
        int startAt = 0;

        using var client = await _clientFactory.CreateHttpClientAsync();

        // The cap is checked only after a whole page is added, so the count can go past 10000 by
        // less than one page.
        const int maxLimit = 10000;

        do
        {
            // For example, the first request for a project "P" and issue type "1" is
            // "issue/createmeta/P/issuetypes/1?startAt=0&maxResults=50".
            var url = (endpoint ?? "").AppendQueryParam([$"startAt={startAt}", $"maxResults={50}"]);
            var response = await GetJiraData<JiraResponse<T>>(url, token);
            if (response is null || !response.Items.Any()) break;

            result.AddRange(response.Items);
            startAt += response.Items.Count;

            if (result.Count >= maxLimit) break;
        } while (true);

        return result;
    }

    private void LogError(string message)
    {
        _logger.LogError("[JiraIssueService] " + message);
    }

    private void LogInformation(string message)
    {
        _logger.LogInformation("[JiraIssueService] " + message);
    }

    private void LogDebug(string message)
    {
        _logger.LogDebug("[JiraIssueService] " + message);
    }

    /// <summary>
    /// Creates the SDK client on first use, so the read methods work without Initialize; in that
    /// case _isCloud stays false.
    /// </summary>
    private async Task<Atlassian.Jira.Jira> GetSdkClientAsync()
    {
        return _jiraClient ??= await _clientFactory.CreateSdkClientAsync();
    }
}
