namespace Pelbefen.ExternalCommunication.GoogleApi;

using Flurl;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Auth.OAuth2.Flows;
using Google.Apis.Auth.OAuth2.Requests;
using Google.Apis.Auth.OAuth2.Responses;
using Google.Apis.Oauth2.v2;
using Google.Apis.Services;
using Google.Apis.Util;
using Newtonsoft.Json;
using Pelbefen.Shared.Credentials;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Base class for Google API services.
/// </summary>
public class GoogleService {
    protected readonly GoogleOAuthCredentialData credentials;


    public GoogleService(GoogleOAuthCredentialData credentials) {
        this.credentials = credentials;
    }

    /// <summary>
    /// Gets the email address of the authenticated user.
    /// </summary>
    /// <returns>The email address of the authenticated user, or null if credentials are not found.</returns>
    public async Task<string?> GetUserEmailAsync() {
        var credentials = GetCredentials();
        if (credentials != null) {
            var oauth2Service = new Oauth2Service(new BaseClientService.Initializer {
                HttpClientInitializer = credentials,
            });
            var userInfo = await oauth2Service.Userinfo.Get().ExecuteAsync();
            return userInfo.Email;
        }
        return null;
    }

    /// <summary>
    /// Retrieves Google OAuth credentials based on the provided credential source.
    /// </summary>
    /// <returns>The <see cref="UserCredential"/> object containing the credentials.</returns>
    public UserCredential? GetCredentials() {
        // AuthToken must hold a serialized TokenResponse. The null-forgiving operators mean a
        // missing credential object or token surfaces as an exception here, not as a null result.
        var token = JsonConvert.DeserializeObject<TokenResponse>(credentials!.AuthToken!);
        var authorizationCodeFlow = new GoogleAuthorizationCodeFlow(new GoogleAuthorizationCodeFlow.Initializer {
            ClientSecrets = new ClientSecrets {
                ClientId = credentials.ClientId!,
                ClientSecret = credentials.ClientSecret!
            }
        });
        // The fixed user id "user" is shared by every credential built here and in LoginAsync.
        var userFromSecretsFile = new UserCredential(authorizationCodeFlow, "user", token);
        return userFromSecretsFile;
    }

    public async Task<UserCredential?> RefreshTokenIfNeddedAsync() {
        var credentials = this.GetCredentials();
        // IsStale covers both an expired token and one that is near expiry.
        if (credentials != null && credentials.Token.IsStale) {
            // Expired! This automatically contacts Google using the RefreshToken
            // and overwrites your stored UserCredential parameters in memory.
            bool success = await credentials.RefreshTokenAsync(CancellationToken.None);
            // After a successful refresh the new token exists only in memory on this credential
            // and is not written back to the stored AuthToken.
            if (success) {
                return credentials;
            }
        }
        // Null covers both "token still valid" and "refresh failed", so callers cannot tell the
        // two apart from this value alone.
        return null;
    }


    /// <summary>
    /// Generates the Google login URL for OAuth 2.0 user authorization.
    /// </summary>
    /// <param name="redirectUrl">The redirect URL.</param>
    /// <param name="state">The state parameter.</param>
    /// <returns>The login URL.</returns>
    public static string GetLoginUrl(string redirectUrl, string clientId, string authScopes, string state) {

        // Build the URL string with its query parameters
        return "https://accounts.google.com/o/oauth2/auth"
        .SetQueryParams(new {
            client_id = clientId,
            redirect_uri = redirectUrl,
            response_type = "code",
            scope = authScopes,
            access_type = "offline",
            prompt = "consent",
            state = state
        });
    }
    /// <summary>
    /// Exchanges the authorization code for an access token.
    /// </summary>
    /// <param name="code">The authorization code.</param>
    /// <param name="scope">The scope.</param>
    /// <returns>The user credential.</returns>
    public static async Task<UserCredential?> LoginAsync(string code, string scope, string clientId, string clientSecret, string redirectUrl, HttpClient httpClient) {
        // The redirect URI must exactly match the one used in GetLoginUrl, or the code exchange is
        // rejected.
        var tokenRequest = new Google.Apis.Auth.OAuth2.Requests.AuthorizationCodeTokenRequest {
            ClientId = clientId,
            ClientSecret = clientSecret,
            Code = code,
            RedirectUri = redirectUrl
        };

        // Execute the HTTP exchange
        var response = await tokenRequest.ExecuteAsync(
            httpClient,
            "https://oauth2.googleapis.com/token",
            CancellationToken.None,
            Google.Apis.Util.SystemClock.Default
        );

        var accessToken = response.AccessToken;
        var refreshToken = response.RefreshToken;
        var authorizationCodeFlow = new GoogleAuthorizationCodeFlow(new GoogleAuthorizationCodeFlow.Initializer {
            ClientSecrets = new ClientSecrets {
                ClientId = clientId!,
                ClientSecret = clientSecret!
            }
        });
        // The whole token response, including any refresh token, becomes the credential's token.
        // It is the caller's job to persist it, for example as AuthToken.
        var userFromSecretsFile = new UserCredential(authorizationCodeFlow, "user", response);
        return userFromSecretsFile;
    }
}
