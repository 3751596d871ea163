/*
 * Provides the shared base for the Graph services. It holds the OAuth credential data and builds a
 * new GraphServiceClient from the stored token on each call, using a credential that always hands
 * back that same token.
 */
using System;
using System.Threading.Tasks;
using Azure.Core;
using Microsoft.Graph;
using Newtonsoft.Json;
using Pelbefen.ExternalCommunication.OAuth.Responses;
using Pelbefen.Shared.Credentials;

namespace Pelbefen.ExternalCommunication.MicrosoftGraph
{
    public class MicrosoftGraphService
    {
        protected readonly MicrosoftOAuthCredentialData credentials;

        public MicrosoftGraphService(MicrosoftOAuthCredentialData credentials)
        {
            this.credentials = credentials;
        }

        protected async Task<GraphServiceClient> GetGraphClientAsync()
        {
            // Fails before any network call when no token has been stored, so the credentials must
            // be renewed first.
            if (string.IsNullOrWhiteSpace(credentials.AuthToken))
            {
                throw new Exception("OAuth token must be acquired before login, please renew credentials");
            }

            // AuthToken holds the whole token response as JSON, and only its AccessToken field is
            // passed on.
            var accessToken = JsonConvert.DeserializeObject<MicrosoftAccessToken>(credentials.AuthToken);

            return new GraphServiceClient(new StaticTokenCredential(accessToken.AccessToken), null, null);
        }

    }
    public class StaticTokenCredential : TokenCredential
    {
        private readonly string _token;
        public StaticTokenCredential(string token) { _token = token; }
        /// <summary>
        /// The reported expiry is always one hour after the call, whatever the token's real
        /// lifetime, so the client never asks for a new one; the request context is ignored.
        /// </summary>
        public override AccessToken GetToken(TokenRequestContext requestContext, System.Threading.CancellationToken cancellationToken) =>
            new AccessToken(_token, DateTimeOffset.UtcNow.AddHours(1));
        public override ValueTask<AccessToken> GetTokenAsync(TokenRequestContext requestContext, System.Threading.CancellationToken cancellationToken) =>
            new ValueTask<AccessToken>(new AccessToken(_token, DateTimeOffset.UtcNow.AddHours(1)));
    }

}
