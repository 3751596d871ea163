/*
 * Loads one page of top-level help-desk issues for an inline grid and returns them as
 * IssueGridInlineDto rows. One EF Core query filters, orders, pages and projects the rows. A
 * series of batched lookups then collect distinct ids from the loaded page, fetch names once per
 * kind into dictionaries, and write them into the DTOs. Most of those writes happen only for
 * columns listed in visibleColumns. When testKendoPaging is set and offset plus select exceeds
 * 100, a first query pages bare ids and the main query then loads just those ids. Every query
 * shares one context, which is disposed when the method ends.
 */
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Issue = Pelbefen.Domain.Entities.HelpDdesk.Issue;


namespace Pelbefen.DataAccess.Core.Repositories;

public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
{
    /// <summary>
    /// Returns null when no row matches, both after the id pre-pass and after the main projection;
    /// otherwise it returns the enriched page. A null visibleColumns means every column is wanted.
    /// lang selects which translation rows supply localized names and colors, while some lookups
    /// always use EN_US. The with* flags force optional workflow, reporter-structure and mailbox
    /// data regardless of visibleColumns.
    /// </summary>
    public async Task<IssueGridInlineDto[]> GetIssuesForGridInlineAllAsync(int offset, int select, EntityFilter filter, bool archived = false,
        Guid? mailConfigurationId = null,
        string test = null, IEnumerable<(string FieldName, string Order)> order = null, Guid? issueId = null,
        List<string> missingSyncTypes = null,
        List<string> visibleColumns = null,
        bool testKendoPaging = false,
        bool withReporterOrganizationalStructure = false,
        bool withWorkflow = false,
        bool withMailboxConfiguration = false,
        LanguageCode lang = default)
    {
        // id stays null and is compared with issueId in the base query. When issueId is null, the
        // term issueId == id is true for every row, so no id restriction applies. When issueId is
        // set, that term is false and only the row with that Id survives.
        Guid? id = default;

        using PelbefenContext context = GetContext();
        // searchOffers is false for a null filter or for the empty default filter: And operator,
        // an empty Filters list, and IsActive and IsArchived both null. Any other filter sets it,
        // for example one with a single filter entry. It turns on offer serialization, the mapping
        // includes and the transferred filter.
        bool searchOffers = filter != null && !(filter.LogicOperator == Kendo.Mvc.FilterCompositionLogicalOperator.And && filter.Filters is not null && filter.Filters.Count == 0 && filter.IsActive is null && filter.IsArchived is null);
        // IsTransferred is honoured only for a non-empty filter, so an empty default filter with
        // IsTransferred set does not narrow the rows.
        bool filterTransferred = searchOffers && filter.IsTransferred is not null;
        // Each include flag below is true when visibleColumns is null or when it names the
        // matching grid column.
        bool includeTransferred = visibleColumns is null || visibleColumns.Contains("Transferred");
        bool includeNumericId = visibleColumns is null || visibleColumns.Contains("NumericId");
        bool withSubstatusName = visibleColumns is null || visibleColumns.Contains("SlaOverdueDays");
        // True when any visible column equals one of the values in attributesDict; this gates the
        // additional-attribute lookup near the end.
        bool includeAdditionalAttributes = visibleColumns is null || (visibleColumns?.Any(x => attributesDict.Values.Any(s  => s == x)) ?? false);
        bool includeApprovalRoute = visibleColumns is null || visibleColumns.Contains("ApprovalRoute");
        // Both values are read once so the projection and the participation switch use the same
        // values; a null filter leaves both null.
        OfferParticipationType? participationType = filter?.ParticipationType;
        Guid? organizationId = filter?.OrganizationId;

        // The base query keeps issues of the given mailbox configuration that have no parent
        // issue. When filterTransferred is set, JiraTransferredDate must be present. Unless
        // withWorkflow is set, the workflow name must be in workflowNames. With archived true,
        // rows of either archived state pass; with false, only unarchived rows do. Issues with any
        // note whose OriginType is in missingSyncTypes are dropped. Updated descending is the
        // default order.
        var query = context.Issues.Where(x => x.MailBoxConfigurationId == mailConfigurationId && x.ParentIssueId == null
                    && (!filterTransferred || x.JiraTransferredDate != null) && (withWorkflow || workflowNames.Contains(x.Workflow.Name)))
                .Where(x => x.Archived == archived || archived)
                .Where(x => x.Id == issueId || issueId == id)
                .Where(x => missingSyncTypes == null || !x.Notes.Any(x => missingSyncTypes.Contains(x.OriginType))).OrderByDescending(x => x.Updated)
                        .AsTracking();
        // FieldName and Order are spliced into a Dynamic LINQ ordering string, so each pair must
        // pass both patterns or it is dropped without error. Example: ("Updated", "DESC") is kept,
        // while ("Updated desc, x", "asc") fails the field pattern and is removed. ToList runs the
        // regexes once, so the later Any and Select calls reuse the result; a null order stays
        // null.
        order = order?.Where(x => x.FieldName is not null && Regex.IsMatch(x.FieldName, @"^[A-Za-z_][A-Za-z0-9_.]*$")
                                  && (string.IsNullOrEmpty(x.Order) || Regex.IsMatch(x.Order, "^(asc|ascending|desc|descending)$", RegexOptions.IgnoreCase))).ToList();
        // The id pre-pass runs only for deeper pages. Example: offset 100 and select 20 gives 120,
        // which is above 100, so ids are paged first. Offset 40 and select 20 gives 60, so this
        // block is skipped.
        if (testKendoPaging && offset+select > 100)
        {
            // Rebuilds the same base predicates as an untracked IQueryable, so the id page is cut
            // with exactly the conditions the main query uses.
            IQueryable<IssueEF> tquery =  context.Issues.Where(x => x.MailBoxConfigurationId == mailConfigurationId && x.ParentIssueId == null
            && (!filterTransferred || x.JiraTransferredDate != null) && (withWorkflow || workflowNames.Contains(x.Workflow.Name)))
        .Where(x => x.Archived == archived || archived)
        .Where(x => x.Id == issueId || issueId == id)
        .Where(x => missingSyncTypes == null || !x.Notes.Any(x => missingSyncTypes.Contains(x.OriginType))).OrderByDescending(x => x.Updated)
        ;
            if (filter is not null)
            {
                // The filter is translated to an expression over IssueEF through AsQuery before it
                // is composed into the id query.
                tquery = tquery.Where(filter.AsQuery<IssueEF>());
            }
            if (filterTransferred)
            {
                // IsTransferred true keeps rows whose ExternalSourceType is Jira. False keeps rows
                // with no source type or any other type. Both branches sit on top of the
                // JiraTransferredDate condition from the base query.
                tquery = filter.IsTransferred == true
                    ? tquery.Where(x => x.ExternalSourceType == Domain.Enums.ExternalSourceType.Jira)
                    : tquery.Where(x => x.ExternalSourceType == null || x.ExternalSourceType != Domain.Enums.ExternalSourceType.Jira);
            }
            if (order is not null && order.Any())
            {
                // Builds a comma-joined ordering string that replaces the Updated ordering as the
                // primary sort. Example: [("Updated", "desc"), ("NumericId", "")] gives "o.Updated
                // desc, o.NumericId ".
                tquery = tquery.OrderBy(string.Join(", ", order.Select(x => $"o.{x.FieldName} {x.Order}")));
            }
            // Only ids travel back here, and Skip and Take run on the server. Example: offset 120
            // and select 20 fetch the ids at positions 121 to 140 of the ordered set.
            var tempData = await tquery.Skip(offset).Take(select).Select(x => x.Id).ToListAsync();
            if (tempData.Count == 0)
            {
                // An empty id page ends the call with null, before any projection work is done.
                return null;
            }
            // The main query is limited to the fetched ids. Offset is reset to 0 and select to the
            // number of ids, so the later Skip and Take do not page a second time. Example: 17 ids
            // give Skip(0) and Take(17).
            query = query.Where(x => tempData.Contains(x.Id));
            offset = 0;
            select = tempData.Count;
        }


        if (filter is not null)
        {
            // Applies the caller's filter to the main query through the Where overload that takes
            // an EntityFilter.
            query = query.Where(filter) as IOrderedQueryable<IssueEF>;
        }

        if (filterTransferred)
        {
            // Mirrors the transferred split applied in the id pre-pass, using the same two
            // conditions.
            query = filter.IsTransferred == true
                ? query.Where(x => x.ExternalSourceType == Domain.Enums.ExternalSourceType.Jira)
                : query.Where(x => x.ExternalSourceType == null || x.ExternalSourceType != Domain.Enums.ExternalSourceType.Jira);
        }
        // With a usable ordering, the Dynamic LINQ sort replaces the default Updated ordering
        // before Skip; otherwise the default order from the base query stays. Take is applied
        // later, at the projection.
        query = (order is not null && order.Any()) switch
        {
            true => (IQueryable<IssueEF>)query.OrderBy(string.Join(", ", order.Select(x => $"o.{x.FieldName} {x.Order}"))).Skip(offset),
            false => query.Skip(offset)
        };

        // The mapping and status includes are added only when one of these columns or options is
        // requested. AsSplitQuery makes EF Core load the included collections in separate SQL
        // statements rather than one joined query.
        if (includeTransferred || includeNumericId || withSubstatusName || searchOffers || withMailboxConfiguration)
        {
            query = query
                          .Include(x => x.IssueMappings.Where(x => x.MappedEntity.EntityType == MappingEntityType.Issue && x.MappedEntity.OriginType == MappingOriginType.Jira))
                          .AsSplitQuery()
                          .Include(x => x.IssueStatus)
                          ;
        }

        // Tracking is switched off here, which overrides the earlier AsTracking. Take(select) then
        // limits the projection. Name uses the first top-level, non-attachment attribute value of
        // the name or revision definition. ClosedDate is the earliest visible Closed note.
        // NameWithEntryCode puts "[EntryCode] " before the name, or "[ExternalKey] " when
        // EntryCode is null. Example: EntryCode null and ExternalKey "K-7" give "[K-7] " plus the
        // name. OffersJsonStr is serialized only when searchOffers is set.
        query = query.AsNoTracking();

        //ISSUES
        var issues = await query.Take(select).Select(x => new IssueGridInlineDto
        {
            Id = x.Id,
            NumericId = x.NumericId,
            ExternalKey = x.ExternalKey,
            EntryCode = x.EntryCode,
            Name = x.AttributeValues.Where(x => x.ParentAttributeValueId == null && x.AttributeValueAttachment == null && x.AttributeDefinition != null && (x.AttributeDefinition.Name == ATTRIBUTE_NAME_ATTRIBUTE_NAME || x.AttributeDefinition.Name == REVISION_ISSUE_ATTRIBUTE_NAME)).FirstOrDefault().Value,
            IssueTypeId = x.IssueTypeId,
            IssueCategoryId = x.CategoryId,
            IssueImpactId = x.IssueImpactId,
            IssuePriorityId = x.IssuePriorityId,
            IssueUrgencyId = x.IssueUrgencyId,

            WorkplaceId = x.WorkplaceId,
            AssetId = x.AssetId,
            ServiceRecipientId = x.ServiceRecipientId,
            OrganizationalStructureId = x.OrganizationalStructureId,
            OrganizationalStructureFullName = x.OrganizationalStructure.QualifiedName,
            ClosedDate = x.Notes.OrderBy(x => x.Created).FirstOrDefault(x => x.State == IssueState.Closed && x.Hidden == false).Created,
            IssueStatusId = x.IssueStatusId,
            JiraIssueTypeId = x.JiraIssueTypeId,
            IssueSummaryId = x.IssueSummaryId,
            JiraIssueStatusId = x.JiraIssueStatusId,
            ReporterId = x.ReporterId,
            WorkflowStageId = x.WorkflowStageId,
            CancellationReasonId = x.CancellationReasonId,
            Description = x.Description,
            ResolutionDescription = x.ResolutionDescription,
            Remarks = x.Remarks,
            JiraIssuePriorityId = x.JiraIssuePriorityId,
            RequestedExecutionTime = x.RequestedExecutionTime,
            EstimatedExecutionTime = x.EstimatedExecutionTime,
            ExecutionTime = x.ExecutionTime,
            JiraTransferredById = x.JiraTransferredById,
            AuthorId = x.AuthorId,
            AssigneeGroupId = x.AssigneeGroupId,
            IsArchived = x.Archived,
            WorkflowId = x.WorkflowId,
            MailBoxConfigurationId = x.MailBoxConfigurationId,
            MailBoxConfigurationName = x.MailBoxConfiguration.Name,
            MailBoxConfigurationIncomingMailServer = x.MailBoxConfiguration.IncomingMailServer,
            SlaOverdueDays = x.SlaOverdueDays,
            SubStatusName = x.IssueStatus.Name,
            SubStatusColor = x.IssueStatus.Color,
            ParentIssueId = x.ParentIssueId,
            JiraTransferredDate = x.JiraTransferredDate,
            ReporterUserGroupId = x.ReporterUserGroupId,
            ReporterOrganizationId = x.ReporterOrganizationId,
            ReporterOrganizationalStructureId = x.ReporterOrganizationalStructureId,
            ServiceRecipientOrganizationalStructureId = x.ServiceRecipientOrganizationalStructureId,
            ReporterLocationStructureId = x.ReporterLocationStructureId,
            ServiceRecipientLocationStructureId = x.ServiceRecipientLocationStructureId,
            Labels = x.Labels,
            Updated = x.Updated,
            Created = x.Created,
            CancellationComment = x.CancellationComment,
            CanceledById = x.CanceledById,
            Canceled = x.Canceled,
            ResumingId = x.ResumingId,
            Resumed = x.Resumed,
            SlaLimitDue = x.SlaLimitDue,
            OrganizationalStructureName = x.OrganizationalStructure.Name,
            JiraTransferredBy = x.JiraTransferredBy.FirstName + " " + x.JiraTransferredBy.LastName,
            ResumingName = x.Resuming.FirstName + " " + x.Resuming.LastName,
            CanceledByName = x.CanceledBy.FirstName + " " + x.CanceledBy.LastName,
            NameWithEntryCode = (x.EntryCode != null ? @"[" + x.EntryCode + @"] "
                                 : x.ExternalKey != null ? @"[" + x.ExternalKey + @"] "
                                 : "") + x.AttributeValues.Where(x => x.ParentAttributeValueId == null && x.AttributeValueAttachment == null && x.AttributeDefinition != null && x.AttributeDefinition.Name == ATTRIBUTE_NAME_ATTRIBUTE_NAME).FirstOrDefault().Value,
            ReporterIsClient = x.ReporterOrganizationId == x.ServiceRecipientId,
            ReporterNameWithEntryCode = (x.EntryCode != null ? @"[" + x.EntryCode + @"] "
                : x.ExternalKey != null ? @"[" + x.ExternalKey + @"] "
                : "") + (x.AttributeValues.Where(x => x.ParentAttributeValueId == null && x.AttributeValueAttachment == null && x.AttributeDefinition != null && x.AttributeDefinition.Name == UI_DISPLAY_NAME_ATTRIBUTE_NAME).FirstOrDefault().Value ?? x.Reporter.FirstName + " " + x.Reporter.LastName),
            ReporterName = x.AttributeValues.Where(x => x.ParentAttributeValueId == null && x.AttributeValueAttachment == null && x.AttributeDefinition != null && x.AttributeDefinition.Name == UI_DISPLAY_NAME_ATTRIBUTE_NAME).FirstOrDefault().Value ?? x.Reporter.FirstName + " " + x.Reporter.LastName,
            AuthorName = x.Author.FirstName + " " + x.Author.LastName,
            AuthorPhotoId = x.Author.PhotoId,
            ReporterMangerIdAttChar = x.Reporter.AttributeValues.Where(x => x.ParentAttributeValueId == null && x.AttributeValueAttachment == null && x.AttributeDefinition != null && x.AttributeDefinition.Name == MANAGER_FIRST_AND_LAST_NAME_ATTRIBUTE_NAME).FirstOrDefault().Value,
            IssuePriorityName = x.IssuePriority.IssuePriorityLanguages.Where(x => x.LanguageCode == (int)lang).FirstOrDefault().Name,
            IssuePriorityColor = x.IssuePriority.IssuePriorityLanguages.Where(x => x.LanguageCode == (int)lang).FirstOrDefault().Color,
            IssueUrgencyName = x.IssueUrgency.IssueUrgencyLanguages.Where(x => x.LanguageCode == (int)lang).FirstOrDefault().Name,
            IssueUrgencyColor = x.IssueUrgency.IssueUrgencyLanguages.Where(x => x.LanguageCode == (int)lang).FirstOrDefault().Color,
            IssueImpactName = x.IssueImpact.IssueImpactLanguages.Where(x => x.LanguageCode == (int)lang).FirstOrDefault().Name,
            IssueImpactColor = x.IssueImpact.IssueImpactLanguages.Where(x => x.LanguageCode == (int)lang).FirstOrDefault().Color,
            IssueStatusName = x.IssueStatus.IssueStatusLanguages.Where(x => x.LanguageCode == (int)lang).FirstOrDefault().Name,
            IssueStatusColor = x.IssueStatus.IssueStatusLanguages.Where(x => x.LanguageCode == (int)lang).FirstOrDefault().Color,
            WorkflowName = x.Workflow.WorkflowLanguages.Where(x => x.LanguageCode == (int)lang).FirstOrDefault().Name,
            WorkflowStageName = x.WorkflowStage.WorkflowStageLanguages.Where(x => x.LanguageCode == (int)lang).FirstOrDefault().Name,
            ExternalSourceType = x.ExternalSourceType,
            JiraIssueKey = x.JiraTransferredBy == null ? null : (Enum.IsDefined(typeof(PelbefenConstants), "ServiceName") ? "Help Desk" : "Pelbefen") + "ID" + x.NumericId,
            AssigneeGroupName = x.AssigneeGroup.UserGroupLanguages.Where(x => x.LanguageCode == (int)LanguageCode.EN_US).FirstOrDefault().Name,
            JiraIssueId = x.IssueMappings.Any(x => x.MappedEntity.EntityType == MappingEntityType.Issue && x.MappedEntity.OriginType == MappingOriginType.Jira) ? x.IssueMappings.OrderByDescending(x => x.MappedEntity.Created).FirstOrDefault(x => x.MappedEntity.EntityType == MappingEntityType.Issue && x.MappedEntity.OriginType == MappingOriginType.Jira).MappedEntity.ExternalSourceEntryId : null,

            OffersJsonStr = !searchOffers ? null : JsonSerializer.Serialize(x.Offers.Where(s => (!s.IsArchived || s.Archived) && (participationType == null || (participationType == OfferParticipationType.AsCLient && s.OrganizationId != organizationId) || (participationType == OfferParticipationType.AsProvider && s.OrganizationId == organizationId)) && s.ParentId == null).Select(x => new OfferView()
            {
                Id = x.Id,
                ExtId = x.ExtId,
                IssueId = x.IssueId,
                CreatorId = x.CreatorId,
                OrganizationId = x.OrganizationId,
                StatusId = x.StatusId,
                Protocol = x.Protocol,
                StatusLastModifiedById = x.StatusLastModifiedById,
                StatusLastModifiedAt = x.StatusLastModifiedAt,
                WorkflowType = x.WorkflowType,
                ProcedureType = x.ProcedureType,
                Review = x.Review,
                LimitExecutionTerm = x.LimitExecutionTerm,
                RequestedPriceAmount = x.RequestedPriceAmount,
                Note = x.Note,
                IsArchived = x.IsArchived,
                ParentId = x.ParentId,
                OfferOrganization = OfferOrganizationView.AutoMapperConfiguration.CreateMapper().Map<OfferOrganizationView>(x.OfferOrganization),
                OfferStatus = OfferStatusView.AutoMapperConfiguration.CreateMapper().Map<OfferStatusView>(x.OfferStatus),
                AdditionalOffers = OfferView.AutoMapperConfiguration.CreateMapper().Map<List<OfferView>>(x.AdditionalOffers),
                AdditionalAttachments = OfferAdditionalAttachmentContentView.AutoMapperConfiguration.CreateMapper().Map<List<OfferAdditionalAttachmentContentView>>(x.AdditionalAttachments)

            })),
            Issue = new IssueEF()
            {
                Id = x.Id,
                ApprovalRouteId = includeApprovalRoute ? x.ApprovalRouteId : null
            }
        }).ToListAsync();
        // An empty page returns null, matching the id pre-pass, so callers never receive an empty
        // array.
        if (issues is null || issues.Count == 0) return null;


        // These ids limit the additional-attribute query further down to the rows of this page.
        var issueIds = issues.Select(x => x.Id).ToList();
        // Gathers six nullable person columns across the page, drops the nulls and removes
        // duplicates. Example: a reporter who is also the author contributes one id. The
        // enumerable is lazy and is evaluated when the next query translates Contains.
        IEnumerable<Guid> distinctPersonIds = issues.Select(x => x.ReporterId).Union(issues.Select(x => x.AuthorId)).Union(issues.Select(x => x.ServiceRecipientId)).Union(issues.Select(x => x.ResumingId)).Union(issues.Select(x => x.JiraTransferredById)).Union(issues.Select(x => x.CanceledById)).Where(x => x != null).Select(x => x.Value).Distinct();
        // One query returns "First Last" and the photo id for every referenced person. It bypasses
        // the auto filters applied to Persons so that each referenced id can resolve.
        var personDict = await context.Persons.IgnoreAutoFilters().Where(x => distinctPersonIds.Contains(x.Id)).Select(x => new { x.Id, FullName = x.FirstName + " " + x.LastName, x.PhotoId }).ToDictionaryAsync(x => x.Id, x => new { x.FullName, x.PhotoId });
        // A null visibleColumns means every column is wanted, so every column filled below is listed.
        bool allColumnsVisible = visibleColumns is null;
        // After this line visibleColumns is never null. The later visibleColumns is null checks
        // are therefore false, and the Contains terms decide instead. That is also why
        // allColumnsVisible is captured first.
        visibleColumns ??= [REPORTER_NAME_ATTRIBUTE_NAME, AUTHOR_NAME_ATTRIBUTE_NAME, SERVICE_RECIPIENT, "ResumingName", "JiraTransferredBy", "ReporterMangerName", "CanceledByName",
            REPORTER_USER_GROUP, ASSIGNEE_GROUP_NAME_ATTRIBUTE_NAME, REPORTER_ORGANIZATION_NAME_ATTRIBUTE_NAME, REPORTER_ORGANIZATIONAL_STRUCTURE_NAME_ATTRIBUTE_NAME, REPORTER_ORGANIZATIONAL_STRUCTURE_FULL_NAME_ATTRIBUTE_NAME,
            "ServiceRecipientOrganizationalStructureName", "ServiceRecipientOrganizationalStructureFullName", REPORTER_LOCATION_STRUCTURE_NAME_ATTRIBUTE_NAME, REPORTER_LOCATION_STRUCTURE_FULL_NAME_ATTRIBUTE_NAME,
            PERORTER_LOCATION_STRUCTURE_TERRITORIAL_CODE, "ServiceRecipientLocationStructureName", "ServiceRecipientLocationStructureFullName", "MailBoxConfigurationName", "MailBoxConfigurationIncomingMailServer",
            WORKFLOW, WORKFLOWSTAGE, "JiraIssueStatusId", "JiraIssuePriorityId", "IssueTypeName", "IssuePriorityId", "IssueStatusId", "IssueUrgencyId", "IssueImpactId"];
        // Replaces the projected person names with the dictionary values. An id missing from the
        // dictionary leaves null through the ?. operator.
        issues.ForEach(issue =>
        {
            if (visibleColumns.Contains(REPORTER_NAME_ATTRIBUTE_NAME))
            {
                if (issue.ReporterId.HasValue)
                {
                    // This overwrites the projected ReporterName, which preferred the reporter's
                    // display-name attribute, with the person's first and last name.
                    issue.ReporterName = personDict.GetValueOrDefault((Guid)issue.ReporterId)?.FullName;
                    issue.ReporterPhotoId = personDict.GetValueOrDefault((Guid)issue.ReporterId)?.PhotoId;
                }
            }
            if (visibleColumns.Contains(AUTHOR_NAME_ATTRIBUTE_NAME))
            {
                if (issue.AuthorId.HasValue)
                {
                    issue.AuthorName = personDict.GetValueOrDefault((Guid)issue.AuthorId)?.FullName;
                    issue.AuthorPhotoId = personDict.GetValueOrDefault((Guid)issue.AuthorId)?.PhotoId;
                }
            }
            if (visibleColumns.Contains(SERVICE_RECIPIENT))
            {
                if (issue.ServiceRecipientId.HasValue)
                {
                    issue.ServiceRecipientName = personDict.GetValueOrDefault((Guid)issue.ServiceRecipientId)?.FullName;
                }
            }
            if (visibleColumns.Contains("ResumingName"))
            {
                if (issue.ResumingId.HasValue)
                {
                    issue.ResumingName = personDict.GetValueOrDefault((Guid)issue.ResumingId)?.FullName;
                }
            }
            if (visibleColumns.Contains("JiraTransferredBy"))
            {
                if (issue.JiraTransferredById.HasValue)
                {
                    issue.JiraTransferredBy = personDict.GetValueOrDefault((Guid)issue.JiraTransferredById)?.FullName;
                }
            }
            // The value must be a Guid string when present, because new Guid throws
            // FormatException for any other non-empty text.
            if (visibleColumns.Contains("ReporterMangerName") && !string.IsNullOrEmpty(issue.ReporterMangerName) )
            {
                issue.ReporterMangerName = personDict.GetValueOrDefault(new Guid(issue.ReporterMangerName))?.FullName;
            }
            if (visibleColumns.Contains("CanceledByName"))
            {
                if (issue.CanceledById.HasValue)
                {
                    issue.CanceledByName = personDict.GetValueOrDefault((Guid)issue.CanceledById)?.FullName;
                }
            }
        });

        // Only reporters that are set take part in the manager lookup below.
        List<Guid> reporterIds = issues.Where(x => x.ReporterId != null).Select(x => x.ReporterId.Value).ToList();
        // Maps each reporter id to the ReferenceValue of its manager-attribute value. Only the first
        // joined row per reporter is kept, so one reporter never yields duplicate keys. An empty
        // reporter list skips the query and gives an empty map.
        Dictionary<Guid?, Guid?> personManagers = reporterIds.Any() ? context.Persons.IgnoreAutoFilters().Where(x => reporterIds.Contains(x.Id)).Join(context.AttributeValues, e => (Guid?)e.Id, m => m.PersonId, (e, m) => new { Managers = m, Cooworkers = e }).Join(context.AttributeDefinitions.Where(x => x.Name == MANAGER_FIRST_AND_LAST_NAME_ATTRIBUTE_NAME), e => e.Managers.AttributeDefinitionId, m => (Guid?)m.Id, (a, d) => new { Managers = a.Managers, Cooworkers = a.Cooworkers })
                .Select(x => new { x.Cooworkers.Id, x.Managers.PersonId, x.Managers.ReferenceValue }).GroupBy(x => new { x.Id }).Select(x => x.FirstOrDefault()).ToDictionary(key => (Guid?)key.Id, value => (Guid?)value.ReferenceValue) : [];
        // Keeps the manager ids that are set, without duplicates, so each manager name is fetched
        // once.
        var managerIds = personManagers.Values.Where(x => x != null).Select(x => x.Value).Distinct().ToList();
        // An empty id list skips the query and yields an empty dictionary.
        var managerNames = managerIds.Any() ? await context.Persons.IgnoreAutoFilters().Where(x => managerIds.Contains(x.Id)).Select(x => new { x.Id, FullName = x.FirstName + " " + x.LastName }).ToDictionaryAsync(x => x.Id, x => x.FullName) : new Dictionary<Guid, string>();
        // Every issue ends with a string, never null. Example: reporter R maps to manager M, and M
        // is found, so the field becomes M's "First Last". With no reporter, no manager mapping or
        // an unknown manager, it is "". This replaces any value set in the person loop above.
        issues.ForEach(issue => issue.ReporterMangerName = issue.ReporterId != null && personManagers.GetValueOrDefault(issue.ReporterId) is Guid managerId ? managerNames.GetValueOrDefault(managerId) ?? "" : "");

        // Rows are filtered in memory by searching the serialized offers JSON. Because this
        // happens after paging, the page can hold fewer than select rows.
        switch (participationType)
        {
            case OfferParticipationType.CreatedByYou:
                issues = issues.Where(x => x.OffersJsonStr.Contains($"", StringComparison.OrdinalIgnoreCase)).ToList();
                break;
            case OfferParticipationType.AsProvider:
                // Keeps issues whose offers JSON contains "OrganizationId":"<id>". A Guid in
                // string interpolation uses the same lower-case hyphenated form that
                // System.Text.Json writes, which is what lets the match work.
                issues = issues.Where(x => x.OffersJsonStr.Contains($@"""OrganizationId"":""{organizationId}""")).ToList();
                break;
            case OfferParticipationType.AsCLient:
                // Keeps issues that have at least one serialized OrganizationId key and none equal
                // to the caller's organization.
                issues = issues.Where(x => x.OffersJsonStr.Contains(@"""OrganizationId"":") && !x.OffersJsonStr.Contains($@"""OrganizationId"":""{organizationId}""")).ToList();
                break;
        }

        // Reporter and assignee groups share one lookup, so a group used in both roles is queried
        // once.
        IEnumerable<Guid> distinctUserGroupIds = issues.Where(x => x.ReporterUserGroupId != null).Select(x => x.ReporterUserGroupId.Value)
                                       .Union(issues.Where(x => x.AssigneeGroupId != null).Select(x => x.AssigneeGroupId.Value)).Distinct();

        // Group names always come from EN_US rows, whatever lang is. Each group needs at most one
        // EN_US row, since a repeated key makes ToDictionaryAsync throw.
        var userGropsDict = await context.UserGroups.Where(x => distinctUserGroupIds.Any(z => z == x.Id)).Join(context.UserGroupLanguages.Where(x => x.LanguageCode == (int)LanguageCode.EN_US), o => (Guid?)o.Id, d => d.UserGroupId, (o, d) => new
        {
            Id = o.Id,
            name = d.Name,
        }).ToDictionaryAsync(x => x.Id, x => x.name);
        issues.ForEach(issue =>
        {
            // Group names are written only for visible columns, and only where the id is set.
            if (visibleColumns.Contains(REPORTER_USER_GROUP))
            {
                if (issue.ReporterUserGroupId.HasValue)
                {
                    issue.ReporterUserGroupName = userGropsDict.GetValueOrDefault((Guid)issue.ReporterUserGroupId);
                }
            }
            if (visibleColumns.Contains(ASSIGNEE_GROUP_NAME_ATTRIBUTE_NAME))
            {
                if (issue.AssigneeGroupId.HasValue)
                {
                    issue.AssigneeGroupName = userGropsDict.GetValueOrDefault((Guid)issue.AssigneeGroupId);
                }
            }
        });

        // Only reporter organizations are resolved; ServiceRecipientId is not part of this lookup.
        IEnumerable<Guid> distinctorganizationsIds = issues.Where(x => x.ReporterOrganizationId != null).Select(x => x.ReporterOrganizationId.Value)
                                                         .Distinct();
        // The query runs only when the reporter organization column is visible, otherwise orgDict
        // is null. The loop below checks the same condition, so a null orgDict is never read. The
        // name is the organization's display-name attribute value.
        var orgDict = (visibleColumns.Contains(REPORTER_ORGANIZATION_NAME_ATTRIBUTE_NAME)) ? await context.Organizations.Where(x => distinctorganizationsIds.Any(z => z == x.Id)).Join(context.AttributeValues, o => (Guid?)o.Id, d => d.OrganizationId, (o, d) => new
        {
            Id = o.Id,
            name = d.Value,
            attribute = d.AttributeDefinition.Name
        }).Where(x => x.attribute == UI_DISPLAY_NAME_ATTRIBUTE_NAME).ToDictionaryAsync(x => x.Id, x => x.name) : null;
        issues.ForEach(issue =>
        {
            if (visibleColumns.Contains(REPORTER_ORGANIZATION_NAME_ATTRIBUTE_NAME))
            {
                if (issue.ReporterOrganizationId.HasValue)
                {
                    issue.ReporterOrganizationName = orgDict.GetValueOrDefault((Guid)issue.ReporterOrganizationId);
                }
            }
        });

        // Reporter and service-recipient structure ids are merged, so a shared structure is
        // fetched once.
        IEnumerable<Guid> distinctorgStrIds = issues.SelectMany(x => new[] { x.ReporterOrganizationalStructureId, x.ServiceRecipientOrganizationalStructureId }).Where(x => x != null)
                                                         .Select(x => x.Value).Distinct();
        // The first term is always false here, because visibleColumns was defaulted above. The
        // query runs when withReporterOrganizationalStructure is set or any of the four structure
        // columns is visible.
        var orgStrWithGetDepartments = visibleColumns is null || visibleColumns.Contains(REPORTER_ORGANIZATIONAL_STRUCTURE_FULL_NAME_ATTRIBUTE_NAME) || withReporterOrganizationalStructure
                                       || visibleColumns.Contains(REPORTER_ORGANIZATIONAL_STRUCTURE_NAME_ATTRIBUTE_NAME) || visibleColumns.Contains("ServiceRecipientOrganizationalStructureName") || visibleColumns.Contains("ServiceRecipientOrganizationalStructureFullName");
        // Each structure yields its short Name and its QualifiedName, which is used as the full
        // path.
        var orgStrDict = orgStrWithGetDepartments ? await context.OrganizationalStructures.Where(x => distinctorgStrIds.Any(z => z == x.Id)).Select(x => new
        {
            x.Id,
            Name = x.Name,
            FullPathName = x.QualifiedName
        }).ToDictionaryAsync(x => x.Id, x => new { x.Name, x.FullPathName }) : null;
        issues.ForEach(issue =>
        {
            // withReporterOrganizationalStructure forces both reporter structure fields. The
            // guards here match the flags that decided whether orgStrDict was loaded, so it is
            // non-null whenever it is read.
            if (withReporterOrganizationalStructure || visibleColumns.Contains(REPORTER_ORGANIZATIONAL_STRUCTURE_NAME_ATTRIBUTE_NAME))
            {
                if (issue.ReporterOrganizationalStructureId.HasValue)
                {
                    issue.ReporterOrganizationalStructureName = orgStrDict.GetValueOrDefault((Guid)issue.ReporterOrganizationalStructureId)?.Name;
                }
            }
            if (withReporterOrganizationalStructure || visibleColumns.Contains(REPORTER_ORGANIZATIONAL_STRUCTURE_FULL_NAME_ATTRIBUTE_NAME))
            {
                if (issue.ReporterOrganizationalStructureId.HasValue)
                {
                    issue.ReporterOrganizationalStructureFullName = orgStrDict.GetValueOrDefault((Guid)issue.ReporterOrganizationalStructureId)?.FullPathName;
                }
            }
            if (visibleColumns.Contains("ServiceRecipientOrganizationalStructureName"))
            {
                if (issue.ServiceRecipientOrganizationalStructureId.HasValue)
                {
                    issue.ServiceRecipientOrganizationalStructureName = orgStrDict.GetValueOrDefault((Guid)issue.ServiceRecipientOrganizationalStructureId)?.Name;
                }
            }
            if (visibleColumns.Contains("ServiceRecipientOrganizationalStructureFullName"))
            {
                if (issue.ServiceRecipientOrganizationalStructureId.HasValue)
                {
                    issue.ServiceRecipientOrganizationalStructureFullName = orgStrDict.GetValueOrDefault((Guid)issue.ServiceRecipientOrganizationalStructureId)?.FullPathName;
                }
            }
        });

        IEnumerable<Guid> distinctLocStrIds = issues.SelectMany(x => new[] { x.ReporterLocationStructureId, x.ServiceRecipientLocationStructureId }).Where(x => x != null)
                                                        .Select(x => x.Value).Distinct();
        // As with organizational structures, the null check is false after defaulting. The five
        // column checks match the five guards in the loop below, so locStrDict is loaded whenever
        // it is used.
        var locStrWithGetDepartments = visibleColumns is null || visibleColumns.Contains(REPORTER_LOCATION_STRUCTURE_FULL_NAME_ATTRIBUTE_NAME)
                                       || visibleColumns.Contains(REPORTER_LOCATION_STRUCTURE_NAME_ATTRIBUTE_NAME) || visibleColumns.Contains(PERORTER_LOCATION_STRUCTURE_TERRITORIAL_CODE)
                                       || visibleColumns.Contains("ServiceRecipientLocationStructureName") || visibleColumns.Contains("ServiceRecipientLocationStructureFullName");
        // Location structures also carry TerritorialCode, which only the reporter territorial-code
        // column uses.
        var locStrDict = locStrWithGetDepartments ? await context.LocationStructures.Where(x => distinctLocStrIds.Any(z => z == x.Id)).Select(x => new
        {
            x.Id,
            Name = x.Name,
            FullPathName = x.QualifiedName,
            TerritorialCode = x.TerritorialCode
        }).ToDictionaryAsync(x => x.Id, x => new { x.Name, x.FullPathName, x.TerritorialCode }) : null;
        issues.ForEach(issue =>
        {
            // Reporter and service-recipient fields read the same dictionary, each through its own
            // id.
            if (visibleColumns.Contains(REPORTER_LOCATION_STRUCTURE_NAME_ATTRIBUTE_NAME))
            {
                if (issue.ReporterLocationStructureId.HasValue)
                {
                    issue.ReporterLocationStructureName = locStrDict.GetValueOrDefault((Guid)issue.ReporterLocationStructureId)?.Name;
                }
            }
            if (visibleColumns.Contains(REPORTER_LOCATION_STRUCTURE_FULL_NAME_ATTRIBUTE_NAME))
            {
                if (issue.ReporterLocationStructureId.HasValue)
                {
                    issue.ReporterLocationStructureFullName = locStrDict.GetValueOrDefault((Guid)issue.ReporterLocationStructureId)?.FullPathName;
                }
            }
            if (visibleColumns.Contains(PERORTER_LOCATION_STRUCTURE_TERRITORIAL_CODE))
            {
                if (issue.ReporterLocationStructureId.HasValue)
                {
                    issue.ReporterLocationStructureTerritorialCode = locStrDict.GetValueOrDefault((Guid)issue.ReporterLocationStructureId)?.TerritorialCode;
                }
            }
            if (visibleColumns.Contains("ServiceRecipientLocationStructureName"))
            {
                if (issue.ServiceRecipientLocationStructureId.HasValue)
                {
                    issue.ServiceRecipientLocationStructureName = locStrDict.GetValueOrDefault((Guid)issue.ServiceRecipientLocationStructureId)?.Name;
                }
            }
            if (visibleColumns.Contains("ServiceRecipientLocationStructureFullName"))
            {
                if (issue.ServiceRecipientLocationStructureId.HasValue)
                {
                    issue.ServiceRecipientLocationStructureFullName = locStrDict.GetValueOrDefault((Guid)issue.ServiceRecipientLocationStructureId)?.FullPathName;
                }
            }
        });

        // The mailbox lookup always runs; the visibility checks below decide only which fields are
        // written.
        IEnumerable<Guid> distinctmbcIds = issues.Where(x => x.MailBoxConfigurationId != null).Select(x => x.MailBoxConfigurationId.Value)
                                                         .Distinct();
        // Returns the name and incoming mail server per configuration, and these replace the
        // values from the projection.
        var mbcDict = await context.MailboxConfigurations.Where(x => distinctmbcIds.Any(z => z == x.Id)).Select(x => new
        {
            Id = x.Id,
            Name = x.Name,
            x.IncomingMailServer
        }).ToDictionaryAsync(x => x.Id, x => new { x.Name, x.IncomingMailServer });
        issues.ForEach(issue =>
        {
            if (visibleColumns.Contains("MailBoxConfigurationName"))
            {
                if (issue.MailBoxConfigurationId.HasValue)
                {
                    issue.MailBoxConfigurationName = mbcDict.GetValueOrDefault((Guid)issue.MailBoxConfigurationId)?.Name;
                }
            }
            if (visibleColumns.Contains("MailBoxConfigurationIncomingMailServer"))
            {
                if (issue.MailBoxConfigurationId.HasValue)
                {
                    issue.MailBoxConfigurationIncomingMailServer = mbcDict.GetValueOrDefault((Guid)issue.MailBoxConfigurationId)?.IncomingMailServer;
                }
            }
        });

        // Workflow ids gathered here drive one query for both workflow and stage names.
        IEnumerable<Guid> distinctWorkflowIds = issues.Where(x => x.WorkflowId != null).Select(x => x.WorkflowId.Value).Distinct();
        // Each workflow carries its localized name and a list of its stages with their localized
        // names. This lets a stage name be resolved without a separate stage query.
        var workflowDict = await context.Workflows.Where(x => distinctWorkflowIds.Any(z => z == x.Id)).Select(x => new
        {
            x.Id,
            Name = x.WorkflowLanguages.Where(l => l.LanguageCode == (int)lang).FirstOrDefault().Name,
            StageIds = x.Stages.Select(s => new
            {
                StageId = (Guid?)s.Id,
                Name = s.WorkflowStageLanguages.Where(l => l.LanguageCode == (int)lang).FirstOrDefault().Name
            })
        }).ToDictionaryAsync(x => x.Id, x => new { x.Name, x.StageIds });
        issues.ForEach(issue =>
        {
            // withWorkflow forces the workflow and stage names even when their columns are hidden.
            if (withWorkflow || visibleColumns.Contains(WORKFLOW))
            {
                if (issue.WorkflowId.HasValue)
                {
                    issue.WorkflowName = workflowDict.GetValueOrDefault((Guid)issue.WorkflowId)?.Name;
                }
            }

            if (withWorkflow || visibleColumns.Contains(WORKFLOWSTAGE))
            {
                if (issue.WorkflowStageId.HasValue)
                {
                    // The stage name is found by scanning the stages of the issue's workflow for
                    // its stage id; it is null when the workflow is missing or does not contain
                    // that stage. WorkflowId must be set whenever WorkflowStageId is, since
                    // casting a null WorkflowId throws InvalidOperationException.
                    issue.WorkflowStageName = workflowDict.GetValueOrDefault((Guid)issue.WorkflowId)?.StageIds?.FirstOrDefault(s => s.StageId == issue.WorkflowStageId)?.Name;
                }
            }
        });

        // The link step needs at least one row with a mapped external issue id.
        var WithJiraIssueLink = issues.Any(x => !string.IsNullOrEmpty(x.JiraIssueId));
        if (includeTransferred && WithJiraIssueLink)
        {
            // The base link comes from the external source of the mailbox configuration passed in,
            // not from each issue's own configuration. A missing configuration, source or link
            // leaves every row without a link.
            var jiraLink = (await context.MailboxConfigurations.Include(x => x.ExternalSource).FirstOrDefaultAsync(x => x.Id == mailConfigurationId))?.ExternalSource?.Link;
            if (!string.IsNullOrEmpty(jiraLink))
            {
                // new Uri throws UriFormatException when the stored link is not a valid absolute
                // URI.
                Uri jiraUri = new Uri(jiraLink);
                issues.ForEach(issue =>
                {
                    if (!string.IsNullOrEmpty(issue.JiraIssueId) && issue.ExternalKey != null)
                    {
                        // Only rows with a mapped external id and an ExternalKey get a link, built
                        // from the base URI and "/browse/" followed by ExternalKey.
                        issue.JiraIssueLink = Pelbefen.Utilities.UriExtensions.Append(jiraUri, "/browse/" + issue.ExternalKey).ToString();
                    }
                });
            }
        }

        // When no column list was passed, every definition is loaded; otherwise only definitions
        // whose Name is a visible column are loaded. allColumnsVisible is used because
        // visibleColumns now holds the default list.
        var attributes = includeAdditionalAttributes
            ? await context.AttributeDefinitions.Where(x => allColumnsVisible || visibleColumns.Contains(x.Name)).ToListAsync()
            : new List<AttributeDefinitionEF>();
        var attributeIds = attributes.Select(x => x.Id).ToList();
        // Loads values only for issues on this page and for the chosen definitions. It bypasses
        // both auto and query filters, and keeps grid-visible, top-level, non-attachment values
        // that are not empty strings. With no definitions, the query is skipped and the result is
        // null.
        var attributesAggregated = attributes.Count == 0 ? null : await context.AttributeValues
                                                       .IgnoreAutoFilters()
                                                       .IgnoreQueryFilters()
                                                       .Where(v => v.Attribute.IsVisibleInGrid && v.IssueId != null && issueIds.Contains(v.IssueId.Value)
                                                                   && v.AttributeDefinitionId != null && attributeIds.Contains(v.AttributeDefinitionId.Value)
                                                                   && v.AttributeValueAttachment == null && v.ParentAttributeValue == null && v.Value != "")
                                                       .Select(v => new { ParentId = v.IssueId.Value, AttributeDefinitionId = v.AttributeDefinitionId.Value, v.Value })
                                                       .ToListAsync();

        // Several values of one attribute on one issue become one cell, sorted ascending and
        // joined with CRLF. Example: values "b" and "a" give "a\r\nb". The sequence is lazy, so it
        // is regrouped each time it is enumerated.
        var attributeValuesAggregated = attributesAggregated?.GroupBy(x => new { x.ParentId, x.AttributeDefinitionId }).Select(x => new
        {
            x.Key.ParentId,
            AttributeName = attributes.FirstOrDefault(y => y.Id == x.Key.AttributeDefinitionId).Name,
            Value = string.Join("\r\n", x.OrderBy(a => a.Value).Select(y => y.Value))
        });

        //list of attributes
        if (includeAdditionalAttributes && attributeValuesAggregated is not null)
        {
            // Each issue gets a map from attribute name to joined value, which is empty when it
            // has none. Two definitions with the same Name on one issue would make ToDictionary
            // throw.
            issues.ForEach(issue => issue.Values = attributeValuesAggregated.Where(y => y.ParentId == issue.Id).ToDictionary(k => k.AttributeName, v => v.Value));
        }

        // External status names come from EN_US rows, and the query runs even when that column is
        // hidden.
        var statusIds = issues.Select(x => x.JiraIssueStatusId).Where(x => x != null).Distinct();
        var statusesDict = (await context.IssueStatusLanguages.Where(x => x.LanguageCode == (int)LanguageCode.EN_US && statusIds.Contains(x.IssueStatusId))
            .ToDictionaryAsync(x => x.IssueStatusId.Value, x => x.Name));
        if (visibleColumns.Contains("JiraIssueStatusId"))
        {
            issues.ForEach(issue =>
            {
                if (issue.JiraIssueStatusId.HasValue)
                {
                    issue.JiraIssueStatusName = statusesDict.GetValueOrDefault((Guid)issue.JiraIssueStatusId);
                }
            });
        }

        // External priority names also come from EN_US rows and are loaded whatever the visible
        // columns are.
        var priorityIds = issues.Select(x => x.JiraIssuePriorityId).Where(x => x != null).Distinct();
        var prioritiesDict = (await context.IssuePriorityLanguages.Where(x => x.LanguageCode == (int)LanguageCode.EN_US && priorityIds.Contains(x.IssuePriorityId))
            .ToDictionaryAsync(x => x.IssuePriorityId.Value, x => x.Name));
        if (visibleColumns.Contains("JiraIssuePriorityId"))
        {
            issues.ForEach(issue =>
            {
                if (issue.JiraIssuePriorityId.HasValue)
                {
                    issue.JiraIssuePriorityName = prioritiesDict.GetValueOrDefault((Guid)issue.JiraIssuePriorityId);
                }
            });
        }

        // Issue type names are taken in the requested language; a type with no row in lang leaves
        // IssueTypeName null.
        IEnumerable<Guid> distinctTypeIds = issues.Where(i => i.IssueTypeId != null).Select(i => i.IssueTypeId.Value).Distinct();
        var typesDict = await context.IssueTypeLanguages
            .Where(x => x.LanguageCode == (int)lang && x.IssueTypeId != null && distinctTypeIds.Any(z => z == x.IssueTypeId))
            .Select(x => new
            {
                Id = (Guid)x.IssueTypeId,
                x.Name
            }).ToDictionaryAsync(x => x.Id, x => x.Name);
        issues.ForEach(issue =>
        {
            if (visibleColumns.Contains("IssueTypeName"))
            {
                if (issue.IssueTypeId.HasValue)
                {
                    issue.IssueTypeName = typesDict.GetValueOrDefault((Guid)issue.IssueTypeId);
                }
            }
        });

        IEnumerable<Guid> distinctPriorityIds = issues.Where(x => x.IssuePriorityId != null).Select(x => x.IssuePriorityId.Value).Distinct();
        // Priority name and color come from the lang row and overwrite the values from the
        // projection.
        var priorityDict = await context.IssuePriorityLanguages
            .Where(x => x.LanguageCode == (int)lang && x.IssuePriorityId != null && distinctPriorityIds.Any(z => z == x.IssuePriorityId))
            .Select(x => new
            {
                Id = (Guid)x.IssuePriorityId,
                x.Name,
                x.Color
            }).ToDictionaryAsync(x => x.Id, x => new { x.Name, x.Color });
        issues.ForEach(issue =>
        {
            if (visibleColumns.Contains("IssuePriorityId"))
            {
                if (issue.IssuePriorityId.HasValue)
                {
                    issue.IssuePriorityName = priorityDict.GetValueOrDefault((Guid)issue.IssuePriorityId)?.Name;
                    issue.IssuePriorityColor = priorityDict.GetValueOrDefault((Guid)issue.IssuePriorityId)?.Color;
                }
            }
        });

        IEnumerable<Guid> distinctStatusIds = issues.Where(x => x.IssueStatusId != null).Select(x => x.IssueStatusId.Value).Distinct();
        // Status name and color come from the lang row and replace the projected IssueStatusName
        // and IssueStatusColor.
        var statusDict = await context.IssueStatusLanguages
            .Where(x => x.LanguageCode == (int)lang && x.IssueStatusId != null && distinctStatusIds.Any(z => z == x.IssueStatusId))
            .Select(x => new
            {
                Id = (Guid)x.IssueStatusId,
                x.Name,
                x.Color
            }).ToDictionaryAsync(x => x.Id, x => new { x.Name, x.Color });
        issues.ForEach(issue =>
        {
            if (visibleColumns.Contains("IssueStatusId"))
            {
                if (issue.IssueStatusId.HasValue)
                {
                    issue.IssueStatusName = statusDict.GetValueOrDefault((Guid)issue.IssueStatusId)?.Name;
                    issue.IssueStatusColor = statusDict.GetValueOrDefault((Guid)issue.IssueStatusId)?.Color;
                }
            }
        });

        IEnumerable<Guid> distinctUrgencyIds = issues.Where(x => x.IssueUrgencyId != null).Select(x => x.IssueUrgencyId.Value).Distinct();
        // Urgency name and color in lang replace the projected values, but only when the urgency
        // column is visible.
        var urgencyDict = await context.IssueUrgencyLanguages
            .Where(x => x.LanguageCode == (int)lang && x.IssueUrgencyId != null && distinctUrgencyIds.Any(z => z == x.IssueUrgencyId))
            .Select(x => new
            {
                Id = (Guid)x.IssueUrgencyId,
                x.Name,
                x.Color
            }).ToDictionaryAsync(x => x.Id, x => new { x.Name, x.Color });
        issues.ForEach(issue =>
        {
            if (visibleColumns.Contains("IssueUrgencyId"))
            {
                if (issue.IssueUrgencyId.HasValue)
                {
                    issue.IssueUrgencyName = urgencyDict.GetValueOrDefault((Guid)issue.IssueUrgencyId)?.Name;
                    issue.IssueUrgencyColor = urgencyDict.GetValueOrDefault((Guid)issue.IssueUrgencyId)?.Color;
                }
            }
        });

        IEnumerable<Guid> distinctImpactIds = issues.Where(x => x.IssueImpactId != null).Select(x => x.IssueImpactId.Value).Distinct();
        // Impact name and color in lang replace the projected values, but only when the impact
        // column is visible.
        var impactDict = await context.IssueImpactLanguages
            .Where(x => x.LanguageCode == (int)lang && x.IssueImpactId != null && distinctImpactIds.Any(z => z == x.IssueImpactId))
            .Select(x => new
            {
                Id = (Guid)x.IssueImpactId,
                x.Name,
                x.Color
            }).ToDictionaryAsync(x => x.Id, x => new { x.Name, x.Color });
        issues.ForEach(issue =>
        {
            if (visibleColumns.Contains("IssueImpactId"))
            {
                if (issue.IssueImpactId.HasValue)
                {
                    issue.IssueImpactName = impactDict.GetValueOrDefault((Guid)issue.IssueImpactId)?.Name;
                    issue.IssueImpactColor = impactDict.GetValueOrDefault((Guid)issue.IssueImpactId)?.Color;
                }
            }
        });

        IEnumerable<Guid> distinctCategoryIds = issues.Where(x => x.IssueCategoryId != null).Select(x => x.IssueCategoryId.Value).Distinct();
        // Joins each category's language row to the category so its display text is the
        // territorial code, a dash, then the name. Example: code "07" and name "Network" give "07
        // - Network".
        var categoryDict = await context.IssueCategoryLanguages
            .Where(x => x.LanguageCode == (int)lang && distinctCategoryIds.Any(z => z == x.IssueCategoryId))
            .Join(context.IssueCategories,
                 o => o.IssueCategoryId,
                 d => (Guid?)d.Id,
                 (o, d) => new
                 {
                     Id = o.IssueCategoryId,
                     Name = o.Name,
                     Code = d.TerritorialCode
                 }).ToDictionaryAsync(x => x.Id.Value, x => new
                 {
                     Id = (Guid)x.Id,
                     Name = x.Code + " - " + x.Name
                 });

        foreach (var issue in issues)
        {
            // Mailbox fields are cleared at the end, after they were filled above, so they reach
            // the caller only when withMailboxConfiguration is set.
            if (!withMailboxConfiguration)
            {
                issue.MailBoxConfigurationId = null;
                issue.MailBoxConfigurationName = null;
                issue.MailBoxConfigurationIncomingMailServer = null;
            }
        }
        // Rows keep the order of the main query, minus any rows removed by the participation
        // filter.
        return issues.ToArray();
    }
}
