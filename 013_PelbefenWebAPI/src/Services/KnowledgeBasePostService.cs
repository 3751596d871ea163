/*
 * Moves knowledge-base posts through their schedule for every id returned by DralaDexRepository:
 * posts due for publishing become Published and published posts due to expire become Expired.
 * OnStartAsync runs a pass at once and sets a timer for the next local 01:00 and every 24 hours
 * after; OnStopAsync only halts the timer. Each pass awaits WaitForWork, then per id edits each
 * post, updates its status through KnowledgeBasePostStatusService and commits once, and finally
 * reports Success.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Shared.WorkSchedules;

namespace Pelbefen.Web.API.Services
{
    public class KnowledgeBasePostService : HostedService
    {
        private Timer _timer;
        private TimeSpan _updateInterval;

        private readonly DAOContextFactory contextFactory;
        private readonly IServiceProvider serviceProvider;

        public KnowledgeBasePostService(DAOContextFactory contextFactory, IBackgroundWorkerSignaler workManager, ILogger<KnowledgeBasePostService> logger, IServiceProvider serviceProvider) : base(WorkerType.KnowledgeBasePost, workManager, "KnowledgeBase Post Publisher", logger)
        {
            _updateInterval = TimeSpan.FromDays(1);
            this.contextFactory = contextFactory;
            this.serviceProvider = serviceProvider;
        }

        protected override Task OnStartAsync(CancellationToken cancellationToken)
        {
            // Always targets 01:00 on the next calendar day: at 14:30 the first tick comes in 10 h
            // 30 min, and at 00:30 it comes in 24 h 30 min rather than in 30 minutes.
            TimeSpan timeToGo = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 1, 0, 0).AddDays(1) - DateTime.Now;

            _timer = new Timer(UpdateKnowledgeBasePost, null, timeToGo, _updateInterval);
            UpdateKnowledgeBasePost(null);
            return Task.CompletedTask;
        }

        protected override Task OnStopAsync(CancellationToken cancellationToken)
        {
            // A pass already under way is not stopped or awaited here.
            _timer?.Change(Timeout.Infinite, 0);
            return Task.CompletedTask;
        }

        /// <summary>
        /// The timer callback must return void, so this is async void and every exception has to be
        /// caught inside; nothing outside can observe it.
        /// </summary>
        private async void UpdateKnowledgeBasePost(object state)
        {
            try {
                await WaitForWork();
                List<Guid> ids;
                using(var context = contextFactory.CreateContextForSystem())
                    ids = await context.DralaDexRepository.GetAllIds();

                foreach (var id in ids) {
                    using (var context = contextFactory.CreateContextForHorizon(id)) {
                        var kbSvc = new KnowledgeBasePostStatusService(context, serviceProvider);
                        var kbToPublish = context.KnowledgeBasePostRepository.GetAllScheduledToPublish(new()).Result.Data;
                        foreach (var dto in kbToPublish) {
                            var post = dto;
                            post.Status = EKnowledgeBasePostStatus.Published;
                            post.UpdatedDate = DateTime.Now;
                            await context.KnowledgeBasePostRepository.EditAsync(post);

                            await kbSvc.UpdateAsync(post.Id, post.Status.Value);
                        }

                        var kbToPublishToExpire = context.KnowledgeBasePostRepository.GetAllPublishedToExpire(new()).Result.Data;
                        foreach (var dto in kbToPublishToExpire) {
                            var post = dto;
                            post.Status = EKnowledgeBasePostStatus.Expired;
                            post.UpdatedDate = DateTime.Now;
                            await context.KnowledgeBasePostRepository.EditAsync(post);

                            await kbSvc.UpdateAsync(post.Id, post.Status.Value);
                        }

                        // One commit per id covers both the published and the expired edits; an
                        // exception earlier skips this commit and all remaining ids.
                        await context.CommitAsync();
                    }
                }
                await ReportWorkStatus(WorkScheduleStatus.Success);
            }
            catch (OperationCanceledException e)
            {
                await ReportWorkStatus(WorkScheduleStatus.Cancelled);
                return;
            }
            catch (Exception e)
            {
                // The timer stays active after a failure, so the next daily tick runs a fresh
                // pass.
                logger.LogInformation(e, "KnowledgeBasePostService crashed");
                SetState(HostedServiceState.Crashed, e.ToString());
                await TryReportWorkStatus(WorkScheduleStatus.Failed, e.ToString());
            }
        }

    }
}
