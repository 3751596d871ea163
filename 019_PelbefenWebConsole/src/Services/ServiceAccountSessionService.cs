/*
 * Runs a background loop that signs the service account in and keeps the latest token in a
 * volatile field that other threads read through CurrentToken. After a successful sign-in it
 * sleeps until shortly before the session expires; after a failure it sleeps for a fixed retry
 * interval. Startup registers one singleton instance and reuses it as both the hosted service and
 * the token provider.
 */
using System.Net;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Core.Session;
using Pelbefen.Shared.Cryptography;

namespace Pelbefen.Web.Console.Services;

/// <summary>
/// Keeps the console's service account signed in to Web.API: signs in with its secret, registers
/// the account first when the API does not know it (an administrator approves it there), and signs
/// in again shortly before the session expires. Its token serves the background hub connections and
/// fetches the server encryption key that SecretCryptography protects secrets with.
/// </summary>
public class ServiceAccountSessionService : BackgroundService, IServiceAccountTokenProvider
{
    /// <summary>
    /// Serves as the wait after any failure and also as the shortest wait between renewals.
    /// </summary>
    private static readonly TimeSpan RetryDelay = TimeSpan.FromSeconds(30);
    /// <summary>
    /// How long before expiry the loop signs in again.
    /// </summary>
    private static readonly TimeSpan RenewBefore = TimeSpan.FromMinutes(2);

    private readonly ServiceAccountIdentity identity;
    private readonly IServiceProvider services;
    private readonly ILogger<ServiceAccountSessionService> logger;
    /// <summary>
    /// Declared volatile so request threads see the newest assignment; null means there is
    /// currently no usable session.
    /// </summary>
    private volatile string? currentToken;

    public ServiceAccountSessionService(ServiceAccountIdentity identity, IServiceProvider services, ILogger<ServiceAccountSessionService> logger)
    {
        this.identity = identity;
        this.services = services;
        this.logger = logger;
    }

    public string? CurrentToken => this.currentToken;

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        while (!stoppingToken.IsCancellationRequested)
        {
            TimeSpan wait = RetryDelay;
            try
            {
                var client = this.services.GetRequiredService<ServiceAccountClient>();
                var login = new ServiceAccountLoginDto { ExternalId = this.identity.ExternalId, Secret = this.identity.Secret };
                var session = await client.LoginAsync(login, stoppingToken);
                // On NotFound or Unauthorized the loop registers the account and tries one more
                // login. That second login's response decides the outcome, whatever the
                // registration returned.
                if (session.StatusCode is HttpStatusCode.NotFound or HttpStatusCode.Unauthorized)
                {
                    var register = new RegisterServiceAccountDto { ExternalId = this.identity.ExternalId, Name = this.identity.Name, Secret = this.identity.Secret };
                    await client.RegisterAsync(register, stoppingToken);
                    session = await client.LoginAsync(login, stoppingToken);
                }

                if (session.IsSuccess && session.Content != null && !string.IsNullOrEmpty(session.Content.AuthenticationToken))
                {
                    this.currentToken = session.Content.AuthenticationToken;
                    // The key is fetched only after the first successful sign-in; later renewals
                    // keep the already initialized key.
                    if (!SecretCryptography.IsInitialized)
                    {
                        SecretCryptography.Initialize(await client.GetCryptographyKeyAsync(this.currentToken, stoppingToken));
                    }
                    // Example: a session expiring in 60 minutes gives a wait of 58 minutes. One
                    // expiring in 2 minutes 20 seconds gives 20 seconds, which is below
                    // RetryDelay, so the loop waits 30 seconds; an already expired session also
                    // falls back to 30 seconds.
                    var untilRenewal = session.Content.ExpiresAtUtc - DateTime.UtcNow - RenewBefore;
                    wait = untilRenewal > RetryDelay ? untilRenewal : RetryDelay;
                }
                else
                {
                    // The token is cleared so callers stop sending a token from an earlier
                    // session.
                    this.currentToken = null;
                    this.logger.LogWarning("Service account sign-in refused ({Status}); it may wait for approval in Web.API.", session.StatusCode);
                }
            }
            catch (Exception ex) when (!stoppingToken.IsCancellationRequested)
            {
                // Because of the exception filter, an exception raised after shutdown has been
                // requested escapes the loop. Any other failure clears the token and the loop
                // retries after RetryDelay.
                this.currentToken = null;
                this.logger.LogWarning(ex, "Service account sign-in failed.");
            }

            try
            {
                await Task.Delay(wait, stoppingToken);
            }
            catch (OperationCanceledException)
            {
                // Cancellation during the wait ends the loop without an error.
                break;
            }
        }
    }
}
