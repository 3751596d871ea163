/*
 * Runs a background loop that confirms closed issues once they have stayed closed for a configured
 * number of days, separately for each id returned by DralaDexRepository. OnStopAsync returns the
 * task that OnStartAsync launched, so a stop completes only when the loop exits. Each pass awaits
 * WaitForWork, runs DoAction in a fresh context per id and reports Success. Cancellation reports
 * Cancelled and ends the loop, while any other exception marks the service Crashed, reports Failed
 * and lets the loop continue.
 */
using Microsoft.AspNetCore.Builder;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Shared;
using Pelbefen.Shared.WorkSchedules;


namespace Pelbefen.Web.API.Services
{
    public class IssueConfirmationBackgroundService : HostedService
    {
        private Timer _timer;
        private TimeSpan _updateInterval;

        private readonly DAOContextFactory contextFactory;

        private readonly ICallingUserService callingUserService;
        private IServiceProvider serviceProvider;

        private Task? runningTask;

        public IssueConfirmationBackgroundService(ICallingUserService callingUserService, IBackgroundWorkerSignaler workManager, DAOContextFactory contextFactory, 
            ILogger<RulesInvoker> logger, IServiceProvider serviceProvider) : base(WorkerType.IssueConfirmation, workManager, "Issue Confirmation", logger)
        {
            _updateInterval = TimeSpan.FromHours(1);
            this.contextFactory = contextFactory;
            this.callingUserService = callingUserService;
            this.serviceProvider = serviceProvider;
        }

        protected override Task OnStartAsync(CancellationToken cancellationToken)
        {
            // Storing the task rather than awaiting it lets host start-up continue while the loop
            // runs; OnStopAsync relies on this field being set here.
            runningTask = ConfirmClosedIssuesAction(cancellationToken);
            return Task.CompletedTask;
        }

        protected override Task OnStopAsync(CancellationToken cancellationToken)
        {
            return runningTask;
        }

        private async Task ConfirmClosedIssuesAction(CancellationToken cancellationToken)
        {
            await Task.Delay(TimeSpan.FromSeconds(10));

            while(!cancellationToken.IsCancellationRequested)
            {
                try {
                    await WaitForWork();
                    List<Guid> ids;
                    using(var context = contextFactory.CreateContextForSystem())
                        ids = await context.DralaDexRepository.GetAllIds();

                    foreach (var id in ids) {
                        // Each id gets its own context, disposed after DoAction, so nothing read
                        // or changed for one id carries into the next.
                        using(var context = contextFactory.CreateContextForHorizon(id)) 
                        {
                            await DoAction(context);
                        }
                    }
                    // Reached only when every id succeeded; an exception for one id skips the ids
                    // after it for this pass.
                    await ReportWorkStatus(WorkScheduleStatus.Success);
                }
                catch (OperationCanceledException e) {
                    await ReportWorkStatus(WorkScheduleStatus.Cancelled);
                    return;
                }
                catch (Exception e) {
                    logger.LogInformation(e, "IssueConfirmationBackgroundService error");
                    SetState(HostedServiceState.Crashed, e.ToString());
                    await TryReportWorkStatus(WorkScheduleStatus.Failed, e.ToString());
                }
                
            }
        }

        private async Task DoAction(DAOContext context)
        {
            // A missing IsOn entry counts as "True" and a missing days entry as 5; a days value
            // that is not an integer makes int.Parse throw, which the loop's general catch turns
            // into a Crashed state.
            var confIsOn = (await context.Configuration.GetByKey(ConfigurationKey.IssueConfirmationIsOn)).Data.FirstOrDefault()?.Value ?? true.ToString();
            var confDays = int.Parse((await context.Configuration.GetByKey(ConfigurationKey.IssueConfirmationDays)).Data.FirstOrDefault()?.Value ?? "5");
            // Only text exactly equal to "False" switches the feature off; any other stored value,
            // such as lowercase "false", leaves it on.
            if (confIsOn == false.ToString())
                return;

            // Elapsed time is measured in fractional days from UTC now, as the closed date is stored
            // in UTC, e.g. closed 5.2 days ago with confDays 5 qualifies, 4.9 does not.
            var closedIssues = context.IssueRepository.GetAllClosedToConfirm().Result.Data.Where(x => (DateTime.UtcNow - x.ClosedDate!.Value).TotalDays >= confDays);

            var svc = new IssueConfirmationService(context, callingUserService, serviceProvider);
            foreach (var issue in closedIssues)
            {
                await svc.ConfirmIssue(issue.Id, IssueConfirmationType.System);
            }
        }
    }
}
