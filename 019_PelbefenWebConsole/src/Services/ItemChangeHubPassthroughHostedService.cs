/*
 * Keeps one SignalR client connection from this web console to the API's item-change hub and
 * relays what arrives to browser clients of the local ItemChangeHub, grouped by progress report,
 * conversation or business object type. Incoming notices also evict entries from the memory cache,
 * the reference-data cache and the session ticket store. StartAsync launches DoWork, which builds
 * the connection, registers handlers, retries the first start until it succeeds or is cancelled,
 * then idles until StopAsync cancels it. Remote chat joins are recorded under a one-slot semaphore
 * so they can be replayed after every connect or reconnect.
 */
using Microsoft.AspNetCore.SignalR;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Caching.Memory;
using Pelbefen.Shared.Common;
using Flurl;
using Pelbefen.Web.Console.Hubs;
using Pelbefen.Web.Console.Helpers;
using Microsoft.Extensions.Hosting;
using Serilog;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient;

namespace Pelbefen.Web.Console.Services;

public class ItemChangeHubPassthroughHostedService : IHostedService
{
    private IHubContext<ItemChangeHub, IItemChangeClient> itemChangeHubContext;
    private readonly ILogger<ItemChangeHubPassthroughHostedService> logger;
    private readonly IMemoryCache memoryCache;
    private readonly IUserSessionTicketStore ticketStore;
    private readonly IServiceAccountTokenProvider serviceAccountTokenProvider;
    private readonly ApiObjectCache objectCache;
    /// <summary>
    /// Maps each conversation to the single local connection id that last joined it; a second join
    /// for the same conversation overwrites the first id. Read and written only while holding
    /// remoteChatLock.
    /// </summary>
    private readonly Dictionary<Guid, string> remoteChatConnections = new();
    private readonly SemaphoreSlim remoteChatLock = new(1, 1);
    private CancellationTokenSource cancellTokenSource;
    private Task worker;
    private string apiBaseAddress;
    /// <summary>
    /// Null until DoWork builds the connection, so a join made before that is only recorded and
    /// later sent by RestoreRemoteChats.
    /// </summary>
    private HubConnection? apiConnection;

    public ItemChangeHubPassthroughHostedService(
        IConfiguration configuration,
        IHubContext<ItemChangeHub, IItemChangeClient> itemChangeHubContext,
        ILogger<ItemChangeHubPassthroughHostedService> logger,
        IMemoryCache memoryCache,
        IUserSessionTicketStore ticketStore,
        IServiceAccountTokenProvider serviceAccountTokenProvider,
        ApiObjectCache objectCache)
    {
        this.itemChangeHubContext = itemChangeHubContext;
        this.logger = logger;
        this.memoryCache = memoryCache;
        this.ticketStore = ticketStore;
        this.serviceAccountTokenProvider = serviceAccountTokenProvider;
        this.objectCache = objectCache;
        apiBaseAddress = configuration["ApiClientBaseAddress"]!;
    }

    public Task StartAsync(CancellationToken cancellationToken)
    {
        cancellTokenSource = new CancellationTokenSource();
        // DoWork is deliberately not awaited so host startup is not blocked by connecting; the
        // task is kept so StopAsync can wait for it.
        worker = DoWork(cancellTokenSource.Token);
        return Task.CompletedTask;
    }

    public async Task StopAsync(CancellationToken cancellationToken)
    {
        await cancellTokenSource.CancelAsync();
        // The host's token bounds how long shutdown waits for DoWork to stop and dispose the
        // connection.
        await worker.WaitAsync(cancellationToken);
        cancellTokenSource.Dispose();
    }

    public async Task JoinRemoteChat(string connectionId, Guid conversationId, CancellationToken cancellationToken)
    {
        await remoteChatLock.WaitAsync(cancellationToken);
        try
        {
            // Recording before the state check means a join made while disconnected is still sent
            // later by RestoreRemoteChats.
            remoteChatConnections[conversationId] = connectionId;
            if (apiConnection?.State == HubConnectionState.Connected)
                await apiConnection.InvokeAsync("JoinRemoteChat", conversationId, cancellationToken);
        }
        finally
        {
            remoteChatLock.Release();
        }
    }

    public async Task LeaveRemoteChats(string connectionId)
    {
        await remoteChatLock.WaitAsync();
        try
        {
            // Materialized with ToArray before removing, because the dictionary cannot be changed
            // while it is being enumerated.
            var conversationIds = remoteChatConnections
                .Where(x => x.Value == connectionId)
                .Select(x => x.Key)
                .ToArray();
            foreach (var conversationId in conversationIds)
                remoteChatConnections.Remove(conversationId);

            // Leave calls run in parallel while the lock is held; the local entries are already
            // removed even if one of these calls fails.
            if (apiConnection?.State == HubConnectionState.Connected)
                await Task.WhenAll(conversationIds.Select(id => apiConnection.InvokeAsync("LeaveRemoteChat", id)));
        }
        finally
        {
            remoteChatLock.Release();
        }
    }

    private async Task RestoreRemoteChats(CancellationToken cancellationToken)
    {
        // Joins are replayed one at a time; this runs only after a start or reconnect, when
        // apiConnection is already set.
        await remoteChatLock.WaitAsync(cancellationToken);
        try
        {
            foreach (var conversationId in remoteChatConnections.Keys)
                await apiConnection!.InvokeAsync("JoinRemoteChat", conversationId, cancellationToken);
        }
        finally
        {
            remoteChatLock.Release();
        }
    }

