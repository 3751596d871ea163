/*
 * Read-only queries over issues and their relation rows: parent and child links between issues,
 * links to assets and configuration items, lookups by number or mail id, and dashboard and mobile
 * lists. Most methods build an IQueryable over the issue set, narrow it with relation, template
 * and type conditions, and pass it to GetAllAsync together with a DataQuery. The grid,
 * related-list and mobile methods start from BasicIssueQuery, which receives the user, the
 * my-issues flag and the access levels. Those methods then project to DTOs inside the query, so
 * only the selected columns are read. Methods that count rows themselves take the total before
 * projection or paging.
 */
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        #region Association

        /// <summary>
        /// Children of issueId: issues that have a relation row whose parent is issueId, ordered by
        /// that row's CreatedDate so the oldest link comes first, read without change tracking.
        /// </summary>
        public Task<DataAccessResult<Issue>> GetAllChildIssues(Guid issueId)
        {
            var q = _context.Issue
                .Where(x => x.IssueRelationIssue.Any(r => r.ParentIssueId == issueId));

            q = q.OrderBy(x => x.IssueRelationIssue.FirstOrDefault(r => r.ParentIssueId == issueId).CreatedDate);

            q = q.AsNoTracking();

            return GetAllAsync(q, new DataQuery());
        }

        /// <summary>
        /// Mirror of GetAllChildIssues: issues that appear as the parent in a relation row whose
        /// child is issueId, ordered by when that link was created.
        /// </summary>
        public Task<DataAccessResult<Issue>> GetAllParentIssues(Guid issueId)
        {
            var q = _context.Issue
                .Where(x => x.IssueRelationParentIssue.Any(r => r.IssueId == issueId));

            q = q.OrderBy(x => x.IssueRelationParentIssue.FirstOrDefault(r => r.IssueId == issueId).CreatedDate);

            q = q.AsNoTracking();

            return GetAllAsync(q, new DataQuery());
        }

        /// <summary>
        /// Reads the relation rows directly instead of loading issues, so the result holds one id
        /// per relation row; rows without a child id are skipped before .Value is read.
        /// </summary>
        public Task<System.Collections.Generic.List<System.Guid>> GetAllChildIssueIds(Guid issueId)
        {
            return _context.IssueRelation
                .AsNoTracking()
                .Where(r => r.ParentIssueId == issueId && r.IssueId.HasValue)
                .OrderBy(r => r.CreatedDate)
                .Select(r => r.IssueId.Value)
                .ToListAsync();
        }

        /// <summary>
        /// Parent ids of issueId in link-creation order; rows whose ParentIssueId is null are
        /// dropped so .Value cannot fail.
        /// </summary>
        public Task<System.Collections.Generic.List<System.Guid>> GetAllParentIssueIds(Guid issueId)
        {
            return _context.IssueRelation
                .AsNoTracking()
                .Where(r => r.IssueId == issueId && r.ParentIssueId.HasValue)
                .OrderBy(r => r.CreatedDate)
                .Select(r => r.ParentIssueId.Value)
                .ToListAsync();
        }

        /// <summary>
        /// Exact match on the issue number; templates never match.
        /// </summary>
        public Task<DataAccessResult<Issue>> GetAllWithNumber(string number)
        {
            var q = _context.Issue.Where(x => x.Number == number && !x.IsTemplate);
            return GetAllAsync(q, new DataQuery());
        }

        /// <summary>
        /// Issues that have a ClosedDate but no ConfirmationDate yet, excluding templates.
        /// </summary>
        public Task<DataAccessResult<Issue>> GetAllClosedToConfirm()
        {
            var q = _context.Issue.Where(x => x.ConfirmationDate == null && x.ClosedDate != null && !x.IsTemplate);
            return GetAllAsync(q, new DataQuery());
        }

        /// <summary>
        /// Global query filters are switched off here, so this query limits the scope itself to the
        /// context's DralaDexId and to rows with no RemovedDate. Both ids are compared with the
        /// EmailId column, and a null argument turns its own branch off. If both arguments are
        /// null, nothing matches.
        /// </summary>
        public Task<DataAccessResult<Issue>> GetAllWithEmailOrThreadId(string emailId, string threadId)
        {
            var q = _context.Issue
                .IgnoreQueryFilters()
                .Where(x => x.DralaDexId == _context.DralaDexId && (((emailId != null) && (x.EmailId == emailId)) || ((threadId != null) && (x.EmailId == threadId))) && x.RemovedDate == null && !x.IsTemplate);

            return GetAllAsync(q, new DataQuery());
        }

        /// <summary>
        /// Non-template children of parentId, oldest first. When issueTypeSystemCode is given, only
        /// children whose type has that system code are kept. ApplyWith receives the dataQuery
        /// before GetAllAsync runs it.
        /// </summary>
        public Task<DataAccessResult<Issue>> GetAllAssociatedWithIssueAsync(Guid parentId, Guid? issueTypeSystemCode, DataQuery dataQuery)
        {
            IQueryable<IssueEF> q = _context.Issue;
            if (issueTypeSystemCode == null)
            {
                q = q.Where(x => x.IssueRelationIssue.Any(y => y.ParentIssueId == parentId) && !x.IsTemplate).OrderBy(x => x.CreatedDate);
            }
            else
            {
                q = q.Where(x => x.IssueRelationIssue.Any(y => y.ParentIssueId == parentId) && x.IssueType.SystemTypeCode == issueTypeSystemCode.Value && !x.IsTemplate).OrderBy(x => x.CreatedDate);
            }

            q = ApplyWith(q, dataQuery);

            return GetAllAsync(q, dataQuery);
        }


        /// <summary>
        /// Non-template parents of issueId, oldest first, optionally limited to one issue-type
        /// system code; it uses the same filter shape as the child variant, without ApplyWith.
        /// </summary>
        public Task<DataAccessResult<Issue>> GetAllAssociatedParentWithIssueAsync(Guid issueId, Guid? issueTypeSystemCode, DataQuery dataQuery)
        {

            if (issueTypeSystemCode == null)
            {
                return GetAllAsync(_context.Issue.Where(x => x.IssueRelationParentIssue.Any(y => y.IssueId == issueId) && !x.IsTemplate).OrderBy(x => x.CreatedDate), dataQuery);
            }

            return GetAllAsync(_context.Issue.Where(x => x.IssueRelationParentIssue.Any(y => y.IssueId == issueId) && x.IssueType.SystemTypeCode == issueTypeSystemCode.Value && !x.IsTemplate).OrderBy(x => x.CreatedDate), dataQuery);
        }

        /// <summary>
        /// Grid rows for the children of parentId among the issues BasicIssueQuery lets this user
        /// see. The category code is applied only together with a type code.
        /// </summary>
        public async Task<DataAccessResult<IssueGridInlineDto>> GetAllAssociatedWithIssueForGridAsync(Guid parentId, Guid? issueTypeSystemCode, Guid? issueCategorySystemCode, DataQuery dataQuery, Guid? userId = null, bool myIssues = false, List<IssueDataAccessLevel> accessLevels = null)
        {
            var query = await BasicIssueQuery(dataQuery, userId, myIssues, accessLevels);

            if (issueTypeSystemCode == null)
            {
                query = query.Where(x => x.IssueRelationIssue.Any(y => y.ParentIssueId == parentId));
            }
            else
            {
                query = query.Where(x => x.IssueRelationIssue.Any(y => y.ParentIssueId == parentId) && x.IssueType.SystemTypeCode == issueTypeSystemCode.Value && !x.IsTemplate);

                if (issueCategorySystemCode.HasValue)
                    query = query.Where(x => x.IssueCategory.SystemCategoryCode == issueCategorySystemCode);

            }

            query = query.OrderBy(x => x.CreatedDate);

            // The total is counted with only the request's filters applied, while the rows use the
            // full data query. For example, 45 matching children shown 20 per page give 20 rows
            // with a total of 45.
            var count = await query.ApplyFilter(dataQuery.DataSourceRequest?.Filters).CountAsync();
            // Projects inside the query, with the user's language, so the grid DTO is built by the
            // database query rather than from loaded entities.
            var rows = await query.ApplyDataQuery(dataQuery).Select(IssueGridInlineProjection(_context.UserLanguage)).ToListAsync();
            var _result = new DataAccessResult<IssueGridInlineDto>(rows);
            _result.SetTotalCount(count);

            return _result;

        }


        #endregion

        #region Configuration Item


        /// <summary>
        /// Issues linked to the asset through a relation row on the issue side.
        /// </summary>
        public Task<DataAccessResult<Issue>> GetAllAssociatedWithAsset(Guid assetId, DataQuery dataQuery)
        {
            var q = _context.Issue
                .Where(x => x.IssueRelationIssue.Any(y => y.AssetId == assetId));

            return GetAllAsync(q, dataQuery);
        }

        /// <summary>
        /// Visible, non-template issues linked to the asset in either direction of the relation,
        /// newest first, returned as related-issue rows.
        /// </summary>
        public async Task<DataAccessResult<IssueRelatedIssueDto>> GetAllRelatedWithAsset(DataQuery dataQuery, Guid assetId, Guid? userId, List<IssueDataAccessLevel> accessLevels)
        {
            var query = await BasicIssueQuery(dataQuery, userId, false, accessLevels);
            query = query.Where(s => s.IssueRelationIssue.Any(r => r.AssetId == assetId) || s.IssueRelationParentIssue.Any(r => r.AssetId == assetId));
            query = query.ApplyDataQuery(dataQuery);
            query = query.OrderByDescending(x => x.CreatedDate);
            query = query.Where(x => !x.IsTemplate);

            var _result = await GetAllAsync(RelatedIssueRows(query), dataQuery);

            return _result;
        }
        /// <summary>
        /// Same as GetAllRelatedWithAsset but matches the configuration item id on relation rows in
        /// either direction.
        /// </summary>
        public async Task<DataAccessResult<IssueRelatedIssueDto>> GetAllRelatedWithCI(DataQuery dataQuery, Guid ciId, Guid? userId, List<IssueDataAccessLevel> accessLevels)
        {
            var query = await BasicIssueQuery(dataQuery, userId, false, accessLevels);
            query = query.ApplyDataQuery(dataQuery);
            query = query.OrderByDescending(x => x.CreatedDate);
            query = query.Where(s => s.IssueRelationIssue.Any(r => r.ConfigurationItemId == ciId) || s.IssueRelationParentIssue.Any(r => r.ConfigurationItemId == ciId));
            query = query.Where(x => !x.IsTemplate);

            var _result = await GetAllAsync(RelatedIssueRows(query), dataQuery);

            return _result;
        }
        /// <summary>
        /// A configuration item tied to a person stands for that person, so its issues are the ones
        /// that person reported. Otherwise the issues are those with a relation row pointing at the
        /// item.
        /// </summary>
        public async Task<DataAccessResult<Issue>> GetAllAssociatedWithCI(Guid ciId, DataQuery dataQuery)
        {
            IQueryable<IssueEF> q = _context.Issue;

            // The PersonId != null condition means a missing item and an item without a person
            // both yield null here, and both take the relation branch.
            var personId = await _context.ConfigurationItem.Where(x => x.PersonId != null && x.Id == ciId).Select(x => x.PersonId).FirstOrDefaultAsync();
            if (personId != null)
            {
                q = q.Where(x => x.ReporterId == personId);
            }
            else
            {
                q = q.Where(x => x.IssueRelationIssue.Any(y => y.ConfigurationItemId == ciId));
            }
            return await GetAllAsync(q, dataQuery);
        }
        /// <summary>
        /// Id of the relation row that links the issue to the configuration item, or null when
        /// there is none.
        /// </summary>
        public async Task<Guid?> GetConfigurationItemIssueRelationId(Guid issueId, Guid configurationItemId)
        {
            var q = _context.IssueRelation.Where(x => x.IssueId == issueId && x.ConfigurationItemId != null && x.ConfigurationItemId == configurationItemId);
            var _id = await q.Select(x => x.Id).FirstOrDefaultAsync();
            // FirstOrDefault yields Guid.Empty when no row matches, and that value is turned into
            // null.
            return _id == Guid.Empty ? null : _id;
        }

        /// <summary>
        /// Id of the newest configuration-item relation of the issue by CreatedDate; returns
        /// Guid.Empty when the issue has none.
        /// </summary>
        public async Task<Guid> GetLastAddedRelationIdOfConfigurationItem(Guid issueId)
        {
            var q = _context.IssueRelation.Where(x => x.IssueId == issueId && x.ConfigurationItemId != null);
            var _result = await q.OrderBy(x => x.CreatedDate).Select(x => x.Id).LastOrDefaultAsync();
            return _result;
        }

        #endregion





        #region DashBoard

        /// <summary>
        /// Ids of issues with an SLA row that matches: the issue is not closed, or the row's
        /// SLAStatus is neither 3 nor 2. Distinct collapses issues that have several matching SLA
        /// rows.
        /// </summary>
        public Task<List<Guid>> GetAllOpenedIds(DataQuery dataQuery)
        {
            var q = _context.IssueSLA
                .AsNoTracking()
                .Where(x => x.Issue.ClosedDate == null || (x.SLAStatus != 3 && x.SLAStatus != 2))
                .Select(x => x.IssueId)
                .Distinct();

            return q.ToListAsync();
        }

        /// <summary>
        /// Open, non-template children of issueId with only Id and Number, newest first.
        /// </summary>
        public async Task<DataAccessResult<IssueListInlineDto>> GetAllOpenedRelatedWithIssue(Guid issueId)
        {
            var query = GetEntityRepository().Where(s => s.ClosedDate == null && !s.IsTemplate && s.IssueRelationIssue.Any(x => x.ParentIssueId == issueId));
            query = query.OrderByDescending(x => x.CreatedDate);
            var items = await query.Select(x => new IssueListInlineDto
            {
                Id = x.Id,
                Number = x.Number,
            }).ToListAsync();
            
            var _result = new DataAccessResult<IssueListInlineDto>(items);
            // The count is a second round trip on the same filtered query; no paging is applied,
            // so it equals the number of items.
            _result.SetTotalCount(await query.CountAsync());

            return _result;
        }

        /// <summary>
        /// Base query for styling: BasicIssueQuery with no user, no my-issues restriction and no
        /// access levels, followed by the request's data query.
        /// </summary>
        public override async Task<IQueryable<IssueEF>> GetBaseQueryForStyles(DataQuery dataQuery)
        {
            var q = await BasicIssueQuery(dataQuery, null, false, null);

            return q.ApplyDataQuery(dataQuery);
        }
        #endregion

            // Issues as related-issue list rows.
        private IQueryable<IssueRelatedIssueDto> RelatedIssueRows(IQueryable<IssueEF> query)
        {
            // The language is read once into a local, so the projection compares against a
            // captured value. Localized status and type names fall back to NameOld when no entry
            // exists for that language. The assignee person is the first relation row with the
            // Assignee context, written as "First Last".
            var language = _context.UserLanguage;
            return query.Select(x => new IssueRelatedIssueDto
            {
                Id = x.Id,
                Number = x.Number,
                Subject = x.Subject,
                IssueStatusColor = x.IssueStatusId != null ? x.IssueStatus.Color : null,
                IssueStatusName = x.IssueStatusId != null ? x.IssueStatus.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault() ?? x.IssueStatus.NameOld : null,
                IssueAssigneeGroup = x.AssigneeGroupId != null ? x.AssigneeGroup.DisplayName ?? x.AssigneeGroup.Name : null,
                IssueAssigneePerson = x.IssueRelationIssue
                    .Where(r => r.PersonId != null && r.IssueRelationContext.SystemCode == Pelbefen.Shared.IssuePersonRelationContextCode.Assignee)
                    .Select(r => r.Person.FirstName + " " + r.Person.LastName)
                    .FirstOrDefault(),
                IssueTypeName = x.IssueTypeId != null ? x.IssueType.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault() ?? x.IssueType.NameOld : null,
                IssueTypeIcon = x.IssueTypeId != null ? x.IssueType.Icon : null,
                DueDate = x.DueDate,
                CreatedDate = x.CreatedDate,
                ReporterName = x.ReporterId != null ? x.Reporter.FirstName + " " + x.Reporter.LastName : null,
            });
        }

        /// <summary>
        /// Issues related to an issue that the user may see: the children of ParentIssueId and/or
        /// the parents of ChildIssueId, of the given issue type when IssueTypeSystemCode is set;
        /// newest first.
        /// </summary>
        public async Task<DataAccessResult<IssueRelatedIssueDto>> GetAllIssueRelatedIssueForListAsync(DataQuery dataQuery, Pelbefen.Web.DTO.HelpDesk.Issue.Queries.GetIssueRelatedIssueInlineListQuery request, Guid? userIdentityId, Guid? userId, bool myIssues, List<IssueDataAccessLevel> accessLevels)
        {
            // Templates are excluded before any relation filter, so neither side of the relation
            // can return a template.
            var query = (await BasicIssueQuery(dataQuery, userId, myIssues, accessLevels)).Where(x => !x.IsTemplate);

            var parentIssueId = request.ParentIssueId;
            var childIssueId = request.ChildIssueId;
            // With both ids null no relation condition is added, and the result is every visible
            // non-template issue. With both set, an issue matches if it is a child of
            // ParentIssueId or a parent of ChildIssueId.
            if (parentIssueId != null || childIssueId != null)
            {
                query = query.Where(x => (parentIssueId != null && x.IssueRelationIssue.Any(r => r.ParentIssueId == parentIssueId))
                    || (childIssueId != null && x.IssueRelationParentIssue.Any(r => r.IssueId == childIssueId)));
            }
            if (request.IssueTypeSystemCode != null)
            {
                // Copied into a local so the expression refers to a plain captured value rather
                // than the request object.
                var typeCode = request.IssueTypeSystemCode;
                query = query.Where(x => x.IssueTypeId != null && x.IssueType.SystemTypeCode == typeCode);
            }

            // Ordering is applied before projection, so GetAllAsync pages already sorted
            // related-issue rows.
            return await GetAllAsync(RelatedIssueRows(query.OrderByDescending(x => x.CreatedDate)), dataQuery);
        }

        /// <summary>
        /// Issues the user may see, for the mobile app (one issue when Id is given), newest first,
        /// a page of PageSize issues when Page and PageSize are set.
        /// </summary>
        public async Task<DataAccessResult<IssueMobileDto>> GetIssueMobileList(Guid userId, List<IssueDataAccessLevel> accessLevels, Pelbefen.Web.DTO.HelpDesk.Issue.Queries.GetIssueMobileListQuery request)
        {
            // The request itself is passed as the data query to BasicIssueQuery. Removed issues
            // and templates are excluded here in addition to the access checks.
            var query = (await BasicIssueQuery(request, userId, false, accessLevels)).Where(x => !x.IsTemplate && x.RemovedDate == null);
            if (request.Id != null)
            {
                query = query.Where(x => x.Id == request.Id);
            }

            query = query.OrderByDescending(x => x.CreatedDate);
            // The total is counted before paging, so it reports all matching issues, not just the
            // returned page.
            var total = await query.CountAsync();
            // Pages are 1-based. For example, Page 3 with PageSize 20 skips 40 issues and takes
            // 20. A Page or PageSize of zero or below returns every matching issue.
            if (request.Page > 0 && request.PageSize > 0)
            {
                query = query.Skip((request.Page - 1) * request.PageSize).Take(request.PageSize);
            }

            // Assignees lists the person ids of every relation row with the Assignee context.
            // Reporter is "First Last", or null when the issue has no reporter.
            var items = await query.Select(x => new IssueMobileDto
            {
                Id = x.Id,
                Number = x.Number,
                Subject = x.Subject,
                Description = x.Description,
                DescriptionPlainText = x.DescriptionPlainText,
                Reporter = x.ReporterId != null ? x.Reporter.FirstName + " " + x.Reporter.LastName : null,
                ServiceRecipientId = x.ServiceRecipientId,
                TypeId = x.IssueTypeId,
                CategoryId = x.IssueCategoryId,
                StatusId = x.IssueStatusId,
                PriorityId = x.IssuePriorityId,
                CreatedDate = x.CreatedDate,
                ClosedDate = x.ClosedDate,
                ConfirmationDate = x.ConfirmationDate,
                AssigneeGroupId = x.AssigneeGroupId,
                Assignees = x.IssueRelationIssue
                    .Where(r => r.PersonId != null && r.IssueRelationContext.SystemCode == Pelbefen.Shared.IssuePersonRelationContextCode.Assignee)
                    .Select(r => r.PersonId!.Value)
                    .ToList(),
            }).ToListAsync();

            var result = new DataAccessResult<IssueMobileDto>(items);
            result.SetTotalCount(total);
            return result;
        }
}
}
