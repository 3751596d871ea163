using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;

public partial class AuthServiceAction
{
    /// <summary>
    /// Gets an access token from a WEBCON BPS instance with the OAuth 2 client-credentials grant
    /// (form POST of client id, secret and scope to the authentication URL); throws when the
    /// instance refuses, so callers never go on without a token.
    /// </summary>
    public async Task<WebconTokenActionResponseDto> SendWebconAsync(string authenticationUrl, string clientSecret, string clientId, string scope)
    {
        using HttpClient client = CreateClient();
        var form = new Dictionary<string, string>
        {
            ["grant_type"] = "client_credentials",
            ["client_id"] = clientId ?? string.Empty,
            ["client_secret"] = clientSecret ?? string.Empty,
        };
        if (!string.IsNullOrEmpty(scope))
        {
            form["scope"] = scope;
        }

        using HttpResponseMessage response = await client.PostAsync(authenticationUrl, new FormUrlEncodedContent(form));
        string body = await response.Content.ReadAsStringAsync();
        if (!response.IsSuccessStatusCode)
        {
            throw new HttpRequestException($"WEBCON sign-in at {authenticationUrl} failed ({(int)response.StatusCode}): {body}");
        }

        var result = JsonConvert.DeserializeObject<WebconTokenActionResponseDto>(body);
        if (result == null || string.IsNullOrEmpty(result.Token))
        {
            throw new UnauthorizedAccessException($"WEBCON sign-in at {authenticationUrl} returned no access token.");
        }

        return result;
    }
}

/// <summary>
/// The token answer of an OAuth 2 token endpoint.
/// </summary>
public class WebconTokenActionResponseDto
{
    [JsonProperty("access_token")]
    public string Token { get; set; }

    [JsonProperty("token_type")]
    public string TokenType { get; set; }

    [JsonProperty("expires_in")]
    public int? ExpiresIn { get; set; }
}
