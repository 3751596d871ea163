/*
 * Sends a result for an issue to an external service in two steps: a login POST that must return a
 * SessionID, then a run POST carrying that session, the ticket number and the configured Result.
 * AddToQueueAsync does not call the service. It stores the two requests as linked
 * HttpRequestActionQueue rows for later execution. DoActionWithResultAsync makes both calls at
 * once and reports the outcome as "OK" or "FAILED". Both paths take the ticket number from the
 * issue's external key, which must parse as an int.
 */
using System.Net.Http.Json;
using System.Text.Json.Serialization;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

/// <summary>
/// Settings shared by both paths. The retry, timeout and status fields are only copied onto queued
/// rows; DoActionWithResultAsync reads just BaseAddress, the credentials and Result.
/// </summary>
public record BrivolorRunActionParams(
    string BaseAddress,
    string UserLogin,
    string Password,
    string Result,
    bool RetryOnError,
    int RequestTimeoutSeconds,
    int RetryIntervalSeconds,
    int MaxRetryCount,
    List<int>? RetryForStatuses);

public class BrivolorRunAction : IssueAction, IRuleAction<string>, IRuleAction
{
    private BrivolorRunActionParams _params;
    private readonly Pelbefen.BusinessLogic.Common.Services.ICallingUserService _userService;
    private readonly IServiceProvider _serviceProvider;

    public bool IsQueuable { get; set; } = true;

    public BrivolorRunAction(
        Guid issueId,
        BrivolorRunActionParams @params,
        DAOContext context,
        Pelbefen.BusinessLogic.Common.Services.ICallingUserService userService,
        IServiceProvider serviceProvider,
        Guid? actionId = null,
        Guid? ruleId = null,
        Guid? workflowNodeId = null) : base(issueId, actionId, ruleId, workflowNodeId, context)
    {
        _params = @params;
        _userService = userService;
        _serviceProvider = serviceProvider;
    }

    public async Task AddToQueueAsync()
    {
        // Throws if ruleActionId is null or no definition is found. The definition's Name prefixes
        // both queued rows, e.g. "Close ticket - Login".
        var definitionResult = await context.RuleActionDefinitionRepository.GetAsNoTrackingAsync(ruleActionId!.Value);
        var definition = definitionResult.Data.First();

        var externalKey = await context.IssueRepository.GetIssueExternalKey(issueId);
        // An unparsable key such as "ABC-12" throws here, whereas the direct path logs it and
        // returns "FAILED".
        var parsedId = int.TryParse(externalKey, out var ticketId);

        if (!parsedId)
            throw new InvalidOperationException(
                $"Invalid external key '{externalKey}' for IssueId={issueId}");

        // Login row, with ParentId null. The run row below points at this one through its
        // ParentId.
        var parentAction = new HttpRequestActionQueue()
        {
            Id = Guid.NewGuid(),
            IssueId = issueId,
            ParentId = null,
            Name = definition.Name + " - Login",
            Status = (int)ActionExecutionStatusEnum.Scheduled,
            CreatedDate = DateTime.UtcNow,
            RequestUrl = _params.BaseAddress + "?Action=Login",
            Content = JsonConvert.SerializeObject(new LoginRequest
            {
                UserLogin = _params.UserLogin,
                Password = _params.Password
            }),
            DisableSSL = false,
            HttpMethodType = HttpMethodType.Post,
            AuthorizationType = HttpRequestAuthType.NoAuth,
            Headers = "[]",
            AuthorizationParameters = null,
            RuleDefinitionId = ruleId,
            NodeId = workflowNodeId,
            RetryOnError = _params.RetryOnError,
            RequestTimeoutSeconds = _params.RequestTimeoutSeconds,
            RetryIntervalSeconds = _params.RetryIntervalSeconds,
            MaxRetryCount = _params.MaxRetryCount,
            RetryForStatuses = string.Join(',', (_params.RetryForStatuses ?? []).Select(x => x.ToString()))
        };

        var action = new HttpRequestActionQueue()
        {
            Id = Guid.NewGuid(),
            IssueId = issueId,
            ParentId = parentAction.Id,
            Name = definition.Name + " - Run",
            Status = (int)ActionExecutionStatusEnum.Scheduled,
            CreatedDate = DateTime.UtcNow,
            RequestUrl = _params.BaseAddress + "?Action=Run",
            Content = JsonConvert.SerializeObject(new RunRequest
            {
                SessionID = "{{parent.SessionID}}",
                TicketID = ticketId,
                Result = _params.Result
            }),
            DisableSSL = false,
            HttpMethodType = HttpMethodType.Post,
            AuthorizationType = HttpRequestAuthType.NoAuth,
            Headers = "[]",
            AuthorizationParameters = null,
            RuleDefinitionId = ruleId,
            NodeId = workflowNodeId,
            RetryOnError = _params.RetryOnError,
            RequestTimeoutSeconds = _params.RequestTimeoutSeconds,
            RetryIntervalSeconds = _params.RetryIntervalSeconds,
            MaxRetryCount = _params.MaxRetryCount,
            RetryForStatuses = string.Join(',', (_params.RetryForStatuses ?? []).Select(x => x.ToString()))
        };

        // The parent row is added before the child, and both are added before the single
        // CommitAsync call.
        await context.HttpRequestActionQueueRepository.AddAsync(parentAction);
        await context.HttpRequestActionQueueRepository.AddAsync(action);
        await context.CommitAsync();
    }

