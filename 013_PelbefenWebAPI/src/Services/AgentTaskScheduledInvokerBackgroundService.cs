/*
 * Hosts the agent task scheduled invoker as a background worker of type AgentTaskScheduledInvoker.
 * OnStartAsync starts the invoker's work loop with the base class's stopping token and this
 * instance, and returns at once so startup is not held up. OnStopAsync hands back the stored task,
 * which the base class awaits after cancelling that token.
 */
using Microsoft.AspNetCore.Localization;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.AgentsInventory;
using Pelbefen.DataAccess.Core;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities;
using Pelbefen.DataAccess.Entities.Contexts;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.Audits;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared;
using Pelbefen.Shared.WorkSchedules;
using Pelbefen.Utilities;
using Pelbefen.Web.API.Helpers;
// MSSQL+Newtonsoft.Json is highly incompatible with nullable C12, so we must strip nullable safety for its use.
#pragma warning disable nullable

namespace Pelbefen.Web.API.Services
{
    public class AgentTaskScheduledInvokerBackgroundService : HostedService
    {
        private readonly AgentTaskScheduledInvoker service;
        private Task runningService;

        public AgentTaskScheduledInvokerBackgroundService(AgentTaskScheduledInvoker service, IBackgroundWorkerSignaler workManager, ILogger<AgentTaskScheduledInvokerBackgroundService> logger)
            : base(WorkerType.AgentTaskScheduledInvoker, workManager, "Agent Task Scheduled Invoker", logger)
        {
            this.service = service;
        }

        protected override Task OnStartAsync(CancellationToken cancellationToken)
        {
            runningService = service.DoWorkAsync(cancellationToken, this);
            return Task.CompletedTask;
        }

        protected override Task OnStopAsync(CancellationToken cancellationToken)
        {
            // The task is returned here without being awaited. If it ends with
            // OperationCanceledException, the base StopAsync catches it and treats it as a normal
            // stop.
            return runningService;
        }
    }
}
