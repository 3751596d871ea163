/*
 * Adds a service-account token to outgoing requests as an HttpClient delegating handler. When a
 * user context exists, meaning an Authorization header is already set or an HttpContext is active,
 * the token goes in a separate header and the user's bearer stays. Otherwise the token becomes the
 * bearer itself.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient.Client
{
    public sealed class ServiceAccountAuthenticationHandler : DelegatingHandler
    {
        private readonly IServiceProvider _services;

        public ServiceAccountAuthenticationHandler(IServiceProvider services)
        {
            _services = services;
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // The provider is resolved on each send, so the current token is used; without a
            // provider or token, the request passes unchanged apart from the header removal.
            var tokenProvider = _services.GetService<IServiceAccountTokenProvider>();
            var token = tokenProvider?.CurrentToken;

            // Removing first stops a resent request from carrying two copies of the header.
            request.Headers.Remove("X-Pelbefen-Service-Account");

            var hasUserContext = request.Headers.Authorization != null || _services.GetService<IHttpContextAccessor>()?.HttpContext != null;

            if (hasUserContext)
            {
                if (!string.IsNullOrEmpty(token))
                {
                    request.Headers.TryAddWithoutValidation("X-Pelbefen-Service-Account", token);
                }
                return base.SendAsync(request, cancellationToken);
            }

            if (!string.IsNullOrEmpty(token))
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            }

            return base.SendAsync(request, cancellationToken);
        }
    }
}
