using AutoMapper;
using Kendo.Mvc.Infrastructure;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Specifications.KnowledgeBases;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Utilities.Specifications;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Queries;
using System.Linq.Dynamic.Core;
using System.Linq.Dynamic.Core.Tokenizer;
using System.Linq.Expressions;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class KnowledgeBasePostDAORepository : CRUDDAORepository<KnowledgeBasePost, KnowledgeBasePostEF>
    {
        public async Task<DataAccessResult<KnowledgeBasePostListDto>> GetAllForList(List<KnowledgeBaseDataAccessLevel> accesslevels, GetKnowledgeBasePostListInlineListQuery dataQuery)
        {
            var query = GetEntityRepository();

            // Because && binds tighter than ||, this reads Published OR (own post AND no Id
            // filter). When an Id is requested, a user's own unpublished post is not included by
            // this clause.
            var ispublishedormyPost = query.Any(x => x.WorkflowState == KnowledgeBasePostWorkflowState.Published || x.AuthorId == _context.UserId && dataQuery.Filter.Id == null);

            // When an Id filter is set, the check is skipped, so the full query always runs for a
            // direct lookup.
            if (!ispublishedormyPost && dataQuery.Filter.Id == null)
            {
                return new DataAccessResult<KnowledgeBasePostListDto>();
            }

            var returnedQuery = query
                .Where(x => (x.WorkflowState == KnowledgeBasePostWorkflowState.Published || x.AuthorId == _context.UserId && dataQuery.Filter.Id == null)
                && ((string.IsNullOrEmpty(dataQuery.Filter.SearchValue)) || (((x.Keywords.Entries.Where(m => m.LanguageCode == _context.UserLanguage).Any(m => m.Text.ToLower().Contains(dataQuery.Filter.SearchValue.ToLower())))
                    || x.Title.Entries.Where(m => m.LanguageCode == _context.UserLanguage).Any(m => m.Text.ToLower().Contains(dataQuery.Filter.SearchValue.ToLower()))
                    || _context.KnowledgeBasePostSummary.Any(m => m.PostId == x.Id && m.Text.ToLower().Contains(dataQuery.Filter.SearchValue.ToLower())))))
                && (dataQuery.Filter.SubCategories == null || !dataQuery.Filter.SubCategories.Any() || dataQuery.Filter.SubCategories.Contains(x.CategoryId))
                && (dataQuery.Filter.Id == null || x.Id == dataQuery.Filter.Id)
                && (dataQuery.Filter.BeingReviewed == null || (dataQuery.Filter.BeingReviewed == true && x.NextReviewDate < DateTime.UtcNow) || (dataQuery.Filter.BeingReviewed == false && x.NextReviewDate > DateTime.UtcNow))
                && _context.Person.Any(y => y.UserId == x.AuthorId
                    && (
                        (accesslevels.Contains(KnowledgeBaseDataAccessLevel.Internal) && y.DepartmentId.HasValue && _context.Department.Any(z => z.Departmentid == y.DepartmentId && z.IsExternal == false)) ||
                        (accesslevels.Contains(KnowledgeBaseDataAccessLevel.External) && y.DepartmentId.HasValue && _context.Department.Any(z => z.Departmentid == y.DepartmentId && z.IsExternal == true)) ||
                        (accesslevels.Contains(KnowledgeBaseDataAccessLevel.Customer) && y.PersonnelTypes.Any(z => z.PersonnelType.IsExternal))
                    )));

            // SortByNewest takes priority, and SortByNewestUpdated applies only when SortByNewest
            // is null. If both are null, no ordering is applied and the order of the page is not
            // defined.
            if (dataQuery.Filter.SortByNewest == true)
            {
                returnedQuery = returnedQuery.OrderByDescending(x => x.CreatedDate);
            }
            else if (dataQuery.Filter.SortByNewest == false)
            {
                returnedQuery = returnedQuery.OrderBy(x => x.CreatedDate);
            }
            else if (dataQuery.Filter.SortByNewestUpdated == true)
            {
                returnedQuery = returnedQuery.OrderByDescending(x => x.UpdatedDate);
            }
            var response = new DataResponse<KnowledgeBasePostListDto>();

            // The count comes from the filtered query before paging, so the total reflects all
            // matches rather than the page.
            var total = await returnedQuery.CountAsync();
            response.TotalCount = total;

            // Paging runs in memory after AsEnumerable, so every matching row is fetched before
            // Skip and Take. With no Take, the default is the total count, which returns all rows;
            // with Skip 20 and Take 10 out of 45 rows, rows 21 to 30 are returned.
            var mapped = returnedQuery.Select(x => new
                {
                    x.Id,
                    x.Number,
                    Title = x.Title.Entries.Where(z => z.LanguageCode == _context.UserLanguage).Select(z => z.Text).FirstOrDefault(),
                    x.LikeCount,
                    x.DisLikeCount,
                    x.EvaluationAverageValue,
                    x.ViewsCount,
                    x.ExpirationDate,
                    x.NextReviewDate,
                    x.LastReviewDate,
                    ExecutiveSummary = _context.KnowledgeBasePostSummary.Where(m => m.PostId == x.Id).Select(x => x.Text).FirstOrDefault(),
                    CategoryName = _context.IssueCategory.Where(m => m.Id == x.CategoryId).Select(y => y.Name).FirstOrDefault()
                }).AsEnumerable().Skip(dataQuery.DataSourceRequest.Skip ?? 0).Take(dataQuery.DataSourceRequest.Take ?? total)
                .ToList().Select(x => new KnowledgeBasePostListDto() { Id = x.Id, Number = x.Number, Title = x.Title, Summary = x.ExecutiveSummary, DisLikeCount = x.DisLikeCount, ExpirationDate = x.ExpirationDate, EvaluationAverageValue = x.EvaluationAverageValue, LastReviewDate = x.LastReviewDate, LikeCount = x.LikeCount, NextReviewDate = x.NextReviewDate, ViewsCount = x.ViewsCount, CategoryName = x.CategoryName });

            //AsEnumerable is needed to fetch the tolist result with linq to db and have paging based on the original query for a fully in memory query

            response.Data = new List<KnowledgeBasePostListDto>();

            response.Data.AddRange(mapped);

            return new DataAccessResult<KnowledgeBasePostListDto> { ModelResponse = response };
        }
        public async Task<DataAccessResult<KnowledgeBasePostSummaryDto>> GetAllRelatedToIssueCategory(Guid issueCategoryId, string searchText, List<KnowledgeBaseDataAccessLevel> accesslevels, DataQuery dataQuery)
        {
            //NOTE: This query method is not using the default base DAOs query method because it takes a fundemental different approach to query the data
            //It queries the issue category id, filtered by the set access levels and check if their are any values including the search string, if so, it queries all post with their relations including related posts that are accessible with the same search criterias

            var query = GetEntityRepository();

            // This is a quick existence check so an empty result can be returned without building
            // the larger query. It has to keep the same category, workflow, search and
            // access-level conditions as the main query, or the two will disagree about whether
            // anything matches.
            var ispublishedormyPost = query.Any(x => x.CategorySet.Id == issueCategoryId && ((x.WorkflowState == KnowledgeBasePostWorkflowState.Published || x.AuthorId == _context.UserId)
                && (x.Title.Entries.Any(z => z.LanguageCode == _context.UserLanguage && (string.IsNullOrEmpty(searchText) || z.Text.Contains(searchText)))
                || x.Keywords.Entries.Any(z => z.LanguageCode == _context.UserLanguage && (string.IsNullOrEmpty(searchText) || z.Text.Contains(searchText)))
                || x.RelatedPosts.Entries.Any(z => z.LanguageCode == _context.UserLanguage && (string.IsNullOrEmpty(searchText) || z.Text.Contains(searchText)))))
                && _context.Person.Any(y => y.UserId == x.AuthorId
                    && (
                        (accesslevels.Contains(KnowledgeBaseDataAccessLevel.Internal) && y.DepartmentId.HasValue && _context.Department.Any(z => z.Departmentid == y.DepartmentId && z.IsExternal == false)) ||
                        (accesslevels.Contains(KnowledgeBaseDataAccessLevel.External) && y.DepartmentId.HasValue && _context.Department.Any(z => z.Departmentid == y.DepartmentId && z.IsExternal == true)) ||
                        (accesslevels.Contains(KnowledgeBaseDataAccessLevel.Customer) && y.PersonnelTypes.Any(z => z.PersonnelType.IsExternal))
                    )));

            if (!ispublishedormyPost)
            {
                return new DataAccessResult<KnowledgeBasePostSummaryDto>();
            }

            // Unlike the existence check, the related-post branch here compares the Number of
            // another post with the text entries of RelatedPosts. It matches if that other post is
            // published and its title or keywords match, or if the current user wrote this post
            // and its own title or keywords match.
            var returnedQuery = query.Where(x => x.CategorySet.Id == issueCategoryId && (x.WorkflowState == KnowledgeBasePostWorkflowState.Published || x.AuthorId == _context.UserId)
                && (x.Title.Entries.Any(m => m.LanguageCode == _context.UserLanguage && (string.IsNullOrEmpty(searchText) || m.Text.Contains(searchText)))
                || x.Keywords.Entries.Any(m => m.LanguageCode == _context.UserLanguage && (string.IsNullOrEmpty(searchText) || m.Text.Contains(searchText)))
                    || (query.Any(y => x.RelatedPosts.Entries.Select(z => z.Text).Contains(y.Number) && (
                        (y.WorkflowState == KnowledgeBasePostWorkflowState.Published && y.Title.Entries.Any(a => a.LanguageCode == _context.UserLanguage && (string.IsNullOrEmpty(searchText) || a.Text.Contains(searchText)))
                    || y.Keywords.Entries.Any(a => a.LanguageCode == _context.UserLanguage && (string.IsNullOrEmpty(searchText) || a.Text.Contains(searchText))))
                        || (x.AuthorId == _context.UserId
                    && (x.Title.Entries.Any(z => z.LanguageCode == _context.UserLanguage && (string.IsNullOrEmpty(searchText) || z.Text.Contains(searchText)))
                || x.Keywords.Entries.Any(z => z.LanguageCode == _context.UserLanguage && (string.IsNullOrEmpty(searchText) || z.Text.Contains(searchText))))))))

            ));

            // The access-level filter goes on the author: a post is kept only if its author's
            // person record is in a non-external department (Internal), an external department
            // (External), or has an external personnel type (Customer). An empty access-level list
            // removes every post.
            returnedQuery = returnedQuery.Where(x => _context.Person.Any(y => y.UserId == x.AuthorId
                    && (
                        (accesslevels.Contains(KnowledgeBaseDataAccessLevel.Internal) && y.DepartmentId.HasValue && _context.Department.Any(z => z.Departmentid == y.DepartmentId && z.IsExternal == false)) ||
                        (accesslevels.Contains(KnowledgeBaseDataAccessLevel.External) && y.DepartmentId.HasValue && _context.Department.Any(z => z.Departmentid == y.DepartmentId && z.IsExternal == true)) ||
                        (accesslevels.Contains(KnowledgeBaseDataAccessLevel.Customer) && y.PersonnelTypes.Any(z => z.PersonnelType.IsExternal))
                    )));

            return await GetAllAsync(returnedQuery, dataQuery);
        }
        public async Task<DataAccessResult<KnowledgeBasePostSummaryDto>> GetAllFavourite(List<KnowledgeBaseDataAccessLevel> accesslevels, DataQuery dataQuery, Guid? userIdentitId)
        {
            var query = GetEntityRepository();
            
            // The favourite filter uses userIdentitId. When that is null, the comparison holds
            // only for favourite rows whose IdentityId is also null.
            var ispublishedormyPost = query.Any(x => (x.WorkflowState == KnowledgeBasePostWorkflowState.Published || x.AuthorId == _context.UserId)
            && _context.KnowledgeBasePostFavorite.Any(m => x.Id == m.KnowledgeBasePostId && m.IdentityId == userIdentitId)
                && _context.Person.Any(y => y.UserId == x.AuthorId
                    && (
                        (accesslevels.Contains(KnowledgeBaseDataAccessLevel.Internal) && y.DepartmentId.HasValue && _context.Department.Any(z => z.Departmentid == y.DepartmentId && z.IsExternal == false)) ||
                        (accesslevels.Contains(KnowledgeBaseDataAccessLevel.External) && y.DepartmentId.HasValue && _context.Department.Any(z => z.Departmentid == y.DepartmentId && z.IsExternal == true)) ||
                        (accesslevels.Contains(KnowledgeBaseDataAccessLevel.Customer) && y.PersonnelTypes.Any(z => z.PersonnelType.IsExternal))
                    )));

            if (!ispublishedormyPost)
            {
                return new DataAccessResult<KnowledgeBasePostSummaryDto>();
            }
            var returnedQuery = query.Where(x => (x.WorkflowState == KnowledgeBasePostWorkflowState.Published || x.AuthorId == _context.UserId)
            && _context.KnowledgeBasePostFavorite.Any(m => x.Id == m.KnowledgeBasePostId && m.IdentityId == userIdentitId)
                && _context.Person.Any(y => y.UserId == x.AuthorId
                    && (
                        (accesslevels.Contains(KnowledgeBaseDataAccessLevel.Internal) && y.DepartmentId.HasValue && _context.Department.Any(z => z.Departmentid == y.DepartmentId && z.IsExternal == false)) ||
                        (accesslevels.Contains(KnowledgeBaseDataAccessLevel.External) && y.DepartmentId.HasValue && _context.Department.Any(z => z.Departmentid == y.DepartmentId && z.IsExternal == true)) ||
                        (accesslevels.Contains(KnowledgeBaseDataAccessLevel.Customer) && y.PersonnelTypes.Any(z => z.PersonnelType.IsExternal))
                    )));

            return await GetAllAsync(returnedQuery, dataQuery);
        }
        }
    }
