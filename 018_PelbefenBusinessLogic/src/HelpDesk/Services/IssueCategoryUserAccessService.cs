/*
 * Maintains a per-horizon queue of users whose issue-category access must be recomputed, and
 * performs that recomputation. Most of the Add methods enqueue users only while
 * UseNewIssueCategoryUserAccessLevel is "1", and a user who already has a pending entry is never
 * queued again. ComputeQueue handles pending entries per user, and ComputeFullAgentAccess walks
 * all agents. Both end in AnalyzeAccessLevels, which asks UserConditionalGroupService for the
 * person's issue-category data access levels, merges them in ReduceAccessLevels and writes only
 * the differences through SaveAccess. Every step reads and writes through the single DAOContext
 * passed to the constructor.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.Services;
public class IssueCategoryUserAccessService
{
    /// <summary>
    /// Retention cutoff for RemoveFinishedQueueItems. With 7, the call passes UtcNow minus seven
    /// days to RemoveFinishedOlderThan.
    /// </summary>
    private const int QueueRetentionDays = 7;

    private readonly DAOContext context;
    private readonly UserConditionalGroupService conditionalService;
    /// <summary>
    /// Stays null when the single-argument constructor is used; calls written as logger?. then skip
    /// logging.
    /// </summary>
    private readonly ILogger<IssueCategoryUserAccessCalculationService> logger;

    public IssueCategoryUserAccessService(DAOContext context, ILogger<IssueCategoryUserAccessCalculationService> logger)
    {
        this.context = context;
        this.logger = logger;
        // The conditional-group service is built over this same context, so its reads target the
        // same horizon as the queue and access tables.
        conditionalService = new UserConditionalGroupService(null, null, context);
    }

    public IssueCategoryUserAccessService(DAOContext context)
    {
        this.context = context;
        conditionalService = new UserConditionalGroupService(null, null, context);
    }

    public async Task AddUserToQueue(Guid? userId)
    {
        // A null id is ignored without touching the database.
        if (!userId.HasValue) return;

        try
        {
            var isActive = await context.Configuration.GetValueByKey(ConfigurationKey.UseNewIssueCategoryUserAccessLevel, "0") == "1";
            // Nothing is queued while the flag is off. A user who already has a pending entry is
            // not queued twice.
            if (isActive && !await context.IssueCategoryUserAccessQueue.IsPendingForUser(userId.Value))
            {
                await context.IssueCategoryUserAccessQueue.AddToQueueAync(userId);
                await context.CommitAsync();
            }
        }
        catch (Exception ex)
        {
            // Errors are swallowed and logged only at Debug level, so callers never see a failure
            // to queue.
            logger?.LogDebug("[AddUserToQueue] IssueCategoryUserAccessService" + DateTime.Now.ToString() + ex.Message);
        }
    }

    public async Task AddNonAgentUserToQueue(Guid? userId)
    {
        if (!userId.HasValue) return;

        try
        {
            var isActive = await context.Configuration.GetValueByKey(ConfigurationKey.UseNewIssueCategoryUserAccessLevel, "0") == "1";
            // Agents are skipped here because ComputeFullAgentAccess recomputes every agent in the
            // full pass. The checks run in order: flag, then agent status, then pending entry.
            if (isActive && !await context.PersonDAORepository.IsAgent(userId.Value) && !await context.IssueCategoryUserAccessQueue.IsPendingForUser(userId.Value))
            {
                await context.IssueCategoryUserAccessQueue.AddToQueueAync(userId);
                await context.CommitAsync();
            }
        }
        catch (Exception ex)
        {
            logger?.LogDebug("[AddNonAgentUserToQueue] IssueCategoryUserAccessService" + DateTime.Now.ToString() + ex.Message);
        }
    }

    public async Task AddNonAgentsLoggedInSinceToQueue(DateTime date)
    {
        // This method neither checks the flag nor catches errors. CalculateFullAccess calls it
        // only for active horizons, and any exception propagates to the caller.
        var userIds = await context.PersonDAORepository.GetNonAgentIdsLoggedInSince(date);
        await AddUsersToQueue(userIds);
    }

    public async Task AddAllAgentsToQueue()
    {
        try
        {
            var isActive = await context.Configuration.GetValueByKey(ConfigurationKey.UseNewIssueCategoryUserAccessLevel, "0") == "1";
            if (isActive)
            {
                var userIds = await context.PersonDAORepository.GetAllAgentIds();
                await AddUsersToQueue(userIds);
            }
        }
        catch (Exception ex)
        {
            logger?.LogDebug("[IssueCategoryUserAccessService] AddAllAgentsToQueue" + DateTime.Now.ToString() + ex.Message);
        }
    }

    public async Task AddAllAgentsAndNonAgentsLoggedInSinceToQueue(DateTime nonAgentsLoggedInSince)
    {
        try
        {
            var isActive = await context.Configuration.GetValueByKey(ConfigurationKey.UseNewIssueCategoryUserAccessLevel, "0") == "1";
            if (isActive)
            {
                var userIds = await context.PersonDAORepository.GetAllAgentIds();
                // AddRange extends the agent list in place. An id returned by both queries is
                // collapsed later by Distinct in AddUsersToQueue.
                userIds.AddRange(await context.PersonDAORepository.GetNonAgentIdsLoggedInSince(nonAgentsLoggedInSince));
                await AddUsersToQueue(userIds);
            }
        }
        catch (Exception ex)
        {
            logger?.LogDebug("[IssueCategoryUserAccessService] AddAllAgentsAndNonAgentsLoggedInSinceToQueue" + DateTime.Now.ToString() + ex.Message);
        }
    }

    private async Task AddUsersToQueue(List<Guid> userIds)
    {
        // Pending ids are loaded once, then the input is filtered and deduplicated in memory. For
        // example, input [A, B, B, C] with C pending gives toAdd [A, B].
        var pendingUserIds = await context.IssueCategoryUserAccessQueue.GetPendingUserIds();
        var toAdd = userIds.Where(x => !pendingUserIds.Contains(x)).Distinct().ToList();
        foreach (var userId in toAdd)
        {
            await context.IssueCategoryUserAccessQueue.AddToQueueAync(userId);
        }
        // All new entries are saved in one commit, and that commit also runs when toAdd is empty.
        await context.CommitAsync();
        logger?.LogDebug("IssueCategoryUserAccessService - added {Count} users to queue", toAdd.Count);
    }

    public async Task ComputeFullAgentAccess(CancellationToken cancellationToken = default)
    {
        logger.LogDebug("START IssueCategoryUserAccessService" + DateTime.Now.ToString());

        var users = await context.PersonDAORepository.GetAllAgentIds();

        // Agents are processed one at a time and bypass the queue. An exception rethrown by
        // SaveAccess stops the loop, so later agents stay unchanged for this call.
        foreach (var person in users)
        {
            await AnalyzeAccessLevels(person);
        }

        logger.LogDebug("END IssueCategoryUserAccessService" + DateTime.Now.ToString());
    }

    public async Task ComputeQueue()
    {
        logger.LogDebug("START IssueCategoryUserAccessService Queue " + DateTime.Now.ToString());

        var queueItems = await context.IssueCategoryUserAccessQueue.GetAllPending();

        // Grouping by UserId means a user with several pending entries is computed once, and all
        // of that user's entry ids share one status.
        foreach (var userItems in queueItems.GroupBy(x => x.UserId))
        {
            var ids = userItems.Select(x => x.Id).ToList();
            // Entries are marked InProgress before computing, so they carry that status while the
            // computation runs.
            await context.IssueCategoryUserAccessQueue.EditStatusAsync(ids, IssueAccessQueueStatus.InProgress);
            try
            {
                // A group whose UserId is null is marked Success without any computation.
                if (userItems.Key.HasValue)
                {
                    await ComputeAccessForPerson(userItems.Key.Value);

                }

                // The execute date is recorded in UTC, the same clock used for the cutoff in
                // RemoveFinishedQueueItems.
                await context.IssueCategoryUserAccessQueue.EditStatusAndExecuteDateAsync(ids, IssueAccessQueueStatus.Success, DateTime.UtcNow);
            }
            catch (Exception ex)
            {
                // A failure only affects this user's entries, and the loop continues with the next
                // user.
                await context.IssueCategoryUserAccessQueue.EditStatusAsync(ids, IssueAccessQueueStatus.Failed);
                logger?.LogDebug($"[ERR] IssueCategoryUserAccessService Queue UserId - {userItems.Key}" + ex.Message);
            }
        }
        logger.LogDebug("END IssueCategoryUserAccessService Queue " + DateTime.Now.ToString());
    }

    public async Task RemoveFinishedQueueItems()
    {
        var removedCount = await context.IssueCategoryUserAccessQueue.RemoveFinishedOlderThan(DateTime.UtcNow.AddDays(-QueueRetentionDays));
        logger?.LogDebug("IssueCategoryUserAccessService - removed {Count} finished queue items", removedCount);
    }

    public async Task ComputeAccessForPerson(Guid personId)
    {
        await AnalyzeAccessLevels(personId);
    }

    private async Task AnalyzeAccessLevels(Guid personId) 
    {        
        if (personId == Guid.Parse("309B41E4-1945-43B3-BC30-AC224A51520F"))
        {
            Console.WriteLine("ADMIN");
        }

        var personAccessLevels = await conditionalService.GetIssueDataAccessLevels(personId, new List<DataAccessLevelType> { DataAccessLevelType.IssueCategoryDataAccessLevel });
        // When no access levels come back, the method returns and the person's stored category
        // rows stay as they were.
        if (personAccessLevels is null) return;

        var person = ReduceAccessLevels(personAccessLevels, personId);

        // Only the category id list is persisted, not AnyCategory itself, so a person with
        // AnyCategory ends up with no stored rows.
        await SaveAccess(personId, person.CategoryAccessLevel.AllowedIssueCategories);
    }

    private async Task SaveAccess(Guid personId, List<Guid> issueCategoryIds)
    {
        try
        {
            // A null list counts as empty, which removes every stored category for the person.
            var newIds = issueCategoryIds?.ToHashSet() ?? new HashSet<Guid>();

            var existingIds = await context.IssueCategoryUserAccess.GetIssueCategoryIdsForPerson(personId);

            // Diff example: stored {A, B} and new {B, C} give toRemove [A] and toAdd [C], so only
            // those rows are touched.
            var toRemove = existingIds.Where(x => !newIds.Contains(x)).ToList();
            var toAdd = newIds.Except(existingIds).ToList();

            if (toRemove.Count == 0 && toAdd.Count == 0) return; //zadne zmemy

            // Removals and additions are committed together in one transaction. A failure is
            // logged and rethrown, so the queue entry is marked Failed.
            await context.ExecuteInTransaction(async () =>
            {
                if (toRemove.Count > 0)
                    await context.IssueCategoryUserAccess.RemoveForPerson(personId, toRemove);

                if (toAdd.Count > 0)
                    context.IssueCategoryUserAccess.AddAllForPerson(personId, toAdd);

                await context.CommitAsync();
            });
        }
        catch (Exception ex)
        {
            logger?.LogError(ex, $"Error with save person with Id {personId} - issue category count {issueCategoryIds?.Count}");
            throw;
        }
    }

    /// <summary>
    /// Merges all non-empty access levels into one: allowed categories are unioned and AnyCategory
    /// is OR-ed. For example, levels allowing {A, B} and {B, C} give [A, B, C]. The returned object
    /// is built fresh for personId, and none of the input levels is modified.
    /// </summary>
    private IssueDataAccessLevel ReduceAccessLevels(List<IssueDataAccessLevel> accessLevels, Guid personId)
    {
        var result = new IssueDataAccessLevel(personId);
        result.CategoryAccessLevel = new IssueWithCategoriesDataAccessLevelParams();
        var aggregatedIds = new HashSet<Guid>();

        foreach (var param in accessLevels.Where(x => !x.IsEmpty()))
        {
            if (param.CategoryAccessLevel is { } issueParam)
            {
                if (issueParam.AllowedIssueCategories?.Any() == true)
                    aggregatedIds.UnionWith(issueParam.AllowedIssueCategories);

                result.CategoryAccessLevel.AnyCategory = result.CategoryAccessLevel.AnyCategory || issueParam.AnyCategory;
            }
        }

        // When any level grants AnyCategory, the specific ids are dropped, so SaveAccess receives
        // an empty list.
        result.CategoryAccessLevel.AllowedIssueCategories = result.CategoryAccessLevel.AnyCategory ? new List<Guid>() : aggregatedIds.ToList();
        return result;
    }
}
