/*
 * Reads and updates help-desk issue comments through the IssueComments set of the shared
 * EntityContext, building on the CRUDDAORepository base. Most methods first build an IQueryable
 * filtered by issue, email id, attachment or status. They then either pass it to the base's
 * GetAllAsync or GetAsync with a DataQuery, or project it straight into DTOs or single values and
 * run it. Many lookups pick the newest comment by ordering on CreatedDate descending and taking
 * the first row. Callers who are not agents have internal entries filtered out in the issue list,
 * widget and latest-comment queries. Translated names follow _context.UserLanguage.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.Protocol;
using Pelbefen.Web.DTO.Core.FileResource;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.IssueComment;
using Pelbefen.Web.DTO.HelpDesk.IssueComment.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentAttachment;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    /// <summary>
    /// Repository for comment entities, with IssueComment as the domain type and IssueCommentEF as
    /// the stored entity.
    /// </summary>
    public class IssueCommentDAORepository : CRUDDAORepository<IssueComment, IssueCommentEF>
    {
        public IssueCommentDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Overrides the base hook so that it points at IssueComments; the external comment id and
        /// attachment methods below also query through it.
        /// </summary>
        protected override DbSet<IssueCommentEF> GetEntityRepository()
        {
            return _context.IssueComments;
        }

        /// <summary>
        /// Returns one issue's comments oldest first, shaped by the DataQuery. isAgent defaults to
        /// true, so internal notes are shown unless the caller opts out. The total count depends on
        /// whether a page size was requested.
        /// </summary>
        public async Task<DataAccessResult<IssueComment>> GetAllForIssueAsync(Guid issueId, DataQuery dataQuery, bool isAgent = true)
        {
            // A request counts as paged only when PageSize is non-zero; with no DataQuery, no
            // DataSourceRequest or a PageSize of 0, the whole list is loaded and counted in
            // memory.
            var isPageRequest = (dataQuery?.DataSourceRequest?.PageSize ?? 0) != 0;

            IQueryable<IssueCommentEF> baseQuery = _context.IssueComments
                .Where(x => x.IssueId == issueId);

            // This filter is applied before the data query, so both the page and the separate
            // count below leave out internal notes for non-agents.
            if (!isAgent)
            {
                baseQuery = baseQuery.Where(x => !x.IsInternalEntry);
            }

            // The oldest-first order is set before ApplyDataQuery runs on top of it.
            var query = baseQuery
                .OrderBy(x => x.CreatedDate)
                .ApplyDataQuery(dataQuery);

            // The projection copies only the listed columns, and each attachment's FileResource
            // carries only Id, ContentLength, ContentType and Name, so no file content is read.
            // AsNoTracking leaves the results outside the change tracker.
            var entities = await query
                .Select(x => new IssueCommentEF()
                {
                    Id = x.Id,
                    CreatedDate = x.CreatedDate,
                    EmailId = x.EmailId,
                    IssueId = x.IssueId,
                    UserIdentity = x.UserIdentity,
                    UserIdentityId = x.UserIdentityId,
                    AuthorEmail = x.AuthorEmail,
                    Content = x.Content,
                    IsInternalEntry = x.IsInternalEntry,
                    IssueStatusId = x.IssueStatusId,
                    IssueStatus = x.IssueStatus,
                    RecipientMails = x.RecipientMails,
                    RecipientMailsCc = x.RecipientMailsCc,
                    RecipientMailsBcc = x.RecipientMailsBcc,
                    RecipientMailSubject = x.RecipientMailSubject,
                    Attachments = x.Attachments.Select(y => new IssueCommentAttachmentEF()
                    {
                        Id = y.Id,
                        ContentAttachment = y.ContentAttachment,
                        IssueCommentId = y.IssueCommentId,
                        FileResourceId = y.FileResourceId,
                        FileResource = new FileResourceEF()
                        {
                            Id = y.FileResource.Id,
                            ContentLength = y.FileResource.ContentLength,
                            ContentType = y.FileResource.ContentType,
                            Name = y.FileResource.Name
                        }
                    }).ToList()
                })
                .AsNoTracking()
                .ToListAsync();

            // When the request is not paged, the loaded list already holds every matching comment,
            // so its length is the total.
            int totalCount = entities.Count;
            if (isPageRequest)
            {
                // For paged requests the loaded list holds one page, so the total comes from a
                // second count query built on the filtered query before paging.
                totalCount = await baseQuery.ApplySorts(dataQuery.DataSourceRequest?.Sorts)
                         .ApplyFilter(dataQuery.DataSourceRequest?.Filters)
                         .ApplyIncludes(dataQuery.With)
                         .CountAsync();

            }

            // With no DataSourceRequest the result reports page 1 and a page size equal to the
            // total; for example, 7 comments give page 1, size 7, total 7.
            var toSend = new DataAccessResult<IssueComment>(MapEntityList(entities));
            toSend.SetPage(dataQuery.DataSourceRequest?.Page ?? 1);
            toSend.SetPageSize(dataQuery.DataSourceRequest?.PageSize ?? totalCount);
            toSend.SetTotalCount(totalCount);
            return toSend;
        }

        /// <summary>
        /// Loads every comment of the issue, internal entries included, through the base
        /// GetAllAsync with an empty DataQuery.
        /// </summary>
        public async Task<DataAccessResult<IssueComment>> GetAllForIssueAsNoTrackingAsync(Guid issueId)
        {
            var query = _context.IssueComments
                .Where(x => x.IssueId == issueId);

            return await GetAllAsync(query, new DataQuery());
        }
        /// <summary>
        /// Finds comments that have at least one attachment pointing at the given file resource; a
        /// null dataQuery is replaced by an empty one.
        /// </summary>
        public async Task<DataAccessResult<IssueComment>> GetAllByAttachmentAsync(Guid fileResourceId, DataQuery? dataQuery)
        {
            var query = _context.IssueComments
                .Where(x => x.Attachments.Any(a => a.FileResourceId == fileResourceId));

            return await GetAllAsync(query, dataQuery ?? new DataQuery());
        }

        /// <summary>
        /// Loads one comment by id through the base GetAsync. Attachments and their FileResource
        /// are eager-loaded only when includeFileResouces is true.
        /// </summary>
        public Task<DataAccessResult<IssueComment>> GetAsync(Guid id, bool includeFileResouces, DataQuery dataQuery)
        {
            IQueryable<IssueCommentEF> query = _context.IssueComments
                                              .OrderBy(x => x.CreatedDate);
            if (includeFileResouces)
            {
                query = query.Include(x => x.Attachments)
                         .ThenInclude(x => x.FileResource);
            }
            return GetAsync(query, id, dataQuery);
        }

        /// <summary>
        /// Returns at most one comment, the newest of the issue, as a list result.
        /// </summary>
        public Task<DataAccessResult<IssueComment>> GetLastForIssueAsync(Guid issueId, DataQuery dataQuery)
        {
            var query = _context.IssueComments
            .Where(x => x.IssueId == issueId);

            // Remove returns true only if "Permissions" was in With, so the include chain is added
            // only on request. The removal also changes the caller's With list, so later users of
            // the same DataQuery no longer see the entry.
            if (dataQuery.With?.Remove("Permissions") == true)
            {
                query = query
                        .Include(x => x.UserIdentity)
                         .ThenInclude(x => x.UserIdentityRole)
                         .ThenInclude(x => x.Role)
                         .ThenInclude(x => x.RolePermissions)
                         .ThenInclude(x => x.Permission);
            }
            // "Person" follows the same pattern. If both names are requested, UserIdentity is
            // included twice along different ThenInclude paths.
            if (dataQuery.With?.Remove("Person") == true)
            {
                query = query
                         .Include(x => x.UserIdentity)
                         .ThenInclude(x => x.Person);
            }
            return GetAllAsync(query.OrderByDescending(x => x.CreatedDate).Take(1), dataQuery);
        }

        /// <summary>
        /// Same as GetLastForIssueAsync, except Attachments are always included and the Permissions
        /// and Person options are not read.
        /// </summary>
        public Task<DataAccessResult<IssueComment>> GetLastForIssueWithAttachmentsAsync(Guid issueId, DataQuery dataQuery)
        {
            var query = _context.IssueComments
                .Include(x => x.Attachments)
            .Where(x => x.IssueId == issueId);
            return GetAllAsync(query.OrderByDescending(x => x.CreatedDate).Take(1), dataQuery);
        }
        /// <summary>
        /// Newest comment of the issue whose IssueStatusId matches, as a list of at most one.
        /// </summary>
        public Task<DataAccessResult<IssueComment>> GetLastForIssueAndStatusIdAsync(Guid issueId, Guid issueStatusId, DataQuery dataQuery)
        {
            var query = _context.IssueComments
            .Where(x => x.IssueId == issueId && x.IssueStatusId == issueStatusId);
            return GetAllAsync(query.OrderByDescending(x => x.CreatedDate).Take(1), dataQuery);
        }
        /// <summary>
        /// True if any comment of the issue carries the given status id.
        /// </summary>
        public Task<bool> AnyStatusIdAsync(Guid issueId, Guid issueStatusId, DataQuery dataQuery)
        {
            return _context.IssueComments
                .AnyAsync(
                    x => x.IssueId == issueId &&
                         x.IssueStatusId == issueStatusId
                );
        }

        /// <summary>
        /// Reads only the flag column; an unknown comment id gives false, the default of bool.
        /// </summary>
        public async Task<bool> GetCommentIsInternalEntry(Guid commentId)
        {
            return await _context.IssueComments.Where(x => x.Id == commentId).Select(x => x.IsInternalEntry).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Builds one flat record per comment of the issue, oldest first. AuthorPhone is the first
        /// non-empty mobile number among the person's contacts, and AuthorJobTitle comes from the
        /// first organization link. Comments without a status or priority id get an empty string
        /// instead of a translated name.
        /// </summary>
        public async Task<List<IssueCommentPlaceholderFieldsData>> GetIssueCommentPlaceholderFieldsDataList(Guid issueId)
        {
            var query = _context.IssueComments
                .Where(x => x.IssueId == issueId)
                .Select(x => new IssueCommentPlaceholderFieldsData()
                {
                    Content = x.Content,
                    ContentPlainText = x.ContentPlainText,
                    AuthorId = x.UserIdentity.PersonId,
                    AuthorName = x.UserIdentity.Person.FullName,
                    AuthorEmail = x.AuthorEmail,
                    AuthorPhone = x.UserIdentity.Person.ContactRelation
                        .Where(x => !string.IsNullOrEmpty(x.Contact.MobilePhone))
                            .Select(x => x.Contact.MobilePhone)
                            .FirstOrDefault(),
                    AuthorJobTitle = x.UserIdentity.Person.OrganizationPerson
                            .Select(x => x.JobTitle)
                            .FirstOrDefault(),
                    StatusName = x.IssueStatusId.HasValue ? x.IssueStatus.Name.Entries.First(y => (int)y.LanguageCode == (int)_context.UserLanguage).Text : string.Empty,
                    PriorityName = x.IssuePriorityId.HasValue ? x.IssuePriority.Name.Entries.First(y => (int)y.LanguageCode == (int)_context.UserLanguage).Text : string.Empty,
                    CreatedDate = x.CreatedDate,
                    IsInternalEntry = x.IsInternalEntry
                })
                .OrderBy(x => x.CreatedDate);

            return await query.ToListAsync();
        }

        #region Placeholder Fields
        /// <summary>
        /// Flat per-comment record returned by GetIssueCommentPlaceholderFieldsDataList; the author
        /// fields come from the comment's user identity and person.
        /// </summary>
        public class IssueCommentPlaceholderFieldsData
        {
            public string Content { get; set; }
            public string ContentPlainText { get; set; }
            public Guid? AuthorId { get; set; }
            public string AuthorName { get; set; }
            public string AuthorEmail { get; set; }
            public string AuthorPhone { get; set; }
            public string AuthorJobTitle { get; set; }
            public string StatusName { get; set; }
            public string PriorityName { get; set; }
            public DateTime CreatedDate { get; set; }
            public bool IsInternalEntry { get; set; }
        }
        #endregion

        /// <summary>
        /// Returns widget rows newest first. The lang argument is overwritten by
        /// _context.UserLanguage on the next line, so translations always follow the context
        /// language.
        /// </summary>
        public async Task<List<Pelbefen.Web.DTO.HelpDesk.IssueComment.IssueCommentWidgetDataDto>> GetIssueCommentWidgetDataList(Guid issueId, LanguageCode lang, bool isAgent = false, bool includeCommentsFromSubTickets = false, bool includeCommentsFromSubTicketsForUser = false)
        {
            lang = _context.UserLanguage;

            IQueryable<IssueCommentEF> query = _context.IssueComments;

            // Which flag applies depends on the role. For example, a non-agent with
            // includeCommentsFromSubTickets true but includeCommentsFromSubTicketsForUser false
            // sees only the issue's own comments. With the flag set, comments of issues that have
            // a relation row whose ParentIssueId is issueId are added.
            if ((isAgent && includeCommentsFromSubTickets)
             || (!isAgent && includeCommentsFromSubTicketsForUser))
            {
                query = query.Where(x => x.IssueId == issueId
                                         || x.Issue.IssueRelationIssue.Any(r => r.ParentIssueId == issueId));
            }
            else
            {
                query = query.Where(x => x.IssueId == issueId);
            }

            // Applied after the scope filter, so internal entries from sub-tickets are also hidden
            // from non-agents.
            if (!isAgent)
            {
                query = query.Where(x => !x.IsInternalEntry);
            }

            // Author fields are read only when UserIdentityId has a value, and comments without
            // one get empty or null author data. A missing status translation becomes "".
            // ApprovalResult and ApprovalConfigurationItems both come from the first approval
            // only, and the list holds names of configuration items from relations that have a
            // ConfigurationItemId.
            var commentEntities = await query.Select(x => new IssueCommentWidgetDataDto()
            {
                Id = x.Id,
                CreatedDate = x.CreatedDate,
                EmailId = x.EmailId,
                IssueId = x.IssueId,
                UserIdentityId = x.UserIdentityId,
                UserIdentityLogoFileResourceId = x.UserIdentityId.HasValue ? x.UserIdentity.LogoFileResourceId : null,
                PersonPhotoFileResourceId = x.UserIdentityId.HasValue ? x.UserIdentity.Person.PhotoFileResourceId : null,
                PersonFullName = x.UserIdentityId.HasValue ? x.UserIdentity.Person.FullName : string.Empty,
                AuthorEmail = x.AuthorEmail,
                Content = x.Content,
                IsInternalEntry = x.IsInternalEntry,
                IssueStatusId = x.IssueStatusId,
                IssueStatusNameTranslated = x.IssueStatus.Name.Entries.Where(x => (int)x.LanguageCode == (int)lang).Select(x => x.Text).FirstOrDefault() ?? "",
                IssueCommentTypeId = x.IssueCommentTypeId,
                IssueCommentTypeNameTranslated = x.IssueCommentTypeId.HasValue ? x.IssueCommentType.Name.Entries.Where(x => (int)x.LanguageCode == (int)lang).Select(x => x.Text).FirstOrDefault() : "",
                IssueCommentTypeSystemCode = x.IssueCommentTypeId.HasValue ? x.IssueCommentType.SystemCode : null,
                RecipientMails = x.RecipientMails,
                RecipientMailsCc = x.RecipientMailsCc,
                RecipientMailsBcc = x.RecipientMailsBcc,
                RecipientMailSubject = x.RecipientMailSubject,
                Attachments = x.Attachments.Select(y => new Pelbefen.Web.DTO.HelpDesk.IssueCommentAttachment.IssueCommentAttachmentDto()
                {
                    Id = y.Id,
                    ContentAttachment = y.ContentAttachment,
                    IssueCommentId = y.IssueCommentId,
                    FileResourceId = y.FileResourceId,
                    FileResource = new Pelbefen.Web.DTO.Core.FileResource.FileResourceDto()
                    {
                        Id = y.FileResource.Id,
                        ContentLength = y.FileResource.ContentLength,
                        ContentType = y.FileResource.ContentType,
                        Name = y.FileResource.Name
                    }
                }).ToList(),
                ApprovalResult = x.Approvals.Select(x => x.ApprovalResult).FirstOrDefault(),
                ApprovalConfigurationItems = x.Approvals.Select(x => x.IssueApprovalRelation.Where(x => x.IssueRelation.ConfigurationItemId.HasValue).Select(x => x.IssueRelation.ConfigurationItem.Name).ToList()).FirstOrDefault()
            })
            .OrderByDescending(x => x.CreatedDate)
            .ToListAsync();

            return commentEntities;
        }

        /// <summary>
        /// Uses the same scope and visibility rules as GetIssueCommentWidgetDataList, and lang is
        /// again replaced by the context language. It returns the newest matching entity mapped to
        /// IssueComment, with no includes added to the query.
        /// </summary>
        public async Task<IssueComment?> GetLatestIssueComment(Guid issueId, LanguageCode lang, bool isAgent = false, bool includeCommentsFromSubTickets = false, bool includeCommentsFromSubTicketsForUser = false)
        {
            lang = _context.UserLanguage;

            IQueryable<IssueCommentEF> query = _context.IssueComments;

            if ((isAgent && includeCommentsFromSubTickets)
             || (!isAgent && includeCommentsFromSubTicketsForUser))
            {
                query = query.Where(x => x.IssueId == issueId
                                         || x.Issue.IssueRelationIssue.Any(r => r.ParentIssueId == issueId));
            }
            else
            {
                query = query.Where(x => x.IssueId == issueId);
            }

            if (!isAgent)
            {
                query = query.Where(x => !x.IsInternalEntry);
            }

            var latest = await query
                .OrderByDescending(x => x.CreatedDate)
                .FirstOrDefaultAsync();

            return mapper.Map<IssueComment>(latest);
        }

        /// <summary>
        /// FirstOrDefault yields Guid.Empty when the issue has no comments, and the method turns
        /// that into null.
        /// </summary>
        public async Task<Guid?> GetLastIssueCommentId(Guid issueId)
        {
            var lastId = await _context.IssueComments
                .Where(x => x.IssueId == issueId)
                .OrderByDescending(x => x.CreatedDate)
                .Select(x => x.Id)
                .FirstOrDefaultAsync();

            return lastId == Guid.Empty ? null : lastId;
        }

        /// <summary>
        /// Returns null when the issue has no comments or when its newest comment has no type.
        /// </summary>
        public async Task<Guid?> GetLastIssueCommentTypeId(Guid issueId)
        {
            var lastTypeId = await _context.IssueComments
                .Where(x => x.IssueId == issueId)
                .OrderByDescending(x => x.CreatedDate)
                .Select(x => x.IssueCommentTypeId)
                .FirstOrDefaultAsync();

            return lastTypeId == Guid.Empty ? null : lastTypeId;
        }

        /// <summary>
        /// Content of the newest comment; null when the issue has no comments.
        /// </summary>
        public async Task<string> GetLastIssueCommentContent(Guid issueId)
        {
            return await _context.IssueComments
                .Where(x => x.IssueId == issueId)
                .OrderByDescending(x => x.CreatedDate)
                .Select(x => x.Content)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Plain-text content of the newest comment; null when the issue has no comments.
        /// </summary>
        public async Task<string> GetLastIssueCommentContentPlainText(Guid issueId)
        {
            return await _context.IssueComments
                .Where(x => x.IssueId == issueId)
                .OrderByDescending(x => x.CreatedDate)
                .Select(x => x.ContentPlainText)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Author email of the newest comment, returned as stored; null when the issue has no
        /// comments.
        /// </summary>
        public async Task<string> GetLastIssueCommentAuthorEmail(Guid issueId)
        {
            return await _context.IssueComments
                .Where(x => x.IssueId == issueId)
                .OrderByDescending(x => x.CreatedDate)
                .Select(x => x.AuthorEmail)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Skips comments without a user identity, so this gives the person of the newest comment
        /// that has one. If the newest comment came from an email without a user, an older
        /// comment's person is returned. The cast to Guid? makes "no match" null.
        /// </summary>
        public async Task<Guid?> GetLastIssueCommentAuthorId(Guid issueId)
        {
            return await _context.IssueComments
                .Where(x => x.IssueId == issueId && x.UserIdentity != null)
                .OrderByDescending(x => x.CreatedDate)
                .Select(x => (Guid?)x.UserIdentity.PersonId)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Identity id of the newest comment only; null when there are no comments or that comment
        /// has no identity.
        /// </summary>
        public async Task<Guid?> GetLastIssueCommentIdentityId(Guid issueId)
        {
            var lastIdentityId = await _context.IssueComments
                .Where(x => x.IssueId == issueId)
                .OrderByDescending(x => x.CreatedDate)
                .Select(x => x.UserIdentityId)
                .FirstOrDefaultAsync();

            return lastIdentityId == Guid.Empty ? null : lastIdentityId;
        }

        /// <summary>
        /// Unlike GetLastIssueCommentAuthorId, this looks only at the newest comment. If that
        /// comment has no identity, Guid.Empty is selected and the method returns null.
        /// </summary>
        public async Task<Guid?> GetLastIssueCommentIdentityPersonId(Guid issueId)
        {
            var lastPersonId = await _context.IssueComments
                .Where(x => x.IssueId == issueId)
                .OrderByDescending(x => x.CreatedDate)
                .Select(x => x.UserIdentityId.HasValue ? x.UserIdentity.PersonId : Guid.Empty)
                .FirstOrDefaultAsync();

            return lastPersonId == Guid.Empty ? null : lastPersonId;
        }

        /// <summary>
        /// All comments with the given email message id, loaded with an empty DataQuery.
        /// </summary>
        public Task<DataAccessResult<IssueComment>> GetAllWithEmailId(string emailId)
        {
            return GetAllAsync(_context.IssueComments.Where(x => x.EmailId == emailId), new DataQuery());
        }

        /// <summary>
        /// Same lookup as GetAllWithEmailId, limited to one issue.
        /// </summary>
        public Task<DataAccessResult<IssueComment>> GetAllByIssueAndEmailId(Guid issueId, string emailId)
        {
            return GetAllAsync(_context.IssueComments.Where(x => x.IssueId == issueId && x.EmailId == emailId), new DataQuery());
        }

        /// <summary>
        /// Contains becomes a set-membership filter in the query; an empty list matches no
        /// comments.
        /// </summary>
        public Task<DataAccessResult<IssueComment>> GetAllWithEmailIds(List<string> emailIds)
        {
            return GetAllAsync(_context.IssueComments.Where(x => emailIds.Contains(x.EmailId)), new DataQuery());
        }

        /// <summary>
        /// Protocol rows for several issues at once, in no set order. AuthorName joins first and
        /// last name with a space, or is "" when the comment has no user identity.
        /// </summary>
        public async Task<List<IssueCommentProtocolDto>> GetCommentProtocolList(List<Guid> issueIds)
        {
            return await _context.IssueComments
                .Where(x => issueIds.Contains(x.IssueId))
                .Select(x => new IssueCommentProtocolDto()
                {
                    IssueId = x.IssueId,
                    Content = x.Content,
                    ContentPlainText = x.ContentPlainText,
                    AuthorName = x.UserIdentityId.HasValue ? x.UserIdentity.Person.FirstName + " " + x.UserIdentity.Person.LastName : "",
                    IsInternalEntry = x.IsInternalEntry,
                    CreatedDate = x.CreatedDate
                }).ToListAsync();
        }

        /// <summary>
        /// Counts comments across all issues. Only a GetIssueCommentsCountQuery adds filters; any
        /// other DataQuery counts every comment.
        /// </summary>
        public async Task<int> CountAsync(DataQuery dataQuery, Guid? userId = null, bool myIssues = false, List<IssueDataAccessLevel>? accessLevels = null)
        {
            IQueryable<IssueCommentEF> query = _context.IssueComments;
            var authorEmail = dataQuery is GetIssueCommentsCountQuery ? (dataQuery as GetIssueCommentsCountQuery).AuthorEmail : null;
            var createdLaterThan = dataQuery is GetIssueCommentsCountQuery ? (dataQuery as GetIssueCommentsCountQuery).CreatedLaterThan : null;
            var createdEarlierThan = dataQuery is GetIssueCommentsCountQuery ? (dataQuery as GetIssueCommentsCountQuery).CreatedEarlierThan : null;

            // Both sides are upper-cased, so the email match ignores case; a null or empty email
            // adds no filter.
            if (!string.IsNullOrEmpty(authorEmail))
            {
                query = query.Where(x => x.AuthorEmail.ToUpper() == authorEmail.ToUpper());
            }

            // Both date bounds are strict, so a comment created exactly at a bound is not counted.
            if (createdLaterThan != null)
            {
                query = query.Where(x => x.CreatedDate > createdLaterThan);
            }
            if (createdEarlierThan != null)
            {
                query = query.Where(x => x.CreatedDate < createdEarlierThan);
            }

            return await query.CountAsync();
        }

        /// <summary>
        /// True if any comment already stores this value in its external JiraCommentId field.
        /// </summary>
        public Task<bool> ExistsJiraComment(string jiraCommentId)
        {
            return GetEntityRepository()
                .AnyAsync(x => x.JiraCommentId == jiraCommentId);
        }

        /// <summary>
        /// ExecuteUpdateAsync writes the new value directly in the database without loading the
        /// entity or using the change tracker. It returns the number of rows changed, which is 0
        /// for an unknown id.
        /// </summary>
        public Task<int> EditJiraCommentId(Guid id, string jiraCommentId)
        {
            return GetEntityRepository().Where(x => x.Id == id).ExecuteUpdateAsync(y => y.SetProperty(x => x.JiraCommentId, jiraCommentId));
        }

        /// <summary>
        /// Collects the FileResourceId of every attachment on every comment of the issue; a file
        /// attached to two comments appears twice.
        /// </summary>
        public Task<List<Guid>> GetAllAttachmentIdsForIssue(Guid issueId)
        {
            return GetEntityRepository().Where(x => x.IssueId == issueId).SelectMany(x => x.Attachments.Select(x => x.FileResourceId)).ToListAsync();
        }

        /// <summary>
        /// Exposes the raw comment set so callers can build their own queries.
        /// </summary>
        public Microsoft.EntityFrameworkCore.DbSet<IssueCommentEF> EFIssueComment
        {
            get
            {
                return _context.IssueComments;
            }
        }
    }
}