    public async Task<string> DoActionWithResultAsync()
    {
        var logger = _serviceProvider.GetRequiredService<ILogger<BrivolorRunAction>>();

        logger.LogInformation("BrivolorRunAction started for IssueId={IssueId}, Result={Result}",
            issueId, _params.Result);

        try
        {
            var httpClientFactory = _serviceProvider.GetRequiredService<IHttpClientFactory>();
            // A default client is used, so the timeout and retry settings from the parameters do
            // not apply on this path.
            var httpClient = httpClientFactory.CreateClient();

            var loginRequest = new LoginRequest
            {
                UserLogin = _params.UserLogin,
                Password = _params.Password
            };

            logger.LogDebug(
                "Brivolor login attempt for user {UserLogin} at {BaseAddress}",
                _params.UserLogin, _params.BaseAddress);

            // PostAsJsonAsync uses System.Text.Json, so the JsonPropertyName attributes decide the
            // request's keys.
            var loginResponse = await httpClient.PostAsJsonAsync(
                _params.BaseAddress + "?Action=Login", loginRequest);

            // A non-success status throws, which the catch below turns into "FAILED".
            loginResponse.EnsureSuccessStatusCode();

            var loginContent = await loginResponse.Content.ReadFromJsonAsync<LoginResponse>();

            // A missing body or an empty SessionID counts as a failed login. The thrown exception
            // is logged again by the catch, which then returns "FAILED".
            if (loginContent == null || string.IsNullOrEmpty(loginContent.SessionID))
            {
                logger.LogWarning(
                    "Brivolor login failed for user {UserLogin}, IssueId={IssueId} - no SessionID returned",
                    _params.UserLogin, issueId);
                throw new InvalidOperationException("Login failed");
            }

            logger.LogDebug(
                "Brivolor login succeeded for user {UserLogin}, IssueId={IssueId}",
                _params.UserLogin, issueId);

            // The key is read only after a successful login, so an invalid key still costs one
            // login request.
            var externalKey = await context.IssueRepository.GetIssueExternalKey(issueId);

            if (!int.TryParse(externalKey, out var ticketId))
            {
                logger.LogError(
                    "Brivolor run failed for IssueId={IssueId} - invalid external key '{ExternalKey}'",
                    issueId, externalKey);
                // Returns without throwing, so the catch block and its error log are skipped.
                return "FAILED";
            }

            var runRequest = new RunRequest
            {
                SessionID = loginContent.SessionID,
                TicketID = ticketId,
                Result = _params.Result
            };

            logger.LogDebug(
                "Brivolor run request for IssueId={IssueId}, TicketID={TicketID}, Result={Result}",
                issueId, ticketId, _params.Result);

            var runResponse = await httpClient.PostAsJsonAsync(
                _params.BaseAddress + "?Action=Run", runRequest);

            runResponse.EnsureSuccessStatusCode();

            logger.LogInformation(
                "BrivolorRunAction completed successfully for IssueId={IssueId}, TicketID={TicketID}",
                issueId, ticketId);

            return "OK";
        }
        catch (Exception ex)
        {
            // Every exception, including HTTP errors and the login failure above, ends here.
            // Callers get "FAILED" and never see the exception.
            logger.LogError(ex, "BrivolorRunAction failed for IssueId={IssueId}", issueId);
            return "FAILED";
        }
    }

    /// <summary>
    /// Request and response shapes used by both paths, JSON-serialized in the queued path and sent
    /// directly in the other.
    /// </summary>
    public class LoginRequest
    {
        [JsonPropertyName("UserLogin")]
        public string? UserLogin { get; set; }

        [JsonPropertyName("Password")]
        public string? Password { get; set; }
    }

    public class LoginResponse
    {
        [JsonPropertyName("SessionID")]
        public string? SessionID { get; set; }
    }

    public class RunRequest
    {
        [JsonPropertyName("SessionID")]
        public string? SessionID { get; set; }

        [JsonPropertyName("TicketID")]
        public int TicketID { get; set; }

        [JsonPropertyName("Result")]
        public string? Result { get; set; }
    }
}
