/*
 * Hosts the full issue category user access calculation as a background worker of type
 * IssueCategoryUserAccessCalculation. Start calls CalculateFullAccess with the base class's
 * stopping token and this instance, keeps the task and returns at once. Stop awaits the kept task
 * once the base class has cancelled that token. The queue worker uses the same service type but
 * calls CalculateQueue instead.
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
    public class IssueCategoryUserAccessCalculationBackgroundService : HostedService
    {
        private readonly IssueCategoryUserAccessCalculationService service;
        private Task runningService;

        public IssueCategoryUserAccessCalculationBackgroundService(IssueCategoryUserAccessCalculationService service, IBackgroundWorkerSignaler workManager, ILogger<IssueCategoryUserAccessCalculationBackgroundService> logger)
            : base(WorkerType.IssueCategoryUserAccessCalculation, workManager, "Issue category user access calculation", logger)
        {
            this.service = service;
        }

        protected override Task OnStartAsync(CancellationToken cancellationToken)
        {
            // The task is returned unawaited, so the base StartAsync can report the worker as
            // Running while the calculation continues.
            runningService = service.CalculateFullAccess(cancellationToken, this);
            return Task.CompletedTask;
        }

        protected override async Task OnStopAsync(CancellationToken cancellationToken)
        {
            await runningService;
        }
    }
}
