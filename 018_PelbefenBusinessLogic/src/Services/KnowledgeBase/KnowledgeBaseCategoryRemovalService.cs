/*
 * Deletes knowledge-base categories together with their posts, either one category's subtree or
 * every category of a knowledge base. Both public entry points fetch categories from the
 * repository and arrange them so that children come before parents. They then pass them to a
 * shared loop that removes each category's posts and then the category itself, one repository call
 * at a time.
 */
using Microsoft.Extensions.Logging;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;

namespace Pelbefen.BusinessLogic.Services.KnowledgeBase
{
    public class KnowledgeBaseCategoryRemovalService
    {
        private readonly DAOContext _context;

        public KnowledgeBaseCategoryRemovalService(DAOContext context)
        {
            _context = context;
        }

        public async Task RemoveCategoryAndPostsWithSubtreeAsync(
            Guid categoryId,
            Guid userId,
            Guid? identityId,
            CancellationToken ct)
        {
            // The category and its descendants are removed in the reverse of the repository's
            // order, so any descendant listed after its ancestor is deleted before that ancestor.
            var categories =
                await _context.KnowledgeBaseCategoryRepository.GetAllSubcategoriesWithSelfAsync(categoryId);

            await RemoveCategoriesAsync(categories.AsEnumerable().Reverse(), userId, identityId, ct);
        }

        public async Task RemoveAllCategoriesAndPostsForKnowledgeBaseAsync(
            Guid knowledgeBaseId,
            Guid userId,
            Guid? identityId,
            CancellationToken ct)
        {
            var categories = await _context.KnowledgeBaseCategoryRepository.GetAllForKnowledgeBaseAsync(knowledgeBaseId);
            
            // The fetched categories are sorted here into leaves-first order so that no parent is
            // removed while a child of it still exists.
            var ordered = OrderLeavesFirst(categories.Data);
            await RemoveCategoriesAsync(ordered, userId, identityId, ct);
        }

        private async Task RemoveCategoriesAsync(
                    IEnumerable<KnowledgeBaseCategory> categories,
                    Guid userId,
                    Guid? identityId,
                    CancellationToken ct)
        {
            foreach (var category in categories)
            {
                // Each category's posts are removed before the category itself, and categories are
                // handled strictly in the order given.
                var posts = await _context.KnowledgeBasePostRepository.GetAllForKnowledgeBaseCategory(category.Id);

                foreach (var post in posts.Data)
                {
                    await _context.KnowledgeBasePostRepository.RemoveKbPostAsync(post.Id);
                }

                await _context.KnowledgeBaseCategoryRepository.RemoveKbCategoryAsync(category.Id, userId, identityId);
            }
        }

        private static List<KnowledgeBaseCategory> OrderLeavesFirst(IEnumerable<KnowledgeBaseCategory> categories)
        {
            var list = categories.ToList();

            // A root is a category with no parent or whose parent is absent from the list, so a
            // partial set is still walked from its topmost members.
            var roots = list
                .Where(x => x.ParentId == null ||
                            list.All(p => p.Id != x.ParentId))
                .ToList();

            var byParent = list.ToLookup(x => x.ParentId);

            var result = new List<KnowledgeBaseCategory>(list.Count);
            var visited = new HashSet<Guid>();

            foreach (var root in roots)
                Walk(root);

            return result;

            // Post-order walk that adds children before their parent, e.g. root A, child B and
            // grandchild C yield C, B, A; the visited set keeps a category reached twice from
            // being added twice.
            void Walk(KnowledgeBaseCategory node)
            {
                if (!visited.Add(node.Id))
                    return;

                foreach (var child in byParent[node.Id])
                    Walk(child);

                result.Add(node);
            }
        }
    }
}
