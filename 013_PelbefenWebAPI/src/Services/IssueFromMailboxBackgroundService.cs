/*
 * Wraps IssueFromMailboxCreatorService.HandleMailboxes as a background worker of type
 * IssueFromMailbox. OnStartAsync starts it with the stop token and this worker instance and keeps
 * the returned task without awaiting it, so start-up is not held up. OnStopAsync returns that
 * task, so a stop completes only when HandleMailboxes ends.
 */
using System.Collections.Concurrent;
using System.Net.Mail;
using System.Net.NetworkInformation;
using System.Threading.Channels;
using AutoMapper;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Domain.Entities.Mailboxes;
using Pelbefen.Shared;
using Pelbefen.Shared.WorkSchedules;

namespace Pelbefen.Web.API.Services;

public class IssueFromMailboxBackgroundService(
    IssueFromMailboxCreatorService service,
    IBackgroundWorkerSignaler workManager, ILogger<IssueFromMailboxBackgroundService> logger)
    : HostedService(WorkerType.IssueFromMailbox, workManager, "Issue From Mailbox Creator", logger)
{
    /// <summary>
    /// Null until OnStartAsync runs.
    /// </summary>
    private Task? runningService;

    protected override Task OnStartAsync(CancellationToken cancellationToken)
    {
        runningService = service.HandleMailboxes(cancellationToken, this);
        return Task.CompletedTask;
    }

    protected override Task OnStopAsync(CancellationToken cancellationToken)
    {
        return runningService;
    }
}
