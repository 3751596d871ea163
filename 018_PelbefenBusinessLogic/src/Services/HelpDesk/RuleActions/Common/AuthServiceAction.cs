using System.Net.Http.Json;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common.Dtos;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;

/// <summary>
/// Signs in to another Pelbefen instance (POST api/core/sessions with tenant, user name and
/// password) for rule actions that call its API. With disableSsl the server certificate is not
/// checked.
/// </summary>
public partial class AuthServiceAction
{
    private readonly IHttpClientFactory clientFactory;
    private readonly bool disableSsl;

    public AuthServiceAction(IHttpClientFactory clientFactory, bool disableSsl)
    {
        this.clientFactory = clientFactory;
        this.disableSsl = disableSsl;
    }

    /// <summary>
    /// The sign-in answer; throws when the instance refuses the credentials or answers with an
    /// error, so callers never go on without a token.
    /// </summary>
    public async Task<PelbefenLoginActionResponseDto> SendPelbefenAsync(string instanceUrl, PelbefenLoginActionRequestDto request)
    {
        using HttpClient client = CreateClient();
        client.BaseAddress = new Uri(instanceUrl.TrimEnd('/') + "/");

        using HttpResponseMessage response = await client.PostAsJsonAsync("api/core/sessions", new
        {
            request.DralaDexId,
            request.Username,
            request.Password
        });
        string body = await response.Content.ReadAsStringAsync();
        if (!response.IsSuccessStatusCode)
        {
            throw new HttpRequestException($"Pelbefen sign-in at {instanceUrl} failed ({(int)response.StatusCode}): {body}");
        }

        var result = JsonConvert.DeserializeObject<PelbefenLoginActionResponseDto>(body);
        if (result == null || !result.IsSuccess || string.IsNullOrEmpty(result.AuthenticationToken))
        {
            string reason = result?.Need2FACode == true ? "a two-factor code is required"
                : result?.TooManyAttempts == true ? "too many attempts"
                : "the credentials were refused";
            throw new UnauthorizedAccessException($"Pelbefen sign-in at {instanceUrl} failed: {reason}.");
        }

        return result;
    }

    private HttpClient CreateClient()
    {
        if (disableSsl)
        {
            var handler = new HttpClientHandler
            {
                ServerCertificateCustomValidationCallback = (sender, certificate, chain, sslPolicyErrors) => true
            };
            return new HttpClient(handler, disposeHandler: true);
        }

        return clientFactory.CreateClient();
    }
}
