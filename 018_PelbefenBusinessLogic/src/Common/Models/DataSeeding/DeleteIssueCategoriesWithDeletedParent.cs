/*
 * Takes each soft-deleted issue category that records who removed it and soft-deletes its whole
 * subtree under that same person. It goes depth first, saving each edit through the repository,
 * and commits once at the end.
 */
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class DeleteIssueCategoriesWithDeletedParent : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var issueCategories = (await context.IssueCategoryRepository.GetAllDeleted()).Data;
        // Categories without a RemovedById are skipped, because there is no person to attribute
        // the deletion to.
        foreach (var issueCategory in issueCategories.Where(x => x.RemovedById.HasValue))
        {
            await Soft(issueCategory, issueCategory.RemovedById!.Value);
        }
        await context.CommitAsync();
        
        // Recurses into the children before marking the category itself, so every descendant is
        // soft-deleted and edited before its parent is.
        async Task Soft(Domain.Entities.HelpDdesk.IssueCategory issueCategory, Guid personId)
        {
            var children = (await context.IssueCategoryRepository.GetAllForParentAsync(issueCategory.Id)).Data;
            // A null child list is treated as a leaf, and recursion stops there.
            if (children != null)
            {
                foreach (var child in children)
                {
                    await Soft(child, personId);
                }
            }
            issueCategory.SoftDelete(personId);
            await context.IssueCategoryRepository.EditAsync(issueCategory);
        }
    }
}
