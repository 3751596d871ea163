/*
 * Hosts the issue assignee person time aggregation service as a background worker of type
 * IssueAssigneePersonAggregateTime. Start runs Aggregate with the base class's stopping token and
 * this instance, stores the resulting task and returns at once. Stop awaits the stored task after
 * the base class has cancelled that token, so stopping completes only when Aggregate does.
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
    public class IssueAssigneePersonTimeAggregationBackgroundService : HostedService
    {
        private readonly IssueAssigneePersonTimeAggregationService service;
        private Task runningService;

        public IssueAssigneePersonTimeAggregationBackgroundService(IssueAssigneePersonTimeAggregationService service, IBackgroundWorkerSignaler workManager, ILogger<IssueAssigneePersonTimeAggregationBackgroundService> logger)
            : base(WorkerType.IssueAssigneePersonAggregateTime, workManager, "Issue assignee person time aggregation", logger)
        {
            this.service = service;
        }

        protected override Task OnStartAsync(CancellationToken cancellationToken)
        {
            // The task is not awaited, so the base StartAsync can move the worker to Running while
            // Aggregate keeps going.
            runningService = service.Aggregate(cancellationToken, this);
            return Task.CompletedTask;
        }

        protected override async Task OnStopAsync(CancellationToken cancellationToken)
        {
            await runningService;
        }
    }
}
