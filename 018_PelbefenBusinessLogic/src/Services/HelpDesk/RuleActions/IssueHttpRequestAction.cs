/*
 * Defines an issue rule action that sends a configurable HTTP request, together with its
 * parameter, header and credential types and the exception raised for non-success responses.
 * AddToQueueAsync fills placeholders in the URL and body for the issue and stores a
 * HttpRequestActionQueue row with serialized headers and credentials. DoActionAsync and
 * DoActionWithResultAsync both run SendRequest. SendRequest checks the target, builds an
 * HttpClient with headers, credentials and timeout, sends the request with the chosen method,
 * records the status and returns the body, throwing HttpRequestActionStatusException when the
 * status is not a success.
 */
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common.Dtos;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using System.Net.Http.Headers;
using System.Text;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

/// <summary>
/// Represents an exception raised when an HTTP request action receives a non-success response.
/// </summary>
public class HttpRequestActionStatusException : Exception
{
    /// <summary>
    /// Gets the HTTP status code returned by the remote endpoint.
    /// </summary>
    public int StatusCode { get; }

    /// <summary>
    /// Gets the response body returned by the remote endpoint.
    /// </summary>
    public string? ResponseBody { get; }

    /// <summary>
    /// Initializes a new instance of <see cref="HttpRequestActionStatusException"/>.
    /// </summary>
    public HttpRequestActionStatusException(int statusCode, string? responseBody)
        : base($"HTTP request returned non-success status {statusCode}")
        {
            StatusCode = statusCode;
            ResponseBody = responseBody;
        }
}
/// <summary>
/// Holds credentials for every supported auth type. SendRequest reads only the set chosen by
/// AuthorizationType.
/// </summary>
public class AuthorizationParameters
{
    public string BearerToken { get; set; }
    public string BasicAuthUsername { get; set; }
    public string BasicAuthPassword { get; set; }
    public WebconAuthenticationParams WebconAuthenticationParams { get; set; }
    public PelbefenAuthenticationParams PelbefenAuthenticationParams { get; set; }
}
/// <summary>
/// Each pair is added to the client's default request headers without format validation.
/// </summary>
public class HeaderValue
{
    public string Key {get;set;}
    public string Value {get;set;}
}

public class WebconAuthenticationParams
{
    public string ClientSecret { get; set; }
    public string ClientId { get; set; }
    public string AuthenticationUrl { get; set; }
    public string Scope { get; set; }
}

public class PelbefenAuthenticationParams
{
    public string Username { get; set; }
    public string Password { get; set; }
    public string InstanceUrl { get; set; }
    public Guid? DralaDexId { get; set; }
    public string EncryptedPassword { get; set; }
    /// <summary>
    /// Decrypts EncryptedPassword, not Password. SendRequest sends this decrypted value when
    /// logging in to a Pelbefen instance.
    /// </summary>
    public string DecryptPassword()
    {
        return Pelbefen.Shared.Cryptography.SecretCryptography.Decrypt(EncryptedPassword);
    }
}

public class IssueHttpRequestActionParams : AuthorizationParameters
{
    public string RequestUrl { get; set; }
    public string Contents { get; set; }
    /// <summary>
    /// Cast to HttpMethodType when sending. Any value other than Post, Put, Get, Delete or Patch
    /// throws NotSupportedException.
    /// </summary>
    public int HttpRequestMethod { get; set; }
    /// <summary>
    /// A value of 0 leaves the HttpClient's own default timeout in place.
    /// </summary>
    public int RequestTimeoutSeconds { get; set; } = 100;
    public List<HeaderValue> Headers { get; set; }
    public HttpRequestAuthType AuthorizationType { get; set; }
    public bool DisableSSL { get; set; }
    /// <summary>
    /// RetryOnError, RetryIntervalSeconds and MaxRetryCount are only copied into the queue row
    /// here.
    /// </summary>
    public bool RetryOnError { get; set; }
    public int RetryIntervalSeconds { get; set; }
    public int MaxRetryCount { get; set; }
    /// <summary>
    /// Copies only the credential members into a plain AuthorizationParameters, so the serialized
    /// queue column leaves out the URL, body and headers.
    /// </summary>
    public AuthorizationParameters ConvertToAuthParams()
    {
        return new AuthorizationParameters
        {
            BearerToken = BearerToken,
            BasicAuthUsername = BasicAuthUsername,
            BasicAuthPassword = BasicAuthPassword,
            WebconAuthenticationParams = WebconAuthenticationParams,
            PelbefenAuthenticationParams = PelbefenAuthenticationParams,
        };
    }
}

