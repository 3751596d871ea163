/*
 * Keeps stored access tokens fresh for every id returned by DralaDexRepository, in a loop that
 * OnStartAsync starts through Task.Run and OnStopAsync returns. Each pass awaits WaitForWork and,
 * inside one context per id, first refreshes the tokens of enabled mailboxes using Microsoft OAuth
 * or Microsoft Graph, then those of Google and Microsoft credentials, saving and committing each
 * refreshed item on its own before reporting Success. Per-item failures are logged and skipped,
 * but an exception outside those try blocks, such as from listing ids or loading records, ends the
 * loop and faults the task OnStopAsync returns.
 */
using System.Diagnostics.CodeAnalysis;
using Google.Apis.Auth.OAuth2;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.ExternalCommunication.GoogleApi;
using Pelbefen.ExternalCommunication.OAuth;
using Pelbefen.ExternalCommunication.OAuth.Contexts;
using Pelbefen.Shared;
using Pelbefen.Shared.Credentials;
using Pelbefen.Shared.WorkSchedules;

namespace Pelbefen.Web.API.Services;

public class OAuthTokenRefreshBackgroundService(DAOContextFactory contextFactory, 
    IBackgroundWorkerSignaler workManager, 
    ILogger<OAuthTokenRefreshBackgroundService> logger) 
    : HostedService(WorkerType.OAuthTokenRefresh, workManager, "Authentication token refresher", logger)
{
    private Task? service;
    
    protected override Task OnStartAsync(CancellationToken cancellationToken)
    {
        service = Task.Run(async () =>
        {
            // The token is checked only between passes; nothing inside a pass observes it.
            while (!cancellationToken.IsCancellationRequested)
            {
                await WaitForWork();
                List<Guid> ids;
                using(var context = contextFactory.CreateContextForSystem())
                    ids = await context.DralaDexRepository.GetAllIds();

                foreach (var id in ids) {
                    using(var context = contextFactory.CreateContextForHorizon(id)) {
                        var confs = (await context.MailboxConfiguration.GetAllAsync()).Data;

                        foreach (var conf in confs)
                        {
                            // Only Microsoft OAuth and Graph mailboxes with incoming or outgoing
                            // mail enabled are refreshed; others are skipped.
                            if (conf.AuthorizationType == MailboxAccountType.MicrosoftOAuth ||
                                conf.AuthorizationType == MailboxAccountType.MicrosoftGraph)
                            {
                                if (conf.IsIncomingMailServerEnabled || conf.IsOutgoingMailServerEnabled)
                                {
                                    // Failures while reading the stored configuration or token
                                    // fall to the outer catch, which logs a generic message;
                                    // refresh and save failures hit the inner catch, which logs
                                    // the mailbox name and exception.
                                    try {
                                        var confData = conf.GetOAuthConfigurationObj();
                                        var token = JsonConvert.DeserializeObject<Pelbefen.ExternalCommunication.OAuth.Responses.MicrosoftAccessToken>(conf.OAuthToken);
                                        var ctx = new MicrosoftAuthorizationContext(confData.TenantId, confData.ClientId, confData.ClientSecret, confData.RequestedScopes, confData.RedirectUrl);
                                        var handler = new MicrosoftOAuth(ctx);

                                        // Refreshes when 10 minutes or less remain, compared
                                        // against local time: checked at 12:00, a token expiring
                                        // at 12:08 is refreshed, one expiring at 12:15 waits for a
                                        // later pass, and an already expired token gives a
                                        // negative span and is refreshed.
                                        if ((token.ExpirationDate - DateTime.Now) <= TimeSpan.FromMinutes(10))
                                        {
                                            try {
                                                var newToken = await handler.RefreshAccessToken(token);
                                                token = newToken;
                                                // The new token is serialized back onto the mailbox
                                                // configuration and committed at once, so each
                                                // mailbox is saved separately rather than once per
                                                // id.
                                                conf.OAuthToken = JsonConvert.SerializeObject(token);
                                                await context.MailboxConfiguration.EditAsync(conf);
                                                await context.CommitAsync();
                                            }
                                            catch(Exception e)
                                            {
                                                logger.LogWarning("Cannot refresh token for " + conf.Name + ": " + e.ToString());
                                            }
                                        }
                                    }
                                    catch
                                    {
                                        logger.LogWarning("Cannot refresh token, token cannot be loaded.");
                                    }
                                }
                            }
                        }


                        // Credentials use the same context after all mailboxes are handled; each
                        // credential has its own try, so one failure does not stop the rest.
                        var credentialsList = (await context.CredentialRepository.GetAllAsync()).Data;
                        foreach (var credential in credentialsList)
                        {
                            try
                            {
                                if (credential.CredentialType == CredentialType.Google)
                                {
                                    var googleChatCredentials = credential.GetCredentialData<GoogleOAuthCredentialData>();
                                    var service = new GoogleChatService(googleChatCredentials);

                                    // Saves only when the call returns a UserCredential; any other
                                    // result leaves the credential untouched.
                                    if (await service.RefreshTokenIfNeddedAsync() is UserCredential credentialObject)
                                    {
                                        // The token is serialized into AuthToken first, then the
                                        // whole credential data, token included, is serialized
                                        // again into credential.Data.
                                        googleChatCredentials.AuthToken = JsonConvert.SerializeObject(credentialObject.Token);
                                        credential.Data = JsonConvert.SerializeObject(googleChatCredentials);
                                        await context.CredentialRepository.EditAsync(credential);
                                        await context.CommitAsync();
                                    }
                                }
                                else if (credential.CredentialType == CredentialType.Microsoft)
                                {
                                    var msCredentials = credential.GetCredentialData<MicrosoftOAuthCredentialData>();
                                    var token = JsonConvert.DeserializeObject<Pelbefen.ExternalCommunication.OAuth.Responses.MicrosoftAccessToken>(msCredentials.AuthToken);
                                    var ctx = new MicrosoftAuthorizationContext(msCredentials.TenantId, msCredentials.ClientId, msCredentials.ClientSecret, msCredentials.AuthScopes, msCredentials.RedirectUrl);
                                    var handler = new MicrosoftOAuth(ctx);

                                    // Same 10-minute rule as for mailboxes; here a failed refresh
                                    // has no inner catch and lands in the shared catch below.
                                    if ((token.ExpirationDate - DateTime.Now) <= TimeSpan.FromMinutes(10))
                                    {
                                        var newToken = await handler.RefreshAccessToken(token);
                                        msCredentials.AuthToken = JsonConvert.SerializeObject(newToken);
                                        credential.Data = JsonConvert.SerializeObject(msCredentials);
                                        await context.CredentialRepository.EditAsync(credential);
                                        await context.CommitAsync();
                                    }
                                }
                            }
                            catch
                            {
                                // The exception itself is not logged; the loop moves on to the
                                // next credential.
                                logger.LogWarning("Cannot refresh credentials: " + credential.Name + ", token cannot be loaded.");
                            }
                        }
                    }
                }
                await ReportWorkStatus(WorkScheduleStatus.Success);
            }


        });

        return Task.CompletedTask;
    }

    protected override Task OnStopAsync(CancellationToken cancellationToken)
    {
        return service;
    }
}
