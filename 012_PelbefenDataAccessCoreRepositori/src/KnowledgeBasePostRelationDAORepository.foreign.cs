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
    public partial class KnowledgeBasePostRelationDAORepository : CRUDDAORepository<KnowledgeBasePostRelation, KnowledgeBasePostRelationEF>
    {


        /// <summary>
        /// Posts are matched on the category and all of its descendants. Visibility, group and
        /// search filters match GetAllForKnowledgeBaseAsync.
        /// </summary>
        public Task<DataAccessResult<KnowledgeBasePostRelation>> GetAllForKnowledgeBaseCategoryAsync(Guid knowledgeBaseCategoryId, string searchText, Guid userId, List<Guid> userGroupIds, DataQuery dataQuery)
        {
            // Runs synchronously and issues one database query per category visited, before the
            // main query is built.
            var _childs = GetChildsRecuresive(knowledgeBaseCategoryId);
            var categoryIds = _childs.Data.Select(item => item.Id).ToList();
            // The requested category is added after its descendants so that posts linked directly
            // to it are returned too.
            categoryIds.Add(knowledgeBaseCategoryId);

            // Value is read inside the expression tree and translated to SQL. Relations with a
            // null category therefore do not match.
            IQueryable<KnowledgeBasePostRelationEF> query = _context.KnowledgeBasePostRelation.Where(
                                        item => categoryIds.Contains(item.KnowledgeBaseCategoryId.Value)
                                            && (
                                                 (item.KnowledgeBasePost.AuthorId == userId && item.KnowledgeBasePost.Status != (int)EKnowledgeBasePostStatus.Deleted)
                                                 ||
                                                 (item.KnowledgeBasePost.LastAuthorId == userId && item.KnowledgeBasePost.Status != (int)EKnowledgeBasePostStatus.Deleted)
                                                 ||
                                                 (item.KnowledgeBasePost.Status != (int)EKnowledgeBasePostStatus.Deleted && item.KnowledgeBasePost.Status != (int)EKnowledgeBasePostStatus.New)
                                                ))
                .OrderByDescending(item => item.KnowledgeBasePost.UpdatedDate);

            if (userGroupIds is not null)
            {
                query = query.Where(x => !x.KnowledgeBasePost.EligibleUserConditionalGroups.Any() || x.KnowledgeBasePost.EligibleUserConditionalGroups.Any(y => userGroupIds.Contains(y.UserConditionalGroupId)));
            }

            if (!string.IsNullOrEmpty(searchText))
            {
                searchText = searchText.ToUpper();
                query = query.Where(x => (!string.IsNullOrEmpty(x.KnowledgeBasePost.TitleOld) && x.KnowledgeBasePost.TitleOld.ToUpper().Contains(searchText))
                                           || (!string.IsNullOrEmpty(x.KnowledgeBasePost.SummaryOld) && x.KnowledgeBasePost.SummaryOld.ToUpper().Contains(searchText))
                                           || (!string.IsNullOrEmpty(x.KnowledgeBasePost.BodyOld) && x.KnowledgeBasePost.BodyOld.ToUpper().Contains(searchText)));
            }

            return GetAllAsync(query, dataQuery);
        }
    }
}