public partial class IssueHttpRequestAction : IssueAction, IRuleAction<string>
{
    private readonly IHttpClientFactory clientFactory;
    private readonly ILogger logger;
    /// <summary>
    /// The server's listening addresses are used to reject requests that would loop back to this
    /// same application. clientFactory supplies both the request client and the clients of the auth
    /// services.
    /// </summary>
    private readonly IServer server;
    private readonly IServiceProvider serviceProvider;
    /// <summary>
    /// Set only once a response arrives. It stays at its previous value if the request throws
    /// before that.
    /// </summary>
    public int ResponseStatusCode { get; private set; }
    public int RetryCount { get; set; } = 0;
    /// <summary>
    /// Hides the base member with the typed parameters that this action reads.
    /// </summary>
    protected new IssueHttpRequestActionParams _params { get; private set; }
    public bool IsQueuable { get; set; }
    /// <summary>
    /// Stored on the queue row as NodeId; it is null when the action does not belong to a workflow
    /// node.
    /// </summary>
    public Guid? workflowNodeId { get; set; } = null;

    public async Task AddToQueueAsync()
    {
        // ruleActionId must have a value and its definition must exist; otherwise .Value or First
        // throws.
        var rule = (await context.RuleActionDefinitionRepository.GetAsNoTrackingAsync(ruleActionId.Value)).Data.First();
        // Placeholders in the URL and body are resolved now for issueId, in EN_US, with an empty
        // subject and recipient and no attachments. The row therefore stores the resolved text,
        // not the templates.
        var issueHttpRequestActionQueue = new HttpRequestActionQueue()
        {
            Id = Guid.NewGuid(),
            IssueId = issueId,
            Name = rule.Name,
            Status = (int)ActionExecutionStatusEnum.Scheduled,
            CreatedDate = DateTime.UtcNow,
            RequestUrl = (await ReplacePlaceholderFields(new FieldsWithPlaceholders { Contents = _params.RequestUrl, Subject = "", To = "", IncludeAttachments = IssueAttachmentType.None },LanguageCode.EN_US, new FieldsWithPlaceholdersOptions(issueId))).Contents ?? string.Empty,
            Content = (await ReplacePlaceholderFields(new FieldsWithPlaceholders { Contents = _params.Contents ?? String.Empty, Subject = "", To = "", IncludeAttachments = IssueAttachmentType.None },LanguageCode.EN_US, new FieldsWithPlaceholdersOptions(issueId))).Contents ?? string.Empty,
            DisableSSL = _params.DisableSSL,
            HttpMethodType = (HttpMethodType)_params.HttpRequestMethod,
            AuthorizationType = _params.AuthorizationType,
            Headers = Newtonsoft.Json.JsonConvert.SerializeObject(_params.Headers),
            AuthorizationParameters = Newtonsoft.Json.JsonConvert.SerializeObject(_params.ConvertToAuthParams()),
            RuleDefinitionId = ruleId,
            NodeId = workflowNodeId,
            RetryOnError = _params.RetryOnError,
            RequestTimeoutSeconds= _params.RequestTimeoutSeconds,
            RetryIntervalSeconds = _params.RetryIntervalSeconds,
            MaxRetryCount = _params.MaxRetryCount,
        };

        await context.HttpRequestActionQueueRepository.AddAsync(issueHttpRequestActionQueue);
        // The row is saved right away with Scheduled status.
        await context.CommitAsync();
    }

    public Task DoActionAsync()
    {
        return SendRequest();
    }

