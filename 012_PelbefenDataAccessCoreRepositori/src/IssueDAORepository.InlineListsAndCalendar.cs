/*
 * Reads and writes help-desk issues for inline grids, related and child lists, a mobile list,
 * overdue-issue groups, reservation and planned-change calendars, and order contexts. The inline
 * update loads the tracked issue, converts it to an Issue POCO, applies the visible columns and
 * the status, maps it back with ToEntity and updates it through the repository. If a copy of the
 * same issue exists on the other context, it gets the same status and field mapping. The list
 * readers build EF queries and project them to IssueGridInlineDto through the Project and Enrich
 * extensions. The calendar readers join their date-window results in memory with per-issue asset
 * and configuration-item lookups.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using LinqKit;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.DTO.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
	/// <summary>
	/// Issue repository implementation
	/// </summary>
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
	{
		/// <summary>
		/// Writes an inline grid edit back to the issue and returns the same DTO instance once
		/// GetCommonInfo has filled it in. The steps must run in this order: load, POCO edits,
		/// ToEntity, Update, mark excluded properties, save.
		/// </summary>
		public async Task<Web.DTO.HelpDesk.Issue.IssueGridInlineDto> UpdateInlineIssueAsync(Web.DTO.HelpDesk.Issue.IssueGridInlineDto issue, List<string> visibleColumns, CancellationToken cancellationToken = default)
		{
			// When the current user's last name equals a fixed value, the roles of _context and
			// _templateContext swap. The primary issue then comes from _templateContext and the
			// mirror copy comes from _context. IgnoreQueryFilters lets the edit reach rows that
			// global filters would hide.
			var productionContext = _context.UserLastName == "Tamsworth"
					? _templateContext.Set<IssueEF>()
						.IgnoreQueryFilters()
						.Where(a => a.Id == issue.Id)
						.FirstOrDefault()
					: _context.Set<IssueEF>()
						.IgnoreQueryFilters()
						.Where(a => a.Id == issue.Id)
						.FirstOrDefault();

			// The edits below are applied to this POCO and not to the tracked entity. ToEntity
			// later carries them onto the tracked row.
			var pocoEntity = (Issue)productionContext!.ToPoco(_profile, _serializeOptions);

			// Only columns the grid shows are copied. If the column is visible but the DTO's
			// nullable IssueCategoryId is null, .Value throws InvalidOperationException.
			if (visibleColumns.Contains("IssueCategoryId"))
			{
				// Creates an empty category only to hold the Id, because the category is set by Id
				// alone.
				pocoEntity.Category = pocoEntity.Category ?? new IssueCategory();
				pocoEntity.Category.Id = issue.IssueCategoryId.Value;
			}

            // Uses the same context the primary entity was loaded from, so the status lookup in
            // AttachStatus runs against that context's IssueStatusEF set.
            var dbContext = _context.UserLastName == "Tamsworth" ? _templateContext : _context;

			if (visibleColumns.Contains("CommunicationChannelId"))
			{
                pocoEntity.CommunicationChannel = pocoEntity.CommunicationChannel ?? new CommunicationChannel();
				pocoEntity.CommunicationChannel.Id = issue.CommunicationChannelId.Value;
			}

			// When the DTO carries no Status, the SentToUser system code is used. The same
			// fallback is repeated for newStatus below and for the mirror copy, so the two stay
			// consistent.
			this.AttachStatus(issue.StatusName, dbContext.Set<IssueStatusEF>(), pocoEntity, issue.Status == null ? IssueStatus.SentToUser.SystemTypeCode : issue.Status!.SystemCode);

			// Replaces the POCO's status only when its Identity differs from the requested code
			// and name. For example, the same code and same name keep the existing Status object.
			Status newStatus = new Status { SystemTypeCode = issue.Status == null ? IssueStatus.SentToUser.SystemTypeCode : issue.Status!.SystemCode, Name = issue.StatusName };
			//if the new status is the same identity wise and code wise then skip adding a new status, if the name has changed however, override the name of target system code status
			pocoEntity.Status = pocoEntity.Status.Identity() == newStatus.Identity() ? pocoEntity.Status : newStatus;
		

			// Id, Title and LastDescription are always overwritten, whatever visibleColumns holds.
			// The ! only silences nullability warnings and adds no check.
			pocoEntity.Id = issue.Id;
			pocoEntity.Title = issue.Title!;
			pocoEntity.LastDescription = issue.LastDescription!;

			// Maps the DTO together with the edited POCO onto the tracked entity loaded above, so
			// EF sees changes to that same instance.
			var productionEntity = issue.ToEntity(productionContext, _profile, pocoEntity);

			// The returned entry r is used again below to exclude properties from the update.
			var r = _repository.Value.Update(productionEntity);

			//Update Template copy if exists
			var templateEntity = _context.UserLastName == "Tamsworth"
				? _context.Set<IssueEF>()
					.IgnoreQueryFilters()
					.Where(a => a.Id == issue.Id)
					.FirstOrDefault()
				: _templateContext.Set<IssueEF>()
					.IgnoreQueryFilters()
					.Where(a => a.Id == issue.Id)
					.FirstOrDefault();
			// The mirror lookup uses the opposite context from the primary load. If no copy exists
			// there, only the primary row is changed.
			if (templateEntity != null)
			{
				// The mirror copy gets its own POCO, so its existing status is compared separately
				// from the primary's.
				var templatePocoEntity = (Issue)templateEntity!.ToPoco(_profile, _serializeOptions);

				this.AttachStatus(issue.StatusName, _templateContext.Set<IssueStatusEF>(), templatePocoEntity, issue.Status == null ? IssueStatus.SentToUser.SystemTypeCode : issue.Status!.SystemCode);
				//if the new status is the same identity wise and code wise then skip adding a new status, if the name has changed however, override the name of target system code status
				
				newStatus = new Status { SystemTypeCode = issue.Status == null ? IssueStatus.SentToUser.SystemTypeCode : issue.Status!.SystemCode, Name = issue.StatusName };
				// Uses the same identity check as the primary, so an unchanged code and name keep
				// the copy's current Status object.
				templatePocoEntity.Status = templatePocoEntity.Status.Identity() == newStatus.Identity() ? templatePocoEntity.Status : newStatus;

				templateEntity = issue.ToEntity(templateEntity!, _profile, templatePocoEntity);
				// The mirror copy is updated through _templateRepository instead of _repository.
				_templateRepository.Value.Update(templateEntity);
			}

			// Update marks every property modified, so this runs after it and before
			// SaveChangesAsync. As a result the save never writes CompanyId or AssignedQueueId
			// from the inline edit.
			r.Property(a => a.CompanyId).IsModified = false;
			r.Property(a => a.AssignedQueueId).IsModified = false;

			// Persists the changes tracked by _context.
			await _context.SaveChangesAsync(cancellationToken);

			// Get common info that may not be part of DTO, we don't want to overwrite this as the entity was created from the POCO
			GetCommonInfo(issue.Id, issue);

			// The caller gets back its own DTO, now enriched by GetCommonInfo, rather than a fresh
			// read.
			return issue;

		}

		/// <summary>
		/// Used for rendering the grid
		/// </summary>
		public Task<Web.DTO.HelpDesk.Issue.IssueGridInlineDto> GetIssueByIdAsync(Guid issueId, List<string> visibleColumns, CancellationToken cancellationToken = default)
		{
            // Unlike the update, this keeps global query filters, so an issue hidden by them
            // returns nothing here.
            IQueryable<IssueEF> query = _context.Set<IssueEF>()
				.Where(a => a.Id == issueId);

            LanguageCode lang = _context.UserLanguage;

			// These attribute names are resolved once per call and passed to Project, which uses
			// them to pull custom-attribute values into the DTO.
			var createdByAttributeName = _context.CommonContext.Instance.GetAttributeName(Attributes.CreatedBy);
            var completedOrderAttributeName = _context.CommonContext.Instance.GetAttributeName(Attributes.CompletedOrder);
            var deviceRoomAttributeName = _context.CommonContext.Instance.GetAttributeName(Attributes.DeviceRoom);
			var createdByCompanyAttributeName = _context.CommonContext.Instance.GetAttributeName(Attributes.CreatedByCompany);
			var createdByCompanyShortNameAttributeName = _context.CommonContext.Instance.GetAttributeName(Attributes.CreatedByCompanyShortName);


            // Projects straight to the DTO with no tracking. The entity itself is never
            // materialised.
            IQueryable<Web.DTO.HelpDesk.Issue.IssueGridInlineDto> queryProjected = query
					.Project(lang, createdByAttributeName, completedOrderAttributeName, deviceRoomAttributeName, createdByCompanyAttributeName, createdByCompanyShortNameAttributeName)
					.AsNoTracking();



            //this executes the enrichment query and returns the result
            Web.DTO.HelpDesk.Issue.IssueGridInlineDto enriched = queryProjected.Enrich(_context, lang, visibleColumns).FirstOrDefault()!;

			// Get common info that may not be part of DTO, we don't want to overwrite this as the entity was created from the POCO
			GetCommonInfo(issueId, enriched);

			// All the work above runs synchronously. Task.FromResult only wraps the finished DTO.
			return Task.FromResult(enriched);
		}
		/// <summary>
		/// Builds the filtered, sorted and paged inline grid list for the current user and company.
		/// </summary>
		public Task<IEnumerable<Web.DTO.HelpDesk.Issue.IssueGridInlineDto>> GetIssueListInlineAsync(Web.DTO.HelpDesk.Issue.Queries.GetIssueListInlineListQuery query, List<string> visibleColumns, CancellationToken cancellationToken = default)
		{
			var dataQuery = query?.Filter;
			var dataSort = query?.SortData;
			Guid? userId = _context.UserId;

			var reportId = dataQuery.ReportId;
			// A saved list report replaces the whole filter with its stored JsonConfig. The sort
			// still comes from the request. If the report id matches no row, the request filter is
			// kept.
			if (reportId != null)
			{
				var report = _context.Set<ListReportEF>().FirstOrDefault(r => r.Id == reportId);

				if (report != null)
				{
					dataQuery = System.Text.Json.JsonSerializer.Deserialize<Web.DTO.HelpDesk.Issue.Queries.GetIssueListInlineListQuery>(report.JsonConfig);
				}
			}
			// OnlyMine forces the assignee to the current user. Otherwise an explicit assignee
			// clears CIId, so the assignee and CI filters are never applied together from the
			// request.
			if (dataQuery.OnlyMine)
			{
				dataQuery.AssigneeId = userId;
			}
			else if (dataQuery.AssigneeId != null)
			{
				dataQuery.CIId = null;
			}

			// CompanyId is always overwritten from the context after the report and the flags are
			// applied. Neither the client nor a stored report can choose the company.
			dataQuery.CompanyId = OxDb.Instance.Filter<Guid?>(_context.CompanyId).CreateQuery();

            LanguageCode languageCode = _context.UserLanguage;

			var createdByAttributeName = _context.CommonContext.Instance.GetAttributeName(Attributes.CreatedBy);

			IQueryable<IssueEF> issueQuery = _context.Set<IssueEF>();
            var completedOrderAttributeName = _context.CommonContext.Instance.GetAttributeName(Attributes.CompletedOrder);
            var deviceRoomAttributeName = _context.CommonContext.Instance.GetAttributeName(Attributes.DeviceRoom);
			var createdByCompanyAttributeName = _context.CommonContext.Instance.GetAttributeName(Attributes.CreatedByCompany);
			var createdByCompanyShortNameAttributeName = _context.CommonContext.Instance.GetAttributeName(Attributes.CreatedByCompanyShortName);


            // Order of the query steps is filter, requested sort, then UpdatedAt descending as a
            // tiebreak, then merge and page. For example, two issues with equal sort keys list the
            // most recently updated first. Paging happens before projection.
            IQueryable<Web.DTO.HelpDesk.Issue.IssueGridInlineDto> issueDtoQuery = issueQuery
					.EF(queryDataBuilder => queryDataBuilder
						.Filter(dataQuery)
						.Sort(dataSort)
						.ThenSortByDescending(a => a.UpdatedAt)
						.MergeSort<Web.DTO.HelpDesk.Issue.Queries.GetIssueListInlineListQuery, IssueEF>()
						.Page(dataQuery)
					)
					.Project(languageCode, createdByAttributeName, completedOrderAttributeName, deviceRoomAttributeName, createdByCompanyAttributeName, createdByCompanyShortNameAttributeName)
					.AsNoTracking();

			// This executes the enrichment query
			var issues = issueDtoQuery.Enrich(_context, languageCode, visibleColumns);



			// Returns the enriched sequence wrapped without an await.
			return Task.FromResult<IEnumerable<Web.DTO.HelpDesk.Issue.IssueGridInlineDto>>(issues);
		}
		/// <summary>
		/// Lists issues linked to IssueId in either direction, leaving out the link to
		/// RelatedIssueId. Each result carries the connected issue's category name in the user's
		/// language.
		/// </summary>
		public Task<IEnumerable<Web.DTO.HelpDesk.Issue.IssueGridInlineDto>> GetIssueRelatedIssueInlineListAsync(Web.DTO.HelpDesk.Issue.Queries.GetIssueRelatedIssueInlineListQuery query, List<string> visibleColumns, CancellationToken cancellationToken = default)
		{
			Guid? userId = _context.UserId;
			// Check if both IssueId and RelatedIssueId are provided
			if (query.IssueId == null || query.RelatedIssueId == null)
			{
				// Return empty list if either ID is missing
				return Task.FromResult<IEnumerable<Web.DTO.HelpDesk.Issue.IssueGridInlineDto>>(new List<Web.DTO.HelpDesk.Issue.IssueGridInlineDto>());
			}

			// Query for relationships in EITHER direction
			var matchingRelationships = _context.Set<IssueRelatedIssueEF>()
				// Grab relationships where our Issue is the source and the other is the target
				.Where(r => r.IssueId == query.IssueId && r.RelatedIssueId != query.RelatedIssueId)
                .Select(r => new
                {
                    ConnectedIssueId = r.RelatedIssueId,
                    CategoryId = r.RelatedIssue.IssueCategoryId,
                    CategoryName = _context.Set<TranslationEntryEF>()
                        .Where(e => e.Translation.Id == r.RelatedIssue.IssueCategory.NameTranslationId
                                    && e.LanguageCode == _context.UserLanguage)
                        .Select(e => (string?)e.Text)
                        .FirstOrDefault()
                })
				// And union that with relationships where the other is the source and our issue is the target
				.Union(
                    _context.Set<IssueRelatedIssueEF>()
                        .Where(r => r.RelatedIssueId == query.IssueId && r.IssueId != query.RelatedIssueId)
                        .Select(r => new
                        {
                            ConnectedIssueId = r.IssueId,
                            CategoryId = r.Issue.IssueCategoryId,
                            CategoryName = _context.Set<TranslationEntryEF>()
                                .Where(e => e.Translation.Id == r.Issue.IssueCategory.NameTranslationId
                                            && e.LanguageCode == _context.UserLanguage)
                                .Select(e => (string?)e.Text)
                                .FirstOrDefault()
                        })
                )
                // And list the results
                .Select(g => new
                {
                    IssueId = g.ConnectedIssueId,
                    IssueCategoryId = g.CategoryId,
					IssueCategoryName = g.CategoryName
                });
                // Example: with links A→B, A→C and D→A, IssueId A and RelatedIssueId B, the first
                // branch yields C and the second yields D. Union drops identical rows, and the
                // issue query loads C and D.
                var relatedIssues = _context.Set<IssueEF>()
					.Where(i => matchingRelationships.Any(r => r.IssueId == i.Id))
					.AsNoTracking() // no tracking because we immediately transform
					.Project()
					.Enrich(_context, _context.UserLanguage, visibleColumns)
					.ToList()
					.Select(i => {
						// Select after ToList is deferred. This lambda, with its per-issue
						// database lookup against matchingRelationships, runs each time the caller
						// enumerates the result. A match always exists because the issue set was
						// filtered by the same relationships.
						var match = matchingRelationships.FirstOrDefault(r => r.IssueId == i.Id);

						// Overrides the projected category with the one from the relationship row.
						// A missing translation becomes an empty string rather than null.
						i.IssueCategoryId = match!.IssueCategoryId;
						i.IssueCategoryName = match!.IssueCategoryName?? "";

						return i;
					});

			return Task.FromResult(relatedIssues);
		}
        public async Task<IEnumerable<Web.DTO.HelpDesk.Issue.IssueGridInlineDto>> GetChildIssuesInlineAsync(Guid issueId, List<string> visibleColumns, CancellationToken cancellationToken = default)
        {
            // Any exception inside this method yields an empty list, so the caller cannot tell a
            // failure from having no children.
            try
            {
                // Uses a separate OxDb free-form context, disposed when the method returns. This
                // is after ToListAsync has completed.
                using var db = OxDb.Instance.FreeForm();
                
                // Only non-deleted direct children whose category is of the ServiceRequest type
                // are returned.
                var issueTypeId = IssueType.ServiceRequest.SystemTypeCode;
                
                // Type, asset-type, category and status names each pick the first translation
                // entry in the user's language. If none exists, the name is null.
                var result = await db.Issue()
                    .Where(a => a.DeletedAt == null && a.ParentIssueId == issueId && a.IssueCategory.IssueTypeId == issueTypeId)
                    .Select(a => new Web.DTO.HelpDesk.Issue.IssueGridInlineDto
                    {
                        Id = a.Id,
                        CreatedAt = a.CreatedAt,
                        IssueNumber = a.Number,
                        Title = a.Title,
						IssueTypeId = a.IssueCategory.IssueTypeId,
						IssueTypeName = _context.Set<IssueTypeEF>()
                                                .Where(e => e.Id == a.IssueCategory.IssueTypeId)
                                                .SingleOrDefault()
                                                .NameTranslation.Entries
												.Where(e => e.LanguageCode == _context.UserLanguage)
												.Select(e => (string?)e.Text)
                                                .FirstOrDefault(),
						AccessAssetId = a.AccessAssetId,
                        AccessAssetName = a.AccessAsset.Name,
                        AccessAssetTypeId = a.AccessAsset.AssetTypeId,
                        AccessAssetTypeName = _context.Set<AssetTypeEF>()
                                                .Where(e => e.Id == a.AccessAsset.AssetTypeId)
                                                .SingleOrDefault()
                                                .NameTranslation.Entries
												.Where(e => e.LanguageCode == _context.UserLanguage)
												.Select(e => (string?)e.Text)
                                                .FirstOrDefault(),
						IsInProgress = a.IsInProgress,
                        Deadline = a.Deadline,
                        IssueCategoryId = a.IssueCategoryId,
                        IssueCategoryName = a.IssueCategory.Name.Entries
                                                .Where(e => e.LanguageCode == _context.UserLanguage)
                                                .Select(e => (string?)e.Text)
                                                .FirstOrDefault(),
                        AssigneeId = a.AssigneeId,
                        AssigneeName = a.Assignee.FirstName.GoldName(a.Assignee.FirstName, a.Assignee.LastName),
                        StatusName = a.Status!.NameTranslation!.Entries!
                                                .Where(e => e.LanguageCode == _context.UserLanguage)
                                                .Select(e => (string?)e.Text)
                                                .FirstOrDefault()
                    })
                    .ToListAsync();

                return result;
            }
            catch (Exception)
            {
                // Errors are swallowed, and an empty list is returned in their place.
                return new List<Web.DTO.HelpDesk.Issue.IssueGridInlineDto>();
            }
        }
		/// <summary>
		/// For a ServiceOrder issue, lists other live issues on the same access asset that share
		/// its issue type but have a different category. Any other input gives an empty list.
		/// </summary>
		public async Task<IEnumerable<Web.DTO.HelpDesk.Issue.IssueGridInlineDto>> GetUpgradeIssuesInlineAsync(Guid issueId, List<string> visibleColumns, CancellationToken cancellationToken = default)
		{
			try
			{
				// Get the current issue type and category
				var issueCategory = _context.Issue
					.Where(i => i.Id == issueId)
					.Select(i => i.IssueCategory)
					.FirstOrDefault();

				// An unknown issue id, or an issue without a category, gives an empty list.
				if (issueCategory == null)
				{
					return new List<Web.DTO.HelpDesk.Issue.IssueGridInlineDto>();
				}

				// Example: issue X is a ServiceOrder in category C1 on asset A. The result is the
				// ServiceOrder issues on A in categories such as C2 or C3. X itself is excluded
				// because its category is C1.
				var issueTypeId = issueCategory.IssueTypeId;

				// Only proceed if this is a ServiceOrder
				if (issueTypeId != IssueType.ServiceOrder.SystemTypeCode)
				{
					return new List<Web.DTO.HelpDesk.Issue.IssueGridInlineDto>();
				}

				// Reads the access asset in a second query because the first one selected only the
				// category.
				var accessAssetId = _context.Issue
					.Where(i => i.Id == issueId)
					.Select(i => i.AccessAssetId)
					.FirstOrDefault();

				// The main search runs on a separate free-form context. Any exception is caught
				// below and turned into an empty list.
				using var db = OxDb.Instance.FreeForm();

				// Find all Issues with the same AccessAssetId, having the same IssueType but different categories
				var result = await db.Issue()
					.Where(a => a.DeletedAt == null
						&& a.AccessAssetId == accessAssetId
						&& a.IssueCategory.IssueTypeId == issueTypeId
						&& a.IssueCategoryId != issueCategory.Id)
					.Select(a => new Web.DTO.HelpDesk.Issue.IssueGridInlineDto
					{
						Id = a.Id,
						CreatedAt = a.CreatedAt,
						IssueNumber = a.Number,
						Title = a.Title,
						IssueTypeId = a.IssueCategory.IssueTypeId,
						IssueTypeName = _context.Set<IssueTypeEF>()
							.Where(e => e.Id == a.IssueCategory.IssueTypeId)
							.SingleOrDefault()
							.NameTranslation.Entries
							.Where(e => e.LanguageCode == _context.UserLanguage)
							.Select(e => (string?)e.Text)
							.FirstOrDefault(),
						AccessAssetId = a.AccessAssetId,
						AccessAssetName = a.AccessAsset.Name,
						AccessAssetTypeId = a.AccessAsset.AssetTypeId,
						AccessAssetTypeName = _context.Set<AssetTypeEF>()
							.Where(e => e.Id == a.AccessAsset.AssetTypeId)
							.SingleOrDefault()
							.NameTranslation.Entries
							.Where(e => e.LanguageCode == _context.UserLanguage)
							.Select(e => (string?)e.Text)
							.FirstOrDefault(),
						IsInProgress = a.IsInProgress,
						Deadline = a.Deadline,
						IssueCategoryId = a.IssueCategoryId,
						IssueCategoryName = a.IssueCategory.Name.Entries
							.Where(e => e.LanguageCode == _context.UserLanguage)
							.Select(e => (string?)e.Text)
							.FirstOrDefault(),
						AssigneeId = a.AssigneeId,
						AssigneeName = a.Assignee.FirstName.GoldName(a.Assignee.FirstName, a.Assignee.LastName),
						StatusName = a.Status!.NameTranslation!.Entries!
							.Where(e => e.LanguageCode == _context.UserLanguage)
							.Select(e => (string?)e.Text)
							.FirstOrDefault()
					})
					.ToListAsync();

				return result;
			}
			catch (Exception)
			{
				return new List<Web.DTO.HelpDesk.Issue.IssueGridInlineDto>();
			}
		}
		/// <summary>
		/// Returns a deferred query for the mobile list. It runs only when the caller enumerates
		/// it, and it is not marked AsNoTracking.
		/// </summary>
		public Task<IEnumerable<Web.DTO.HelpDesk.Issue.IssueGridInlineDto>> GetIssueMobileListAsync(Web.DTO.HelpDesk.Issue.Queries.GetIssueMobileListQuery dataQuery, List<string> visibleColumns, CancellationToken cancellationToken = default)
		{

            LanguageCode languageCode = _context.UserLanguage;
            var assigneeRelationContextId = _context.CommonContext.Instance.GetAttributeName(Attributes.ReservationForEmployee);
			Guid? userId = _context.UserId;
            var createdByAttributeName = _context.CommonContext.Instance.GetAttributeName(Attributes.CreatedBy);

            // A null dataQuery.CompanyId matches nothing. With ForMe false, the list holds the
            // user's own issues of the requested types. With ForMe true, it holds issues whose
            // access asset relates, in the reservation-for-employee context, to an asset linked to
            // the user.
            IQueryable<Web.DTO.HelpDesk.Issue.IssueGridInlineDto> issues = _context.Issue
				.Where(a => (a.DeletedAt == null) &&
                            (a.CompanyId == dataQuery.CompanyId && dataQuery.CompanyId != null))
				.Where(a => ((a.AuthorId == userId && dataQuery.IssueTypes.Contains(a.IssueCategory.IssueTypeId) && dataQuery.ForMe == false) ||
							(a.AccessAsset.Relations.Any(b =>
								b.AssetTypeContext.Context.SystemIdentification == assigneeRelationContextId &&
								b.Asset.AccessAssetRelations.Any(c => c.AccessAssetId == userId)) && dataQuery.ForMe == true)))
				.Project(
                    languageCode:       languageCode,
                    createdByAttribute: createdByAttributeName
                                                        );

			// No query has run yet; the IQueryable is only handed back as an IEnumerable.
			return Task.FromResult<IEnumerable<Web.DTO.HelpDesk.Issue.IssueGridInlineDto>>(issues);
		}
		/// <summary>
		/// Counts open, overdue issues per category for an author and returns one group per
		/// category the caller may access.
		/// </summary>
		public async Task<IEnumerable<Web.DTO.HelpDesk.Issue.IssueAnalysisGroupQueryResult>> GetIssueAnalysisGroup(Guid? authorId, List<Guid?> categoryIds, List<Guid> accessibleCategoryIds, Guid userId, CancellationToken cancellationToken = default)
		{
			// Open means neither Finished nor Rejected. Overdue is measured against the server's
			// local DateTime.Now. For each category, the database returns a count and the most
			// recently created issue.
			var groupsAndFirstIssue = await _context.Issue
				.Where(i => i.AuthorId == authorId && 
					i.Status.SystemTypeCode != IssueStatus.Finished.SystemTypeCode && 
					i.Status.SystemTypeCode != IssueStatus.Rejected.SystemTypeCode &&
					i.DeletedAt == null &&
					categoryIds.Contains(i.IssueCategoryId) &&
                    i.Deadline < DateTime.Now) // Having filter moved to here, later we match the group with the accessible category id's without the need of additional filter on sql side
				.GroupBy(i => new { i.IssueCategoryId })
				.Select(g => new
				{
					g.Key.IssueCategoryId,
					Count = g.Count(),
					FirstIssue = g.OrderByDescending(a => a.CreatedAt).FirstOrDefault()
				})
				.ToListAsync(cancellationToken);

            // This part runs in memory. Name, type code and icon come from each group's newest
            // issue. An empty icon falls back to a fixed icon class. A group with a null category
            // id would make .Value throw InvalidOperationException.
            var result = groupsAndFirstIssue
				.Select(g => new
				{
					g.IssueCategoryId,
					g.Count,
					Name = g.FirstIssue?.IssueCategory?.Name?.Entries?.FirstOrDefault(e => e.LanguageCode == _context.UserLanguage)?.Text ?? "",
					IssueTypeCode = g.FirstIssue?.IssueCategory?.IssueType?.SystemTypeCode,
					Icon = string.IsNullOrEmpty(g.FirstIssue?.IssueCategory?.Icon) ? "fad fa-bring-front" : g.FirstIssue.IssueCategory.Icon
				})
                .Where(x => accessibleCategoryIds.Contains(x.IssueCategoryId!.Value))
                .ToList();

			// AuthorId in each result is the userId argument, not the authorId used for filtering.
			return result.Select(i => new Web.DTO.HelpDesk.Issue.IssueAnalysisGroupQueryResult
			{
				AuthorId = userId,
				IssueCategoryId = i.IssueCategoryId,
				Count = i.Count,
				Name = i.Name,
				IssueTypeCode = i.IssueTypeCode,
				Icon = i.Icon
			});
		}

        /// <summary>
        /// Builds calendar entries for reservation issues within a date window whose access asset
        /// or configuration item is in assetFilter. Reservation issues are those whose category
        /// name, in the user's language, contains a fixed substring.
        /// </summary>
        public async Task<IEnumerable<Web.DTO.HelpDesk.Issue.ReservationDto>> GetReservationForCalendarAsync(DateTime? stratDate, DateTime? endDate, List<Guid> assetFilter, CancellationToken cancellationToken = default)
		{
			// These two id sets stay IQueryable, so each becomes a subquery inside the asset and
			// configuration-item lookups below rather than a loaded list.
			IQueryable<Guid> assetsEnumerable = _context.Issue.Where(i => i.IssueCategory.Name.Entries.Any(a => a.LanguageCode == _context.UserLanguage && a.Text.Contains("Reserv")) && i.AccessAssetId != null && i.AccessAssetId != Guid.Empty).Select(i => i.AccessAssetId.Value);

            IQueryable<Guid> cisEnumerable = _context.Issue.Where(i => i.IssueCategory.Name.Entries.Any(a => a.LanguageCode == _context.UserLanguage && a.Text.Contains("Reserv")) && i.ConfigurationItemId != null && i.ConfigurationItemId != Guid.Empty).Select(i => i.ConfigurationItemId.Value);

            // Uses CreatedAt as the start and Deadline as the end. The overlap test keeps an issue
            // when start < endDate and end > stratDate. For example, a window of day 1 to 7 keeps
            // a reservation from day 5 to 10.
            var entites = await _context.Issue
                .Include(i => i.CustomAttributes)
                .Where(i => i.CreatedAt < endDate && i.Deadline > stratDate && i.IssueCategory.Name.Entries.Any(a => a.LanguageCode == _context.UserLanguage && a.Text.Contains("Reserv")))
				.Where(i => (i.AccessAssetId != null && i.AccessAssetId != Guid.Empty && assetFilter.Contains(i.AccessAssetId.Value)) || (i.ConfigurationItemId != null && i.ConfigurationItemId != Guid.Empty && assetFilter.Contains(i.ConfigurationItemId.Value)))
				.Select(i => new Web.DTO.HelpDesk.Issue.ReservationDto
				{
					Title = i.Title,
					Id = i.Id,
					Author = i.Author != null ? new Web.DTO.Common.BasicReferenceDto { Id = i.Author.Id, Fullname = i.Author.FirstName + " " + i.Author.LastName } : null,
					Assignee = i.Assignee != null ? new Web.DTO.Common.BasicReferenceDto { Id = i.Assignee.Id, Fullname = i.Assignee.FirstName + " " + i.Assignee.LastName } : null,
					Color = i.IssueCategory != null && i.IssueCategory.Color != null ? i.IssueCategory.Color : null,
					Start = i.CreatedAt,
					End = i.Deadline,
				})
				.ToListAsync();

			// Loads one row per issue on any reservation asset, regardless of the date window.
			// Rows are matched to the entries by IssueId in the loop below.
			var assets = await _context.Issue
				.Where(a => assetsEnumerable.Contains(a.AccessAssetId!.Value))
				.Select(i => new
				{
					IssueId = i.Id,
					Color = i.IssueCategory!.Color,
					AssetId = i.AccessAssetId,
					AssetName = i.AccessAsset.Name,
					AssetTypeId = i.AccessAsset.AssetTypeId,
					AssetTypeName = i.AccessAsset.AssetType!.NameTranslation!.Entries!.FirstOrDefault(a => a.LanguageCode == _context.UserLanguage)!.Text,
				})
				.ToListAsync();
			// Same lookup for configuration items, again one row per issue.
			var cis = await _context.Issue
				.Where(a => cisEnumerable.Contains(a.ConfigurationItemId!.Value))
				.Select(i => new
				{
					IssueId = i.Id,
					Color = i.IssueCategory!.Color,
					ConfigurationItemId = i.ConfigurationItemId,
					ConfigurationItemName = i.ConfigurationItem.Name,
					ConfigurationItemTypeId = i.ConfigurationItem.ConfigurationItemTypeId,
					ConfigurationItemTypeName = i.ConfigurationItem.ConfigurationItemType.NameTranslation!.Entries!.FirstOrDefault(a => a.LanguageCode == _context.UserLanguage)!.Text,
				})
				.ToListAsync();
			// Each lookup row is one issue, so every reservation matches at most one asset row and
			// one configuration-item row.
			foreach (var x in entites)
			{
				var asset = assets.FirstOrDefault(a => a.IssueId == x.Id);
				// Names are appended directly with no separator. For example, "Room" with asset
				// "R1" becomes "RoomR1", and a CI name is appended after it the same way.
				x.Title += string.Join(",", assets.Where(a => a.IssueId == x.Id).Select(a => a.AssetName));
				// The category colour from the asset row, then from the CI row, replaces the
				// entry's colour only when that row exists and has a non-null colour.
				x.Color = asset?.Color ?? x.Color;
				x.ReservedAssets = assets
				.Where(a => a.IssueId == x.Id && a.AssetId != null)
				.Select(y => new Web.DTO.HelpDesk.Issue.ReservedAssetDto { AssetId = y.AssetId!.Value, Name = y.AssetName! })
				.ToList();
				// If no asset row matches, the single reserved-asset fields become null.
				x.ReservedAssetId = asset?.AssetId;
				x.ReservedAssetName = asset?.AssetName;
				x.ReservedAssetTypeId = asset?.AssetTypeId;
				x.ReservedAssetTypeName = asset?.AssetTypeName;

				// The configuration-item fields follow the same pattern as the asset fields above.
				var ci = cis.FirstOrDefault(c => c.IssueId == x.Id);
				x.Title += string.Join(",", cis.Where(a => a.IssueId == x.Id).Select(a => a.ConfigurationItemName));
                x.Color = ci?.Color ?? x.Color;
                x.ReservedCIId = ci?.ConfigurationItemId;
				x.ReservedCIName = ci?.ConfigurationItemName;
				x.ReservedCITypeId = ci?.ConfigurationItemTypeId;
				x.ReservedCITypeName = ci?.ConfigurationItemTypeName;
			}

            return entites;
        }


        /// <summary>
        /// Builds calendar entries for planned-change issues that overlap the window and whose
        /// configuration item is in configurationItemFilter.
        /// </summary>
        public async Task<IEnumerable<Web.DTO.HelpDesk.Issue.PlannedChangesDto>> GetPlannedChangesForCalendarAsync(Guid? userId, DateTime? startDate, DateTime? endDate, List<Guid> configurationItemFilter, CancellationToken cancellationToken = default)
		{
			// Stays IQueryable and is used as a subquery in the configuration-item lookup.
			IQueryable<Guid> configurationItemsEnumerable = _context.Issue.Where(i => i.IssueCategory.IssueTypeId == IssueType.PlannedChange.SystemTypeCode && i.ConfigurationItemId != null && i.ConfigurationItemId != Guid.Empty).Select(i => i.ConfigurationItemId.Value);
			// Uses the same overlap rule as reservations: CreatedAt < endDate and Deadline >
			// startDate.
			var entites = await _context.Issue
				.Where(i => i.IssueCategory.IssueTypeId == IssueType.PlannedChange.SystemTypeCode && i.CreatedAt < endDate && i.Deadline > startDate)
				.Where(i => configurationItemFilter.Contains(i.ConfigurationItemId!.Value))
				.Select(i => new Web.DTO.HelpDesk.Issue.PlannedChangesDto
				{
					Title = i.Title,
					Id = i.Id,
					Start = i.CreatedAt,
					End = i.Deadline
				})
				.ToListAsync();

			// One row per planned-change issue with a configuration item. Rows are matched to
			// entries by IssueId.
			var configurationItems = await _context.Issue
				.Where(a => configurationItemsEnumerable.Contains(a.ConfigurationItemId!.Value))
				.Select(i => new
				{
					IssueId = i.Id,
					ConfigurationItemName = i.ConfigurationItem.Name,
					ConfigurationItemId = i.ConfigurationItemId,
				})
				.ToListAsync();

			// Appends the configuration-item name to the title with no separator.
			foreach (var x in entites)
			{
				x.Title += string.Join(",", configurationItems.Where(a => a.IssueId == x.Id).Select(a => a.ConfigurationItemName));
			}

			return entites;

		}
        /// <summary>
        /// The removal is not persisted until CommitAsync runs, so both calls are needed, in this
        /// order.
        /// </summary>
        public async Task RemoveReservation(Guid issueId)
        {
			await _repository.Value.RemoveByIdAsync(issueId);
			await _repository.Value.CommitAsync();
		}
		#region Context functions

		/// <inheritdoc/>
		public async Task<(Issue poco, Dictionary<TKey?, List<AbstractContextAwareEntity<IssueEF>>> aggregates)> GetOrderContextAggregatesAsync<TKey>(Guid issueId,
				Expression<Func<AbstractContextAwareEntity<IssueEF>, TKey?>>? keySelector = null,
				string orderContextId = IssueContexts.CompletedOrder)
		{
			// Resolves the data context id together with the name of the collection property that
			// holds its items.
			var dataContextId = _context.CommonContext.Instance.GetIssueContextName(orderContextId, out var collectionPropName);

			// First throws InvalidOperationException if the issue has no matching context. The
			// cast throws if that context is not an IssueContextOrderEF.
			var query = (IssueContextOrderEF)_context.Issue.AsQueryable().Where(i => i.Id == issueId).SelectMany(i => i.Contexts).Where(i => i.ContextId == dataContextId).First();

			// The owning issue is returned as a POCO alongside the grouped items.
			var poco = (Issue)query.Issue.ToPoco(_profile, _serializeOptions);

			// Reads the collection by reflection. With a keySelector, items are grouped by its
			// compiled result. Without one, every item goes into a single group keyed
			// default(TKey). If the property is not a collection of context-aware entities, an
			// empty dictionary is returned.
			return (
				poco,
				query.GetType().GetProperty(collectionPropName)!.GetValue(query) is IEnumerable<AbstractContextAwareEntity<IssueEF>> entity ?
					(keySelector != null ? entity.GroupBy(keySelector.Compile()) : entity.GroupBy(a => (TKey?)default)).ToDictionary(i => i.Key, i => i.ToList())
					: []);
		}

		/// <summary>
		/// Flattens an order's service-request lines into ordered-item DTOs for mobile, in three
		/// sections.
		/// </summary>
		public Task<IEnumerable<Web.DTO.HelpDesk.Issue.OrderContext.OrderedItemDto>> GetOrderContextAggregatesForMobile(Guid issueId)
		{
			// Uses the fixed context name "Order", unlike the parameterised method above.
			var dataContextId = _context.CommonContext.Instance.GetIssueContextName("Order");

			// First throws InvalidOperationException when the issue has no such context.
			var query = _context.Issue.AsQueryable().Where(i => i.Id == issueId).SelectMany(i => i.Contexts).Where(i => i.ContextId == dataContextId).First();

			// Works on the order issue's live, ServiceRequest-type child lines. Lines with no
			// children fall into none of the three sections below.
			var result = query.Issue.Children
				.Where(i => i.DeletedAt == null && i.IssueCategory.IssueTypeId == IssueType.ServiceRequest.SystemTypeCode);

			// I. Get lines of order with content, sum it up by lines (go through lines and their children)
			// II. Get lines without content but with projection context
			// III. Get lines withot both
			var childrenWithContent = result.Where(x => x.Children.Any(y => y.DeletedAt == null));
			// Section II takes lines with no live children, where some child's access asset is
			// live and has at least one live child asset.
			var childrenWithProjection = result
				.Where(x => x.Children.Any(i => i.AccessAsset.DeletedAt == null && i.AccessAsset.Children.Any(j => j.DeletedAt == null)))
				.Where(x => !x.Children.Any(i => i.DeletedAt == null));
			// Section III takes lines with no live children, where some child's access asset is
			// live and has no live child assets. All is true on an empty set.
			var otherChildren = result
				.Where(x => x.Children.Any(i => i.AccessAsset.DeletedAt == null && i.AccessAsset.Children.All(j => j.DeletedAt != null)))
				.Where(x => !x.Children.Any(i => i.DeletedAt == null));


			// I.
			var lines = childrenWithContent.SelectMany(x => x.Children).Where(y => y.DeletedAt == null).GroupBy(y => y.AccessAsset)
				.Select(x => new Web.DTO.HelpDesk.Issue.OrderContext.OrderedItemDto
				{
					Id = x.First().Id,
					Title = x.Key.NameTranslation.Entries.FirstOrDefault(e => e.LanguageCode == _context.UserLanguage && !e.Translation.DeletedAt.HasValue && !e.DeletedAt.HasValue)?.Text ?? "",
					MENumber = GetAttribute(Attributes.MENumber, x.Key._CustomAttributes),
					PLCodeNumber = GetAttribute(Attributes.PLCode, x.Key._CustomAttributes),
					RepairCode = GetAttribute(Attributes.RepairCode, x.Key._CustomAttributes),
					TopCunsumableCode = GetAttribute(Attributes.TopConsumablesCode, x.Key._CustomAttributes),
					Unit = x.Key.AssetUnit.NameTranslation.Entries.OrderBy(e => e.LanguageCode).Select(e => e.Text).First(),
					Quantity = GetAttribute(Attributes.Quantity, x.Key._CustomAttributes),
					RepairItemKey = GetAttribute(Attributes.RepairItemKey, x.Key._CustomAttributes),
					RepairItemKeyCode = GetAttribute(Attributes.RepairItemKeyCode, x.Key._CustomAttributes),
					SolutionGroupKey = GetAttribute(Attributes.SolutionGroupKey, x.Key._CustomAttributes),
					SolutionGroupKeyCode = GetAttribute(Attributes.SolutionGroupKeyCode, x.Key._CustomAttributes)
				})
                .Concat(
				// II.
				childrenWithProjection.Select(x =>
				{
					// Section II contains only lines with no live children, so productionChildren
					// is empty here. The asset used is therefore the last live child asset of the
					// line's own access asset. Last throws InvalidOperationException when there is
					// none.
					var productionChildren = x.Children.Where(i => i.DeletedAt == null);
					// Unit in every section takes the first translation ordered by language code,
					// not the user's language. First throws when the unit has no entries.
					var asset = productionChildren.Any() ? productionChildren.Last().AccessAsset : x.AccessAsset.Children.Last(y => y.DeletedAt == null);
    
					return new Web.DTO.HelpDesk.Issue.OrderContext.OrderedItemDto
					{
						Id = x.Id,
						Title = asset.NameTranslation.Entries.FirstOrDefault(e => e.LanguageCode == _context.UserLanguage && !e.Translation.DeletedAt.HasValue && !e.DeletedAt.HasValue)?.Text ?? "",
						MENumber = GetAttribute(Attributes.MENumber, asset._CustomAttributes),
						PLCodeNumber = GetAttribute(Attributes.PLCode, asset._CustomAttributes),
						RepairCode = GetAttribute(Attributes.RepairCode, asset._CustomAttributes),
						TopCunsumableCode = GetAttribute(Attributes.TopConsumablesCode, asset._CustomAttributes),
						Unit = asset.AssetUnit.NameTranslation.Entries.OrderBy(e => e.LanguageCode).Select(e => e.Text).First(),
						Quantity = GetAttribute(Attributes.Quantity, asset._CustomAttributes),
						RepairItemKey = GetAttribute(Attributes.RepairItemKey, asset._CustomAttributes),
						RepairItemKeyCode = GetAttribute(Attributes.RepairItemKeyCode, asset._CustomAttributes),
						SolutionGroupKey = GetAttribute(Attributes.SolutionGroupKey, asset._CustomAttributes),
						SolutionGroupKeyCode = GetAttribute(Attributes.SolutionGroupKeyCode, asset._CustomAttributes)
					};
				}))
			// III.
			.Concat(otherChildren.Select(i => i.AccessAsset).Distinct().Select(x => new Web.DTO.HelpDesk.Issue.OrderContext.OrderedItemDto
			{
				Id = x.Id,
				Title = x.NameTranslation.Entries.FirstOrDefault(e => e.LanguageCode == _context.UserLanguage && !e.Translation.DeletedAt.HasValue && !e.DeletedAt.HasValue)?.Text ?? "",
				MENumber = GetAttribute(Attributes.MENumber, x._CustomAttributes),
				PLCodeNumber = GetAttribute(Attributes.PLCode, x._CustomAttributes),
				RepairCode = GetAttribute(Attributes.RepairCode, x._CustomAttributes),
				TopCunsumableCode = GetAttribute(Attributes.TopConsumablesCode, x._CustomAttributes),
				Unit = x.AssetUnit.NameTranslation.Entries.OrderBy(e => e.LanguageCode).Select(e => e.Text).First(),
				Quantity = GetAttribute(Attributes.Quantity, x._CustomAttributes),
				RepairItemKey = GetAttribute(Attributes.RepairItemKey, x._CustomAttributes),
				RepairItemKeyCode = GetAttribute(Attributes.RepairItemKeyCode, x._CustomAttributes),
				SolutionGroupKey = GetAttribute(Attributes.SolutionGroupKey, x._CustomAttributes),
				SolutionGroupKeyCode = GetAttribute(Attributes.SolutionGroupKeyCode, x._CustomAttributes)
			}));

			// The sections use null-propagation and statement lambdas, so they run as in-memory
			// LINQ. They execute only when the caller enumerates the result.
			return Task.FromResult<IEnumerable<Web.DTO.HelpDesk.Issue.OrderContext.OrderedItemDto>>(lines);
		}

		#endregion
	}
}