    private async Task DoWork(CancellationToken cancellationToken)
    {
        // Automatic reconnect covers only connections lost after a successful start; the first
        // start is retried by the loop further down.
        var connection = new HubConnectionBuilder()
            .WithUrl(new Uri(apiBaseAddress.AppendPathSegment("itemChangeHub")), (conf) =>
            {
                // Called on every connect attempt; it polls once a second until the service
                // account has a non-empty token, and throws once shutdown is requested.
                conf.AccessTokenProvider = async () =>
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    string? token;
                    while (string.IsNullOrEmpty(token = serviceAccountTokenProvider.CurrentToken))
                    {
                        await Task.Delay(1000, cancellationToken);
                    }
                    return token;
                };
            }).ConfigureLogging(l => l.AddConsole().AddSerilog())
            .WithAutomaticReconnect(new InfiniteRetryPolicy())
            .Build();

        try
        {
            apiConnection = connection;

            // After a reconnect the server has forgotten the group memberships, so the handler
            // rejoins the passthrough group, replays the chat joins and clears caches, since
            // change notices may have been missed while disconnected.
            connection.Reconnected += async (arg) =>
            {
                await connection.InvokeAsync("JoinPassthroughGroup", cancellationToken);
                await RestoreRemoteChats(cancellationToken);
                ClearCaches();
            };

            connection.On<Guid, string>("ProgressReport", async (reportId, progress) =>
            {
                await itemChangeHubContext.Clients.Group($"ProgressReport_{reportId}").ReportProgress(progress);
            });

            connection.On<Guid>("SessionChanged", mhId =>
            {
                // Removes both cache keys built from the id, the same pair the ItemChanged handler
                // removes for licenses.
                memoryCache.Remove($"{mhId}License{mhId}");
                memoryCache.Remove($"License{mhId}");
            });

            connection.On<Guid, string, string, DateTime>("RemoteChatMessageReceived", async (conversationId, authorName, text, sentAt) =>
            {
                await itemChangeHubContext.Clients.Group($"RemoteChatMessageReceivedGroup_{conversationId}")
                    .RemoteChatMessageReceived(conversationId, authorName, text);
            });

            // Errors are logged rather than rethrown, so a failing ticket store does not propagate
            // into the SignalR client's handler invocation.
            connection.On<Guid>("UserSessionChanged", async (userId) =>
            {
                try
                {
                    await ticketStore.RemoveByUserId(userId);
                }
                catch (Exception ex)
                {
                    logger.LogError(ex, "Unable to invalidate sessions for user {UserId}", userId);
                }
            });

            connection.On<DateTime>("CreatedIssue", async (creationDate) =>
            {
                await itemChangeHubContext.Clients.Group($"BO_Observer_{(int)BusinessObjectType.Issue}").CreatedIssue(creationDate);
            });

            // Caches are invalidated before observers are notified, so clients that refetch on the
            // notice get fresh data; the group name uses the enum's integer value.
            connection.On<BusinessObjectType, Guid, ItemChangeType>("ItemChanged", async (bo, itemId, changeType) =>
            {
                objectCache.InvalidateReferenceData(bo, itemId: itemId);
                if (bo == BusinessObjectType.Translation)
                    ClearTranslations();

                if (bo == BusinessObjectType.License)
                {
                    memoryCache.Remove($"{itemId}License{itemId}");
                    memoryCache.Remove($"License{itemId}");
                }

                await itemChangeHubContext.Clients.Group($"BO_Observer_{(int)bo}").ItemChanged(bo, itemId, changeType);
            });

            // If the start or the group join throws, the connection is stopped and the loop waits
            // 5 seconds before trying again; a cancellation during that wait is swallowed and the
            // loop condition then ends it.
            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    await connection.StartAsync(cancellationToken);
                    await connection.InvokeAsync("JoinPassthroughGroup", cancellationToken);
                    await RestoreRemoteChats(cancellationToken);
                    ClearCaches();
                    break;
                }
                catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
                {
                    break;
                }
                catch (Exception e)
                {
                    try
                    {
                        logger.LogError("SignalR passthrough error: " + e.Message);
                        await connection.StopAsync(cancellationToken);
                        await Task.Delay(5000, cancellationToken);
                    }
                    catch (TaskCanceledException) { }
                }
            }

            try
            {
                // A delay of -1 waits indefinitely, so the method parks here until the token is
                // cancelled.
                await Task.Delay(-1, cancellationToken);
            }
            catch (TaskCanceledException)
            {
            }
            // Called without the token because it is already cancelled at this point.
            await connection.StopAsync();
            logger.LogInformation("SignalR connection stopped");
        }
        finally
        {
            if (connection != null)
                await connection.DisposeAsync();
        }
    }

    /// <summary>
    /// Runs after each successful connect or reconnect, so data cached while disconnected is
    /// dropped.
    /// </summary>
    private void ClearCaches()
    {
        objectCache.ClearReferenceData();
        ClearTranslations();
    }

    private void ClearTranslations()
    {
        memoryCache.Remove("Translations");
    }
}

/// <summary>
/// Pairs a nullable active flag with the user's authorization data.
/// </summary>
public sealed record SessionValidationResult(bool? Active, Pelbefen.Web.DTO.Core.UserLogin.CurrentUserAuthorizationDto Authorization);

internal class InfiniteRetryPolicy : IRetryPolicy
{
    /// <summary>
    /// For example, PreviousRetryCount 0 gives 5 s, 1 gives 10 s, and 5 or more gives 30 s; it
    /// never returns null, so reconnecting never stops.
    /// </summary>
    public TimeSpan? NextRetryDelay(RetryContext context)
    {
        // Wait between 5 and 30 seconds, progressively increasing
        var delaySeconds = Math.Min(5 * (context.PreviousRetryCount + 1), 30);
        return TimeSpan.FromSeconds(delaySeconds);
    }
}
