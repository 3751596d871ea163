/*
 * Maintains a per-person list of issues each person may access, either by recomputing it directly
 * or by putting users and issues on a queue that ComputeQueue later drains. Every enqueue method
 * first checks the UseNewIssueUserAccessLevel setting and swallows its own errors. Computing a
 * person fetches their issue access levels from UserConditionalGroupService, ORs the role flags
 * into one level, asks the issue repository for matching issue ids and replaces the stored rows in
 * a transaction. When an issue id is given, both the query and the replacement are limited to that
 * issue.
 */
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.Services
{
    public class IssueUserAccessService
    {
        private readonly DAOContext context;
        /// <summary>
        /// Created per instance with no calling user and no cache, sharing this instance's context.
        /// </summary>
        private readonly UserConditionalGroupService conditionalService;
        private readonly ILogger<IssueUserAccessCalculationService> logger;

        public IssueUserAccessService(DAOContext context, ILogger<IssueUserAccessCalculationService> logger)
        {
            this.context = context;
            this.logger = logger;
            this.conditionalService = new UserConditionalGroupService(callingUser: null, cache: null, context: context);
        }
        
        /// <summary>
        /// Leaves logger null; every logging call uses ?., so errors caught in an instance built
        /// this way go unlogged.
        /// </summary>
        public IssueUserAccessService(DAOContext context)
        {
            this.context = context;
            this.conditionalService = new UserConditionalGroupService(callingUser: null, cache: null, context: context);
        }

        /// <summary>
        /// A null issue id is ignored, and any error is caught so callers such as the workflow form
        /// handling are not interrupted.
        /// </summary>
        public async Task AddIssueToQueue(Guid?issueId)
        {
            if (!issueId.HasValue)
            {
                return;
            }

            try
            {
                var configurationValue = await context.Configuration.GetValueByKey(ConfigurationKey.UseNewIssueUserAccessLevel, "0");
                if (configurationValue == "1")
                {
                    // Unlike AddUserToQueue, no pending check is made here, so an issue can be
                    // queued more than once.
                    await context.IssueUserAccessQueue.AddToQueueAync(issueId, userId: null);
                    await context.CommitAsync();
                }
            }
            catch (Exception e)
            {
                logger?.LogDebug("[AddIssueToQueue] IssueUserAccessService " + DateTime.Now+e.Message);
            }
        }

        public async Task AddUserToQueue(Guid? userId)
        {
            if (!userId.HasValue)
            {
                return;
            }
            try
            {
                var configurationValue = await context.Configuration.GetValueByKey(ConfigurationKey.UseNewIssueUserAccessLevel, "0");
                // A user who still has a pending entry is not queued a second time.
                if (configurationValue == "1"&&!await context.IssueUserAccessQueue.IsPendingForUser(userId.Value))
                {
                    await context.IssueUserAccessQueue.AddToQueueAync(issueId: null, userId:userId);
                    await context.CommitAsync();
                }
            }
            catch (Exception e)
            {
                logger?.LogDebug("[AddUserToQueue] IssueUserAccessService" + DateTime.Now+e.Message);
            }
        }

        public async Task AddGroupToQueue(Guid? groupId)
        {
            if (!groupId.HasValue)
            {
                return;
            }

            try
            {
                var configurationValue = await context.Configuration.GetValueByKey(ConfigurationKey.UseNewIssueUserAccessLevel, "0");
                if (configurationValue == "1")
                {
                    // Expands the group to its member person ids; AddUsersToQueue then drops
                    // duplicates and members already pending.
                    var memberIds = await context.UserGroupMemberRepository.GetAllMemberPersonIds(groupId.Value);
                    await AddUsersToQueue(memberIds);
                }
            }
            catch (Exception e)
            {
                logger?.LogDebug("[AddUserToQueue] AddGroupToQueue" + DateTime.Now+e.Message);
            }
        }
        
        /// <summary>
        /// Queues the same set of users that ComputeFullAccess would process directly, leaving the
        /// work to ComputeQueue.
        /// </summary>
        public async Task AddAllAgentsAndNonAgentsLoggedInSinceToQueue(DateTime nonAgentsLoggedInSince)
        {
            try
            {
                var configurationValue = await context.Configuration.GetValueByKey(ConfigurationKey.UseNewIssueUserAccessLevel, "0");
                if (configurationValue == "1")
                {
                    var userIds = await GetAgentsAndNonAgentsLoggedInSince(nonAgentsLoggedInSince);
                    await AddUsersToQueue(userIds);
                }
            }
            catch (Exception e)
            {
                logger?.LogDebug("[IssueUserAccessService] AddAllAgentsAndNonAgentsLoggedInSinceToQueue" + DateTime.Now+e.Message);
            }
        }

        /// <summary>
        /// Has no error handling of its own, so one failing person stops the run and the exception
        /// reaches the caller.
        /// </summary>
        public async Task ComputeFullAccess(DateTime nonAgentsLoggedInSince)
        {
            logger?.LogDebug("START IssueUserAccessService" + DateTime.Now);
            var userIds = await GetAgentsAndNonAgentsLoggedInSince(nonAgentsLoggedInSince);

            foreach (var personId in userIds)
            {
                await AnalyzeAccessLevels(personId);
            }
            logger?.LogDebug("END IssueUserAccessService" + DateTime.Now);
        }

        private async Task<List<Guid>> GetAgentsAndNonAgentsLoggedInSince(DateTime nonAgentsLoggedInSince)
        {
            // Agent ids come first, then non-agents who logged in since the given time; the
            // combined list is not deduplicated here.
            var userIds = await context.PersonDAORepository.GetAllAgentIds(); 
            userIds.AddRange(await context.PersonDAORepository.GetNonAgentIdsLoggedInSince(nonAgentsLoggedInSince));
            return userIds;
        }

        private async Task AddUsersToQueue(List<Guid> userIds)
        {
            var pendingUserIds = await context.IssueUserAccessQueue.GetPendingUserIds();

            // Pending ids are read once up front. Example: userIds [A, B, A, C] with B pending
            // queues A and C once each, and all inserts are committed together below.
            foreach (var userId in userIds.Where(x => !pendingUserIds.Contains(x)).Distinct())
            {
                await context.IssueUserAccessQueue.AddToQueueAync(issueId: null, userId:userId);
            }

            await context.CommitAsync();
        }

        public async Task ComputeQueue()
        {
            logger?.LogDebug("START IssueUserAccessService Queue " + DateTime.Now);

            // Each entry goes to InProgress, then to Success with an execution time in UTC, or to
            // Failed; a failure is logged and the loop moves on to the next entry.
            var toCalculates = await context.IssueUserAccessQueue.GetAllPending();

            foreach (var toCalculate in toCalculates)
            {
                await context.IssueUserAccessQueue.EditStatusAsync(toCalculate.Id, Shared.IssueAccessQueueStatus.InProgress);
                try
                {
                    // UserId takes precedence when both ids are set; an entry with neither is
                    // marked Success without any work.
                    if (toCalculate.UserId != null)
                    {
                        await ComputeAccessForPerson(toCalculate.UserId.Value);
                    }
                    else if(toCalculate.IssueId != null)
                    {
                        await ComputeAccessForIssue(toCalculate.IssueId.Value);
                    }
                    await context.IssueUserAccessQueue.EditStatusAsync(toCalculate.Id, Shared.IssueAccessQueueStatus.Success);
                    await context.IssueUserAccessQueue.EditExecuteDateAsync(toCalculate.Id, DateTime.UtcNow);
                }
                catch (Exception e)
                {
                    await context.IssueUserAccessQueue.EditStatusAsync(toCalculate.Id, Shared.IssueAccessQueueStatus.Failed);
                    logger?.LogDebug($"[ERR] IssueUserAccessService Queue UserId - {toCalculate.UserId} IssueId - {toCalculate.IssueId}" + e.Message);
                }
            }
            logger?.LogDebug("END IssueUserAccessService Queue " + DateTime.Now);
        }

        public async Task ComputeAccessForPerson(Guid personId)
        {
            await AnalyzeAccessLevels(personId);
        }

        public async Task ComputeAccessForIssue(Guid issueId)
        {
            // Persons who already hold an access row for the issue are added to those currently
            // related, so someone no longer related has the old row removed and recomputed.
            var personIds = await GetAllRelatedPersons(issueId);
            personIds.AddRange(await context.IssueUserAccess.GetUserIdsForIssue(issueId));

            foreach (var personId in personIds.Distinct())
            {
                await AnalyzeAccessLevels(personId, issueId);
            }
        }

        private async Task AnalyzeAccessLevels(Guid personId, Guid? issueId = null)
        {
            var accessLevels = await conditionalService.GetIssueDataAccessLevels(personId);
            // Levels belonging to other users are discarded before the merge.
            accessLevels = accessLevels.Where(x => x.UserId == personId).ToList();
            if (accessLevels == null)
            {
                return;
            }

            var reducedAccessLevels = ReduceAccessLevels(accessLevels, personId);
            var issueIds = await GetIssueWithAccess(reducedAccessLevels, issueId);

            // An empty issue list is still saved, which clears the person's existing rows in that
            // scope.
            await SaveAccess(personId, issueIds, issueId);
        }

        private async Task SaveAccess(Guid personId, List<Guid> issueIds, Guid? issueId = null)
        {
            try
            {
                // The flag defaults to "1" and is passed to RemoveAllForPerson; GetIssueWithAccess
                // reads the same setting again for its query.
                var calculateConfirmedIssueUserAccessLevelValue = await context.Configuration
                    .GetValueByKey(ConfigurationKey.CalculateConfirmedIssueUserAccessLevel, "1");
                var calculateConfirmedIssueUserAccessLevel = calculateConfirmedIssueUserAccessLevelValue == "1";

                // Remove and add run in one transaction so readers never see a person with their
                // access half rebuilt. On error the old rows stay and the failure is logged and rethrown.
                await context.ExecuteInTransaction(async () =>
                {
                    if (issueId != null)
                    {
                        await context.IssueUserAccess.RemoveForPersonAndIssue(personId, issueId.Value);
                    }
                    else
                    {
                        await context.IssueUserAccess.RemoveAllForPerson(personId, calculateConfirmedIssueUserAccessLevel);
                    }

                    await context.IssueUserAccess.AddAllForPerson(personId, issueIds);
                    await context.CommitAsync();
                });
            }
            catch (Exception e)
            {
                logger?.LogError(e, $"Error with save person with Id {personId} - issue count {issueIds.Count}");
                // Rethrown so ComputeQueue marks the entry Failed and ComputeFullAccess stops.
                throw;
            }
        }

        /// <summary>
        /// Merges all levels into one by OR-ing each role flag, skipping empty levels and those
        /// without a UserAccessLevel. Example: one level granting UserAsAuthor and another granting
        /// UserAsObserver yield a single level with both set. An empty input yields just a fresh
        /// params object with nothing merged in.
        /// </summary>
        private IssueDataAccessLevel ReduceAccessLevels(List<IssueDataAccessLevel> accessLevels, Guid personId)
        {
            var reducedAccessLevel = new IssueDataAccessLevel(personId);
            reducedAccessLevel.UserAccessLevel = new IssueWithUserDataAccessLevelParams();

            foreach (var level in accessLevels.Where(x => !x.IsEmpty()))
            {
                if (level.UserAccessLevel != null)
                {
                    reducedAccessLevel.UserAccessLevel.UserAsAuthor = reducedAccessLevel.UserAccessLevel.UserAsAuthor || level.UserAccessLevel.UserAsAuthor;
                    reducedAccessLevel.UserAccessLevel.UserAsReporter = reducedAccessLevel.UserAccessLevel.UserAsReporter || level.UserAccessLevel.UserAsReporter;
                    reducedAccessLevel.UserAccessLevel.UserAsServiceRecipient = reducedAccessLevel.UserAccessLevel.UserAsServiceRecipient || level.UserAccessLevel.UserAsServiceRecipient;
                    reducedAccessLevel.UserAccessLevel.UserAsAssignee = reducedAccessLevel.UserAccessLevel.UserAsAssignee || level.UserAccessLevel.UserAsAssignee;
                    reducedAccessLevel.UserAccessLevel.UserAsObserver = reducedAccessLevel.UserAccessLevel.UserAsObserver || level.UserAccessLevel.UserAsObserver;
                    reducedAccessLevel.UserAccessLevel.UserAsAcceptor = reducedAccessLevel.UserAccessLevel.UserAsAcceptor || level.UserAccessLevel.UserAsAcceptor;
                    reducedAccessLevel.UserAccessLevel.UserAsActionStagePerformer = reducedAccessLevel.UserAccessLevel.UserAsActionStagePerformer || level.UserAccessLevel.UserAsActionStagePerformer;
                    reducedAccessLevel.UserAccessLevel.UserAsWorkflowFormFiller = reducedAccessLevel.UserAccessLevel.UserAsWorkflowFormFiller || level.UserAccessLevel.UserAsWorkflowFormFiller;
                    reducedAccessLevel.UserAccessLevel.UserAsMentioned = reducedAccessLevel.UserAccessLevel.UserAsMentioned || level.UserAccessLevel.UserAsMentioned;
                }
            }

            return reducedAccessLevel;
        }

        private async Task<List<Guid>> GetIssueWithAccess(IssueDataAccessLevel accessLevel, Guid? issueId)
        {
            var calculateConfirmedIssueUserAccessLevel = await context.Configuration.GetValueByKey(ConfigurationKey.CalculateConfirmedIssueUserAccessLevel, "1");
            bool calculateFullConfirmedIssueUserAccessLevel = calculateConfirmedIssueUserAccessLevel == "1";
            // Whether the person is an agent is looked up on each call and passed along with the
            // merged flags, the person id and the optional issue id.
            return await context.IssueRepository.GetAllForUserAccessLvels(accessLevel, userId: accessLevel.UserId, isAgent: await context.PersonDAORepository.IsAgent(accessLevel.UserId), issueId: issueId, calculateWithConfirmed: calculateFullConfirmedIssueUserAccessLevel);
        }

        private async Task<List<Guid>> GetAllRelatedPersons(Guid issueId)
        {
            return await context.IssueRepository.GetAllRelatedPersonIds(issueId);
        }
    }
}
