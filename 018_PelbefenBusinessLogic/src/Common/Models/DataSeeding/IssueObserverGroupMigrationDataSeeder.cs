/*
 * Moves observer-group assignments stored on issues into IssueRelation rows. It loads (issueId,
 * userGroupId) pairs and resolves the relation context id for the observer-group system code. That
 * context is the one IssueObserverGroupRelationContextDataSeeder creates. It then adds one
 * relation per pair, committing in batches.
 */
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class IssueObserverGroupMigrationDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DataAccess.Core.Context.DAOContext context)
        {
            var issues = await context.IssueRepository.GetAllIdsWithAssignedObserverGroupAsync();

            var observerGroupContextId = await context.IssueRelationContextRepository.GetRelationContextIdBySystemCode(IssueUserGroupRelationContextCode.ObserverGroup);

            int counter = 0;
            foreach (var (issueId, userGroupId) in issues)
            {
                var issueRelation = new IssueRelation()
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    IssueId = issueId,
                    UserGroupId = userGroupId,
                    CreatedDate = DateTime.UtcNow,
                    IssueRelationContextId = observerGroupContextId,
                };

                await context.IssueRelationRepository.AddAsync(issueRelation);
                counter++;

                // Commits every 1000 additions. For example, 2500 pairs commit after the 1000th
                // and 2000th additions, and the last 500 are saved by the final commit below.
                if (counter % 1000 == 0)
                {
                    await context.CommitAsync();
                }
            }

            // Saves whatever is left after the last full batch. It also runs when there are no
            // pairs at all.
            await context.CommitAsync();
        }
    }
}
