/*
 * Runs the OAuth 2.0 authorization-code flow against the Microsoft identity platform, with one
 * shared context supplying every credential and address. RequestAuthorizationCodeEndpointUrl uses
 * MSAL to build the sign-in address a user is sent to. The code that sign-in yields goes to
 * RequestAccessTokenFromTenant, which posts it to the tenant's v2.0 token endpoint.
 * RefreshAccessToken later trades an expired token's refresh token for a new one. Successful
 * replies become MicrosoftAccessToken, and failed ones are parsed as MicrosoftErrorResponse before
 * an exception is thrown.
 */
using Pelbefen.ExternalCommunication.OAuth.Contexts;
using Pelbefen.ExternalCommunication.OAuth.Responses;
using Microsoft.Identity.Client;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace Pelbefen.ExternalCommunication.OAuth
{
    public class MicrosoftOAuth
    {
        private MicrosoftAuthorizationContext context;

        public MicrosoftOAuth(MicrosoftAuthorizationContext context)
        {
            this.context = context;
        }

        /// <summary>
        /// A new confidential client is built on each call and used only to format the URL, which
        /// is returned as a string.
        /// </summary>
        public async Task<string> RequestAuthorizationCodeEndpointUrl()
        {
            var sharedHttpClientFactory = new SharedHttpClientFactory();

            var authUrl = await ConfidentialClientApplicationBuilder
                .Create(context.ClientId)
                .WithHttpClientFactory(sharedHttpClientFactory)
                .WithClientSecret(context.ClientSecret)
                .WithAuthority(AzureCloudInstance.AzurePublic, context.TenantId, true)
                .WithRedirectUri(context.RedirectUri)
                .Build()
                .GetAuthorizationRequestUrl(context.Scopes)
                .ExecuteAsync();

            return authUrl.OriginalString;
        }

        public Task<MicrosoftAccessToken> RequestAccessTokenFromTenant(string authorizationCode)
        {
            var endpoint = "https://login.microsoftonline.com/" + context.TenantId + "/oauth2/v2.0/token";
            return RequestAccessToken(authorizationCode, endpoint);
        }


        /// <summary>
        /// Protected, so a subclass can supply another endpoint. The redirect_uri sent equals the
        /// one in the sign-in request because both come from the same context.
        /// </summary>
        protected async Task<MicrosoftAccessToken> RequestAccessToken(string authorizationCode, string endpoint)
        {
            FormUrlEncodedContent content = new FormUrlEncodedContent(new[]
              {
                new KeyValuePair<string, string> ("client_id", context.ClientId),
                new KeyValuePair<string, string> ("scope", String.Join(" ", context.Scopes)),
                new KeyValuePair<string, string> ("code", authorizationCode),
                new KeyValuePair<string, string> ("redirect_uri", context.RedirectUri),
                new KeyValuePair<string, string> ("grant_type", "authorization_code"),
                new KeyValuePair<string, string> ("client_secret", context.ClientSecret)
              });

            var httpClientHandler = new HttpClientHandler
            {
                ClientCertificateOptions = ClientCertificateOption.Manual
            };

            using (var client = new HttpClient(httpClientHandler))
            {
                client.DefaultRequestHeaders.Add("Accept", "application/x-www-form-urlencoded");

                var response = await client.PostAsync(endpoint, content);
                // The body is read before the status check so that the same text feeds either the
                // token parser or the error parser.
                var result = await response.Content.ReadAsStringAsync();

                if (response.IsSuccessStatusCode)
                {
                    return MicrosoftAccessToken.FromString(result);
                }
                else
                {
                    // If parsing yields null, the message falls back to the fixed "Unknown error"
                    // and "No description" texts.
                    var errorResponse = MicrosoftErrorResponse.FromString(result);
                    throw new Exception("Authorization error: " + (errorResponse?.error ?? "Unknown error") + ": " + (errorResponse?.error_description ?? "No description"));
                }
            }
        }

        /// <summary>
        /// A token that is still valid is returned as the same instance with no network call.
        /// Otherwise a new object is returned, so callers must keep the result, which may carry a
        /// new refresh token.
        /// </summary>
        public async Task<MicrosoftAccessToken> RefreshAccessToken(MicrosoftAccessToken token)
        {
            if (!token.Exprired)
            {
                return token;
            }

            var endpoint = "https://login.microsoftonline.com/" + context.TenantId + "/oauth2/v2.0/token";
            FormUrlEncodedContent content = new FormUrlEncodedContent(new[]
                {
                new KeyValuePair<string, string> ("client_id", context.ClientId),
                new KeyValuePair<string, string> ("scope", String.Join(" ", context.Scopes)),
                new KeyValuePair<string, string> ("refresh_token", token.RefreshToken),
                new KeyValuePair<string, string> ("grant_type", "refresh_token"),
                new KeyValuePair<string, string> ("client_secret", context.ClientSecret)
                });

            var httpClientHandler = new HttpClientHandler
            {
                ClientCertificateOptions = ClientCertificateOption.Manual
            };

            using (var client = new HttpClient(httpClientHandler))
            {
                client.DefaultRequestHeaders.Add("Accept", "application/x-www-form-urlencoded");

                var response = await client.PostAsync(endpoint, content);
                var result = await response.Content.ReadAsStringAsync();

                if (response.IsSuccessStatusCode)
                {
                    return MicrosoftAccessToken.FromString(result);
                }
                else
                {
                    var errorResponse = MicrosoftErrorResponse.FromString(result)!;
                    throw new Exception("OAuth authorization error: " + (errorResponse?.error ?? "Unknown error") + ": " + (errorResponse?.error_description ?? "No description"));
                }
            }
        }

        /// <summary>
        /// Hands MSAL one static HttpClient, so each builder created by
        /// RequestAuthorizationCodeEndpointUrl reuses the same connection pool.
        /// </summary>
        private class SharedHttpClientFactory : IMsalHttpClientFactory
        {
            private static readonly HttpClient s_httpClient = new HttpClient(new HttpClientHandler
            {
                ClientCertificateOptions = ClientCertificateOption.Manual
            });

            public HttpClient GetHttpClient()
            {
                return s_httpClient;
            }
        }
    }
}
