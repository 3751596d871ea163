/*
 * Keeps a SignalR client connection from this web console to the API's "webRtcWebConsoleHub" and
 * relays the WebRTC signalling messages it receives to browser groups on the local WebRtcHub.
 * StartAsync launches DoWork in the background without awaiting it. StopAsync cancels it through a
 * token linked to the host's token. DoWork registers the relay handlers, retries the first
 * connection until it succeeds or is cancelled, then waits for cancellation and stops the
 * connection.
 */
namespace Pelbefen.Web.Console.Services
{
    using System.Net.WebSockets;
    using Flurl;
    using Microsoft.AspNetCore.Http.Connections.Client;
    using Microsoft.AspNetCore.SignalR;
    using Microsoft.AspNetCore.SignalR.Client;
    using Microsoft.Extensions.Hosting;
    using Serilog;

    using Pelbefen.Web.ApiClient.Client;
    using Pelbefen.Web.Console.Hubs;

    public class WebRtcHubPassthroughHostedService : IHostedService
    {
        private readonly IHubContext<WebRtcHub> webRtcHubContext;
        private readonly ILogger<WebRtcHubPassthroughHostedService> logger;
        private readonly IServiceAccountTokenProvider serviceAccountTokenProvider;
        private string apiBaseAddress;

        private CancellationTokenSource? cancellTokenSource;
        private Task? worker;

        public WebRtcHubPassthroughHostedService(IConfiguration configuration, IHubContext<WebRtcHub> webRtcHubContext, ILogger<WebRtcHubPassthroughHostedService> logger, IServiceAccountTokenProvider serviceAccountTokenProvider)
        {
            this.apiBaseAddress = configuration["ApiClientBaseAddress"]!;
            this.webRtcHubContext = webRtcHubContext;
            this.logger = logger;
            this.serviceAccountTokenProvider = serviceAccountTokenProvider;
        }

        public Task StartAsync(CancellationToken cancellationToken)
        {
            // Because of the link, either the host's start token or StopAsync can cancel the
            // worker.
            cancellTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            worker = DoWork(cancellTokenSource.Token);
            // The worker runs unawaited so host startup is not held up; this continuation fires
            // only on a fault, which it logs so it is not lost.
            worker.ContinueWith(task => logger.LogCritical(task.Exception, "WebRTC passthrough background worker stopped unexpectedly"), CancellationToken.None, TaskContinuationOptions.OnlyOnFaulted, TaskScheduler.Default);
            return Task.CompletedTask;
        }

        public async Task StopAsync(CancellationToken cancellationToken)
        {
            if (cancellTokenSource is null)
                return;

            await cancellTokenSource.CancelAsync();

            // Waits for DoWork to stop the connection, but only as long as the host's stop token
            // allows; if that token fires first, the wait ends with cancellation.
            if (worker is not null) 
                await worker.WaitAsync(cancellationToken);
        }

        private async Task DoWork(CancellationToken cancellationToken)
        {
            var connection = new HubConnectionBuilder()
                .WithUrl(new Uri(apiBaseAddress.AppendPathSegment("webRtcWebConsoleHub")), (conf) =>
                {
                    // Provides the auth token to the connection - this token will be checked against the middleware for the Hub.
                    conf.AccessTokenProvider = async () =>
                    {
                        // The service account token may not be ready at startup, so the provider
                        // polls it every second until it is non-empty; cancellation ends the wait
                        // by throwing.
                        cancellationToken.ThrowIfCancellationRequested();
                        var token = serviceAccountTokenProvider.CurrentToken;
                        while (string.IsNullOrEmpty(token))
                        {
                            await Task.Delay(1000, cancellationToken);
                            token = serviceAccountTokenProvider.CurrentToken;
                        }
                        return token;
                    };
                }).ConfigureLogging(l => l.AddConsole().AddSerilog())
                .WithAutomaticReconnect(new InfiniteRetryPolicy())
                .Build();

            // The handlers are registered before StartAsync so no message arriving right after
            // connecting is missed. Each one forwards its payload to the named room's group under
            // the event name the browser listens for, so "OfferPassthrough" becomes "Offer".
            connection.On<string, string>("OfferPassthrough", async (room, offer) =>
            {
                logger.LogInformation("Relaying WebRTC offer to browser room {Room}", room);
                await webRtcHubContext.Clients.Group(room).SendAsync("Offer", offer);
            });

            connection.On<string, string>("AnswerPassthrough", async (room, answer) =>
            {
                logger.LogInformation("Relaying WebRTC answer to browser room {Room}", room);
                await webRtcHubContext.Clients.Group(room).SendAsync("Answer", answer);
            });

            connection.On<string, string>("IcePassthrough", async (room, candidate) =>
            {
                logger.LogInformation("Relaying WebRTC ICE to browser room {Room}", room);
                await webRtcHubContext.Clients.Group(room).SendAsync("Ice", candidate);
            });

            connection.On<string>("ReadyPassthrough", async room =>
            {
                logger.LogInformation("Relaying WebRTC ready to browser room {Room}", room);
                await webRtcHubContext.Clients.Group(room).SendAsync("Ready");
            });

            connection.Reconnecting += exception =>
            {
                logger.LogWarning(exception, "WebRTC passthrough SignalR connection is reconnecting");
                return Task.CompletedTask;
            };
            connection.Reconnected += connectionId =>
            {
                logger.LogInformation("WebRTC passthrough SignalR reconnected as {ConnectionId}", connectionId);
                return Task.CompletedTask;
            };
            connection.Closed += exception =>
            {
                logger.LogError(exception, "WebRTC passthrough SignalR connection closed");
                return Task.CompletedTask;
            };

            // WithAutomaticReconnect only covers a connection that was once established, so the
            // first connect is retried here every 5 seconds until it works or the token is
            // cancelled.
            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    await connection.StartAsync(cancellationToken);
                    logger.LogInformation("WebRTC passthrough SignalR connected to {ApiBaseAddress} as {ConnectionId}", apiBaseAddress, connection.ConnectionId);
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
                        // Failed to connect, trying again in 5000 ms.
                        logger.LogError("SignalR passthrough error: " + e.Message);
                        // A cancelled delay is swallowed, and the while condition then ends the
                        // loop.
                        await Task.Delay(5000, cancellationToken);
                    }
                    catch (TaskCanceledException)
                    {
                    }
                }
            }
            // Keeps the worker alive for the life of the service while the connection handlers do
            // the relaying; cancellation falls through to stopping the connection.
            try { await Task.Delay(Timeout.Infinite, cancellationToken); }
            catch (TaskCanceledException) { }

            await connection.StopAsync();

            // Client closed connection
            logger.LogInformation("SignalR connection stopped");
        }
    }
}
