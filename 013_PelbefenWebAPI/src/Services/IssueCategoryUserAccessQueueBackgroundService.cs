/*
 * Hosts the issue category user access queue processing as a background worker of type
 * IssueCategoryUserAccessCheckQueue. Start calls CalculateQueue with the base class's stopping
 * token and this instance, on the same service type the full-calculation worker uses. It keeps the
 * task and returns, and stop awaits that task after the base class has cancelled the token.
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
    public class IssueCategoryUserAccessQueueBackgroundService : HostedService
    {
        private readonly IssueCategoryUserAccessCalculationService service;
        private Task runningService;

        public IssueCategoryUserAccessQueueBackgroundService(IssueCategoryUserAccessCalculationService service, IBackgroundWorkerSignaler workManager, ILogger<IssueCategoryUserAccessQueueBackgroundService> logger)
            : base(WorkerType.IssueCategoryUserAccessCheckQueue, workManager, "Issue category user access queue", logger)
        {
            this.service = service;
        }

        protected override Task OnStartAsync(CancellationToken cancellationToken)
        {
            runningService = service.CalculateQueue(cancellationToken, this);
            return Task.CompletedTask;
        }

        protected override async Task OnStopAsync(CancellationToken cancellationToken)
        {
            // Any exception from CalculateQueue surfaces here. The base StopAsync maps
            // OperationCanceledException to NotRunning and any other exception to Crashed.
            await runningService;
        }
    }
}
