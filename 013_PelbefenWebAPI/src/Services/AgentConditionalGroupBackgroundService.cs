/*
 * Hosts the agent conditional group service as a background worker of type AgentConditionalGroup.
 * Starting launches the service's long-running task and stores it without awaiting it. Stopping
 * awaits that same task after the base class has cancelled the token it was given.
 */
using Microsoft.AspNetCore.Localization;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.HelpDesk.Services;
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
    public class AgentConditionalGroupBackgroundService : HostedService
    {
        private readonly AgentConditionalGroupService service;
        private Task runningService;

        public AgentConditionalGroupBackgroundService(AgentConditionalGroupService service, IBackgroundWorkerSignaler workManager, ILogger<AgentConditionalGroupBackgroundService> logger)
            : base(WorkerType.AgentConditionalGroup, workManager, "Agent conditional group", logger)
        {
            this.service = service;
        }

        protected override Task OnStartAsync(CancellationToken cancellationToken)
        {
            // The token is the base class's stopping token, which StopAsync cancels before it
            // calls OnStopAsync. The task is kept so that stopping can wait for it.
            runningService = service.StartAsync(cancellationToken, this);
            return Task.CompletedTask;
        }

        protected override async Task OnStopAsync(CancellationToken cancellationToken)
        {
            await runningService;
        }
    }
}