    public Task<string> DoActionWithResultAsync()
    {
        return SendRequest();
    }
    /// <summary>
    /// Every call builds its own HttpClient and credentials, so no headers or tokens carry over
    /// between calls.
    /// </summary>
    private async Task<string> SendRequest()
    {
        // The URL must be absolute; a relative or malformed URL makes the Uri constructor throw
        // UriFormatException.
        var requestUrl = new Uri(_params.RequestUrl);
        if (requestUrl.IsLoopback && server.Features.Get<Microsoft.AspNetCore.Hosting.Server.Features.IServerAddressesFeature>().Addresses.Any(a => new Uri(a).Port == requestUrl.Port))
        {
            throw new Exception($"[HttpRequestAction] Not allowed to call Pelbefen from HttpRequestAction ({requestUrl})");
        }
        if (requestUrl.Scheme != Uri.UriSchemeHttp && requestUrl.Scheme != Uri.UriSchemeHttps)
        {
            throw new Exception($"[HttpRequestAction] Not allowed to execute HTTP request for scheme '{ requestUrl.Scheme }'");
        }

        
        // client config
        var httpClient = clientFactory.CreateClient();
        // With DisableSSL, the factory client is replaced by a new HttpClient whose handler
        // accepts any server certificate. The same flag is also passed to the auth services.
        if (_params.DisableSSL)
        {
            var httpClientHandler = new HttpClientHandler()
            {
                ServerCertificateCustomValidationCallback = (sender, certificate, chain, sslPolicyErrors) => true
            };
            httpClient = new HttpClient(httpClientHandler);
        }
        // BaseAddress is the full URL. Each request below passes a null relative URI, so it goes
        // to BaseAddress itself.
        httpClient.BaseAddress = requestUrl;
        httpClient.DefaultRequestHeaders.Accept.Clear();
        httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

        // headers
        foreach (var h in _params.Headers ?? new List<HeaderValue>())
        { 
            // TryAddWithoutValidation returns false rather than throwing when a header cannot be
            // set on the request. A Content-Type entry, for instance, is dropped, because the body
            // sets its own content type.
            httpClient.DefaultRequestHeaders.TryAddWithoutValidation(h.Key, h.Value);
        }
        
        // credentials
        StringContent? content = null;
        // Only one of these branches runs, because AuthorizationType holds a single value.
        if (_params.AuthorizationType == HttpRequestAuthType.Basic)
        {
            var username = _params.BasicAuthUsername ?? "";
            var password = _params.BasicAuthPassword ?? "";
            var authHeader = username + ":" + password;
            // For example, "alice" and "secret" become "alice:secret", which encodes to
            // "YWxpY2U6c2VjcmV0". If both are null, ":" is encoded.
            var encodedAuthHeader = Convert.ToBase64String(Encoding.UTF8.GetBytes(authHeader));
            httpClient.DefaultRequestHeaders.Add("Authorization", $"Basic {encodedAuthHeader}");
        }
        if (_params.AuthorizationType == HttpRequestAuthType.Bearer)
        {
            // A null token is sent as "Bearer " followed by nothing.
            var token = _params.BearerToken ?? "";
            httpClient.DefaultRequestHeaders.Add("Authorization", $"Bearer {token}");
        }
        if (_params.AuthorizationType == HttpRequestAuthType.Webcon)
        {
            var authService = new AuthServiceAction(clientFactory, _params.DisableSSL);
            // A token is requested from the configured authentication URL using the client id,
            // secret and scope. Its Token value becomes the bearer token for this request.
            var tokenResponse = await authService.SendWebconAsync(_params.WebconAuthenticationParams.AuthenticationUrl, _params.WebconAuthenticationParams.ClientSecret,
                       _params.WebconAuthenticationParams.ClientId, _params.WebconAuthenticationParams.Scope);
            httpClient.DefaultRequestHeaders.Add("Authorization", $"Bearer {tokenResponse.Token}");
        }
        if (_params.AuthorizationType == HttpRequestAuthType.Pelbefen)
        {
            var pelbefenAuthParams = _params.PelbefenAuthenticationParams;
            var authService = new AuthServiceAction(clientFactory, _params.DisableSSL);
            if (!pelbefenAuthParams.DralaDexId.HasValue && !Guid.TryParse(pelbefenAuthParams.DralaDexId.ToString(), out _))
            {
                throw new Exception($"[HttpRequestAction] DralaDexId must be a GUID");
            }
            // The DralaDexId value, username and decrypted password are posted to InstanceUrl. The
            // returned AuthenticationToken is sent as the bearer token.
            var tokenResponse = await authService.SendPelbefenAsync(pelbefenAuthParams.InstanceUrl, new PelbefenLoginActionRequestDto(pelbefenAuthParams.DralaDexId.Value, pelbefenAuthParams.Username, pelbefenAuthParams.DecryptPassword()));
            httpClient.DefaultRequestHeaders.Add("Authorization", $"Bearer {tokenResponse.AuthenticationToken}");
        }

        // request url
        httpClient.BaseAddress = new Uri(_params.RequestUrl);

        // request timeout
        if (_params.RequestTimeoutSeconds != default)
        {
            // The timeout is set before any request is sent, which HttpClient requires. A negative
            // value throws ArgumentOutOfRangeException.
            httpClient.Timeout = TimeSpan.FromSeconds(_params.RequestTimeoutSeconds);
        }

        // request body
        content = new StringContent(_params.Contents ?? string.Empty, Encoding.UTF8, "application/json");
        string responseBody = string.Empty;
        // request
        try
        {

            var httpMethod = (HttpMethodType)_params.HttpRequestMethod;
            // The (string?) cast selects the string overload, so the request goes to BaseAddress.
            // GET and DELETE carry no body, so content is not used for them.
            HttpResponseMessage result = httpMethod switch
            {
                HttpMethodType.Post => await httpClient.PostAsync((string?)null, content),
                HttpMethodType.Put => await httpClient.PutAsync((string?)null, content),
                HttpMethodType.Get => await httpClient.GetAsync((string?)null),
                HttpMethodType.Delete => await httpClient.DeleteAsync((string?)null),
                HttpMethodType.Patch => await httpClient.PatchAsync((string?)null, content),
                _ => throw new NotSupportedException($"Unsupported HTTP method: {httpMethod}")
            };
            // Logs the body at Error level for a failure status and at Information level
            // otherwise. The response was buffered by the send call, so the body can be read again
            // below.
            async Task LookForUnsuccessfulRequest(HttpResponseMessage message)
            {
                if (!message.IsSuccessStatusCode)
                {
                    var resp = await message.Content.ReadAsStringAsync();
                    logger.LogError($"Not successful http response in http action: {message.StatusCode} - {resp}");
                }
                else
                {
                    var resp = await message.Content.ReadAsStringAsync();
                    logger.LogInformation($"Http action ended with response: {message.StatusCode} - {resp}");
                }
            }
            await LookForUnsuccessfulRequest(result);
            // The status is recorded before the success check, so callers can still read it when
            // the exception below is thrown.
            ResponseStatusCode = (int)result.StatusCode;
            responseBody = await result.Content.ReadAsStringAsync();

            if (!result.IsSuccessStatusCode)
            {
                // For example, a 404 response with body "not found" yields an exception with
                // StatusCode 404 and ResponseBody "not found".
                throw new HttpRequestActionStatusException((int)result.StatusCode, responseBody);
            }
        }
        catch (HttpRequestActionStatusException)
        {
            // Rethrown unchanged so the general handler below does not log it a second time.
            throw;
        }
        catch (System.Exception ex)
        {
            // Covers transport failures and timeouts; HttpClient reports a timeout as
            // TaskCanceledException. Failures in the token requests happen before this try block,
            // so they are not logged here.
            logger.LogError(ex, "Problem during http request action");
            throw ex;
        }

        // Returns the raw response body, which is an empty string when the response has no
        // content.
        return responseBody;
    }
}
