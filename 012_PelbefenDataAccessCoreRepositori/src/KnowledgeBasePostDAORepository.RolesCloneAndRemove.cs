/*
 * Reads and changes knowledge base posts. It finds the people linked to a post in a given relation
 * context, checks whether a post is published or archived, groups author or related-person ids per
 * post, deep-copies a post, and soft-deletes a post. The contributor, editor and reviewer lookups
 * all pass through one private query filtered by the relation context's system code. CloneAsync
 * loads the source post with its child collections and gives the copy and its children new ids so
 * they are inserted as new rows. It then copies the relations through a relation repository on the
 * same context and adds the post last. Private helpers walk a category tree and build a sort key
 * from title text in the user's language.
 */
using AutoMapper.Internal;
using Kendo.Mvc;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Tags;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Queries;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class KnowledgeBasePostDAORepository : CRUDDAORepository<KnowledgeBasePost, KnowledgeBasePostEF>
    {

        public async Task<List<Guid>> GetKnowledgeBasePostRelatedPersonsByContextSystemCode(Guid postId, Guid contextSystemCode)
        {
            // Only relations that carry a person are kept. No Distinct is applied, so a person
            // linked twice in the same context appears twice.
            return await _context.KnowledgeBasePostRelation.Where(x => x.KnowledgeBasePostId == postId && x.PersonId.HasValue && x.KnowledgeBasePostRelationContext.SystemCode == contextSystemCode ).Select(x=>x.Person.Id).ToListAsync();
        }
        public async Task<bool> IsPublished(Guid postId)
        {
            var kb = await _context.KnowledgeBasePost.FirstOrDefaultAsync(kb => kb.Id == postId);
            // A post counts as published only when it has a publish date and its status is not
            // Draft. For example, a Draft post with a publish date returns false.
            return kb.PublishDate != null && kb.Status != Pelbefen.Shared.EKnowledgeBasePostStatus.Draft;

        }

        public async Task<bool> IsArchived(Guid postId)
        {
            var kb = await _context.KnowledgeBasePost.FirstOrDefaultAsync(kb => kb.Id == postId);
            // Archived depends only on the archive date being set, whatever the status is.
            return kb.ArchiveDate != null;
        }

        public async Task<Dictionary<Guid, List<Guid>>> GetAllGroupedByAuthorId(List<Guid> postIds)
        {
            // The post itself holds its author.
            var authors = await _context.KnowledgeBasePost.Where(x => postIds.Contains(x.Id) && x.AuthorId != null).Select(x => new { x.Id, AuthorId = x.AuthorId.Value }).ToListAsync();
            // Posts without an author are absent from the dictionary, not present with an
            // empty list.
            return authors.GroupBy(x => x.Id).ToDictionary(x => x.Key, x => x.Select(r => r.AuthorId).ToList());
        }

        public async Task<Dictionary<Guid, List<Guid>>> GetAllGroupedByContributorId(List<Guid> postIds)
        {
            return await GetAllGroupedByContextStstemCode(postIds, KnowledgeBasePostPersonRelationContextCode.Contributor);
        }

        public async Task<Dictionary<Guid, List<Guid>>> GetAllGroupedByEditorId(List<Guid> postIds)
        {
            return await GetAllGroupedByContextStstemCode(postIds, KnowledgeBasePostPersonRelationContextCode.Editor);
        }

        public async Task<Dictionary<Guid, List<Guid>>> GetAllGroupedByReviewerId(List<Guid> postIds)
        {
            return await GetAllGroupedByContextStstemCode(postIds, KnowledgeBasePostPersonRelationContextCode.Reviewer);
        }
        /// <summary>
        /// The matching relations are loaded in full and then grouped in memory by post id. For
        /// example, two reviewer rows for post P give P mapped to [r1, r2]. Posts with no matching
        /// relation have no key in the result.
        /// </summary>
        private async Task<Dictionary<Guid, List<Guid>>> GetAllGroupedByContextStstemCode(List<Guid> postIds, Guid contextSystemCode)
        {
            var authors = await _context.KnowledgeBasePostRelation.Where(x => postIds.Contains((Guid)x.KnowledgeBasePostId) && x.PersonId != null && x.KnowledgeBasePostRelationContext.SystemCode == contextSystemCode).ToListAsync();
            return authors.GroupBy(x => x.KnowledgeBasePostId.Value).Select(x => new { Key = x.Key, postIds = x.Select(r => r.PersonId.Value).ToList() }).ToDictionary(x => x.Key, x => x.postIds);
        }

        public override async Task<Guid> CloneAsync(Guid id, string cloneName)
        {
            // Loading the title, body and summary translation entries, the tags and the eligible
            // groups with the post is what lets the steps below give them new ids. Collections not
            // named here are not copied along this path.
            var dq = new DataQuery()
                .AddWith("Title.Entries")
                .AddWith("Body.Entries")
                .AddWith("Summary.Entries")
                .AddWith("Tags")
                .AddWith("EligibleUserConditionalGroups");
            ;


            var copy = (await GetAsync(new List<Guid>() { id }, dq)).Data[0];

            // A copy of a copy attaches to the same root. If the source has a parent, that parent
            // is used; otherwise the source itself becomes the parent.
            var parentId = copy.ParentId ?? id;
            // The version is the number of existing children of the root plus one. With three
            // earlier copies it becomes "4." followed by the local date formatted as yyyyMMdd.
            int version = _context.KnowledgeBasePost.Where(x => x.ParentId == parentId).Count() + 1;

            copy.Id = Guid.NewGuid();
            copy.ParentId = copy.ParentId ?? id;
            // Each translation gets a new id and its entries are pointed at it, so the copy owns
            // its own translation rows instead of sharing them with the source. TitleId, SummaryId
            // and BodyId are then set to match.
            copy.Title.Id = Guid.NewGuid();
            copy.Version = (version) + "." + DateTime.Now.ToString("yyyyMMdd");
            foreach (var entry in copy.Title.Entries)
            {
                entry.Id = Guid.NewGuid();
                entry.TranslationId = copy.Title.Id;
            }
            copy.TitleId = copy.Title.Id;
            copy.Summary.Id = Guid.NewGuid();
            foreach (var entry in copy.Summary.Entries)
            {
                entry.Id = Guid.NewGuid();
                entry.TranslationId = copy.Summary.Id;
            }
            copy.SummaryId = copy.Summary.Id;
            copy.Body.Id = Guid.NewGuid();
            foreach (var entry in copy.Body.Entries)
            {
                entry.Id = Guid.NewGuid();
                entry.TranslationId = copy.Body.Id;
            }
            copy.BodyId = copy.Body.Id;

            // Counters, the rating, review dates and the System flag are reset so the copy starts
            // as a fresh, non-system post.
            copy.CreatedDate = DateTime.Now;
            copy.UpdatedDate = null;
            copy.ViewsCount = 0;
            copy.DislikeCount = 0;
            copy.LikeCount = 0;
            copy.RatingAverage = 0;
            copy.System = false;
            copy.LastReviewDate = null;
            copy.NextReviewDate = null;

            // Tags and eligible groups get new ids and point at the copy's id, so they are
            // inserted as new child rows.
            foreach (var tag in copy.Tags)
            {
                tag.Id = Guid.NewGuid();
                tag.KnowledgeBasePostId = copy.Id;
            }
            foreach (var item in copy.EligibleUserConditionalGroups)
            {
                item.Id = Guid.NewGuid();
                item.KnowledgeBasePostId = copy.Id;
            }

            // The relations are read without tracking for the source post. Each is re-keyed to the
            // copy and added one by one before the post itself is added.
            var kbRelRepo = new KnowledgeBasePostRelationDAORepository(_context, mapper);
            var allRels = (await kbRelRepo.GetAllForKnowledgeBasePostAsNoTrackingAsync(id, new DataQuery())).Data;

            foreach (var item in allRels)
            {
                item.Id = Guid.NewGuid();
                item.KnowledgeBasePostId = copy.Id;
                await kbRelRepo.AddAsync(item);
            }

            

            await AddAsync(copy);

            return copy.Id;
        }

        public async Task<int> RemoveKbPostAsync(Guid kbPostId)
        {
            // Sets DeletedDate to the current UTC time in a single database update without loading
            // the entity. It returns the number of affected rows, which is 0 when no post has that
            // id.
            return await GetEntityRepository().Where(x => x.Id == kbPostId).ExecuteUpdateAsync(x => x.SetProperty(x => x.DeletedDate, DateTime.UtcNow));
        }

        /// <summary>
        /// Depth-first walk in which each child is yielded before its own descendants. Each visited
        /// category runs one query, and the queries run lazily as the sequence is enumerated.
        /// </summary>
        private IEnumerable<KnowledgeBaseCategoryEF> GetDescendantCategories(KnowledgeBaseCategoryEF category)
        {
            var children = _context.KnowledgeBaseCategory
                .Where(c => c.ParentId == category.Id).ToList();

            foreach (var child in children)
            {
                yield return child;
                foreach (var descendant in GetDescendantCategories(child))
                {
                    yield return descendant;
                }
            }
        }

        private Expression<Func<KnowledgeBasePostEF, object?>> lambdaExpressionSortByTranslationText(SortDescriptor x)
        {
            // Posts with no title entry in the context's UserLanguage get a null sort key.
            return y => y.Title.Entries.FirstOrDefault(z => z.LanguageCode == _context.UserLanguage).Text;
        }
    }
}
