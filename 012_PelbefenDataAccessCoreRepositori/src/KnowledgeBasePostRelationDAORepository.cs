/*
 * Reads knowledge-base post relation rows through Entity Framework. Each public method builds a
 * filtered query over the relation set, and most pass it with a DataQuery to the inherited
 * GetAllAsync, which returns a DataAccessResult of mapped domain relations. GetEntityRepository
 * supplies that same set to the inherited CRUD members. Separately, one method walks category
 * parent links to collect every descendant of a category. Another projects the persons related to
 * a post into list DTOs and adds a total count.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    /// <summary>
    /// KnowledgeBasePostRelation - KnowledgeBasePostRelationDAORepository
    /// </summary>
    public class KnowledgeBasePostRelationDAORepository : CRUDDAORepository<KnowledgeBasePostRelation, KnowledgeBasePostRelationEF>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="context"></param>
        /// <param name="mapper"></param>
        public KnowledgeBasePostRelationDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {

        }

        /// <summary>
        /// Method for retrieving repository
        /// </summary>
        /// <returns></returns>
        protected override DbSet<KnowledgeBasePostRelationEF> GetEntityRepository()
        {
            return _context.KnowledgeBasePostRelation;
        }


        /// <summary>
        /// Returns the relations of one knowledge base that userId may see. Deleted posts are
        /// always excluded, and drafts are kept only when the user is the post's author or last
        /// author. The results are ordered newest update first, then narrowed by groups and search
        /// text, and the requested navigation data is loaded.
        /// </summary>
        public Task<DataAccessResult<KnowledgeBasePostRelation>> GetAllForKnowledgeBaseAsync(Guid knowledgeBaseId, string searchText, Guid userId, List<Guid> userGroupIds, DataQuery dataQuery)
        {
            // Example: a Draft post written by another user is dropped, but a Draft post whose
            // LastAuthorId equals userId is kept.
            IQueryable<KnowledgeBasePostRelationEF> query =_context.KnowledgeBasePostRelation.Where(item => item.KnowledgeBaseId == knowledgeBaseId
                                                                    && (
                                                                         (item.KnowledgeBasePost.AuthorId == userId && item.KnowledgeBasePost.Status != EKnowledgeBasePostStatus.Deleted)
                                                                         ||
                                                                         (item.KnowledgeBasePost.LastAuthorId == userId && item.KnowledgeBasePost.Status != EKnowledgeBasePostStatus.Deleted)
                                                                         ||
                                                                         (item.KnowledgeBasePost.Status != EKnowledgeBasePostStatus.Deleted && item.KnowledgeBasePost.Status != EKnowledgeBasePostStatus.Draft)
                                                                        ))
                .OrderByDescending(item => item.KnowledgeBasePost.UpdatedDate);

            // With a null group list, no group filter is applied. Otherwise a post with no
            // eligible groups is open to everyone, and a post with groups needs at least one match.
            if (userGroupIds is not null)
            {
                query = query.Where(x => !x.KnowledgeBasePost.EligibleUserConditionalGroups.Any() || x.KnowledgeBasePost.EligibleUserConditionalGroups.Any(y => userGroupIds.Contains(y.UserConditionalGroupId)));
            }

            // A null or empty search text applies no text filter.
            if (!string.IsNullOrEmpty(searchText))
            {
                // Both sides are upper-cased, so the match ignores case: "vpn" becomes "VPN" and
                // matches a title "Vpn setup". Only the TitleOld, SummaryOld and BodyOld columns
                // are searched.
                searchText = searchText.ToUpper();
                query = query.Where(x => (!string.IsNullOrEmpty(x.KnowledgeBasePost.TitleOld) && x.KnowledgeBasePost.TitleOld.ToUpper().Contains(searchText))
                                           || (!string.IsNullOrEmpty(x.KnowledgeBasePost.SummaryOld) && x.KnowledgeBasePost.SummaryOld.ToUpper().Contains(searchText))
                                           || (!string.IsNullOrEmpty(x.KnowledgeBasePost.BodyOld) && x.KnowledgeBasePost.BodyOld.ToUpper().Contains(searchText)));
            }

            // Remove both tests for the include name and consumes it from the caller's With list,
            // so the list is changed. A null With counts as not requested.
            if (dataQuery.With?.Remove("KnowledgeBasePost") ?? false)
            {
                query = query.Include(c => c.KnowledgeBasePost);

                // The author is loaded only when the post itself was requested. With only
                // "KnowledgeBasePost.Author" in With, nothing is included and that entry stays in
                // the list.
                if (dataQuery.With?.Remove("KnowledgeBasePost.Author") ?? false)
                {
                    query = query.Include(c => c.KnowledgeBasePost).ThenInclude(c => c.Author);
                }
            }

            // Every filter and include is already in the query, so GetAllAsync applies only the
            // dataQuery options on top.
            return GetAllAsync(query, dataQuery);
        }


        public Task<DataAccessResult<KnowledgeBasePostRelation>> GetAllForKnowledgeBasePostAsync(Guid knowledgeBasePostId, DataQuery dataQuery)
        {
            return GetAllAsync(_context.KnowledgeBasePostRelation.Where(item => item.KnowledgeBasePostId == knowledgeBasePostId), dataQuery);
        }

        /// <summary>
        /// Uses the same filter as GetAllForKnowledgeBasePostAsync, but the context does not track
        /// the loaded entities, so later changes to them are not saved through it.
        /// </summary>
        public Task<DataAccessResult<KnowledgeBasePostRelation>> GetAllForKnowledgeBasePostAsNoTrackingAsync(Guid knowledgeBasePostId, DataQuery dataQuery)
        {
            return GetAllAsync(_context.KnowledgeBasePostRelation.Where(item => item.KnowledgeBasePostId == knowledgeBasePostId).AsNoTracking(), dataQuery);
        }

        /// <summary>
        /// Returns every descendant of the category, not the category itself, mapped to domain
        /// categories. The category is looked up by key with Find first.
        /// </summary>
        public DataAccessResult<KnowledgeBaseCategory> GetChildsRecuresive(Guid KnowledgeBaseCategoryId)
        {
            var _kbCategory = _context.KnowledgeBaseCategory.Find(KnowledgeBaseCategoryId);
            var _kbChildCategories = GetAllKnowledgeBaseChildCategoriesRecuresively(_kbCategory).ToList();

            return new DataAccessResult<KnowledgeBaseCategory>(mapper.Map<List<KnowledgeBaseCategory>>(_kbChildCategories));
        }

        #region private methods

        /// <summary>
        /// Yields categories depth-first in pre-order and runs one database query for each visited
        /// category. Example: if A has children B and C, and B has child D, the order is B, D, C.
        /// </summary>
        private IEnumerable<KnowledgeBaseCategoryEF> GetAllKnowledgeBaseChildCategoriesRecuresively(KnowledgeBaseCategoryEF category)
        {
            // ToList finishes this level's query before the nested queries for each child run.
            var kbChildCategories = _context.KnowledgeBaseCategory.Where(c => c.ParentId == category.Id).ToList();
            foreach (var child in kbChildCategories)
            {
                yield return child;

                foreach (var descendant in GetAllKnowledgeBaseChildCategoriesRecuresively(child))
                {
                    yield return descendant;
                }
            }
        }

        #endregion

        public Task<DataAccessResult<KnowledgeBasePostRelation>> GetKnowledgeBasePostFileAttachmentRelation(Guid postId, Guid fileAttachmentId)
        {
            // An empty DataQuery means GetAllAsync gets default options.
            return GetAllAsync(_context.KnowledgeBasePostRelation.Where(x => x.KnowledgeBasePostId == postId && x.FileAttachmentId == fileAttachmentId), new DataQuery());
        }

        public async Task<DataAccessResult<KnowledgeBasePostRelation>> GetForKnowledgeBasePost(Guid postId)
        {
            // Only relations without a file attachment are returned, so attachment relations of
            // the post are left out.
            return await GetAllAsync(_context.KnowledgeBasePostRelation.Where(item => item.KnowledgeBasePostId == postId && item.FileAttachmentId == null), new DataQuery());
        }

        /// <summary>
        /// Lists the persons related to a post. When contextSystemCode is given, only relations
        /// whose context has that SystemCode are kept.
        /// </summary>
        public async Task<DataAccessResult<Web.DTO.Core.Person.PersonListDto>> GetAllRelatedPersonForListAsync(DataQuery dataQuery, Guid postId, Guid? contextSystemCode)
        {
            var query = _context.KnowledgeBasePostRelation.Where(x => x.KnowledgeBasePostId == postId && x.PersonId != null);
            if (contextSystemCode != null)
            {
                query = query.Where(x => x.KnowledgeBasePostRelationContext.SystemCode == contextSystemCode);
            }

            // The projection to PersonListDto runs inside the database query, so relation entities
            // are never loaded.
            var _result = new DataAccessResult<Web.DTO.Core.Person.PersonListDto>(
                       await query.Select(x => new Web.DTO.Core.Person.PersonListDto
                       {
                           Id = x.Person.Id,
                           FullName = x.Person.FullName,
                           Login = x.Person.UserLogins,
                           DisplayValue = x.Person.DisplayValue
                       }).ToListAsync());

            // The count is a second database query over the same filter as the list.
            _result.SetTotalCount(await query.CountAsync());
            return _result;
        }

        public async Task<bool> ExistsPersonRelation(Guid postId, Guid contextId, Guid personId)
        {
            // Returns true if at least one relation links this post, context and person.
            return await _context.KnowledgeBasePostRelation.AnyAsync(x => x.KnowledgeBasePostId == postId && x.KnowledgeBasePostRelationContextId == contextId && x.PersonId == personId);
        }

        public Task<DataAccessResult<KnowledgeBasePostRelation>> GetKnowledgeBasePostPersonRelation(Guid postId, Guid contextId, Guid personId)
        {
            // Uses the same post, context and person filter as ExistsPersonRelation but returns
            // the matching rows.
            return GetAllAsync(_context.KnowledgeBasePostRelation.Where(x => x.KnowledgeBasePostId == postId && x.KnowledgeBasePostRelationContextId == contextId && x.PersonId == personId), new DataQuery());
        }
    }
}
