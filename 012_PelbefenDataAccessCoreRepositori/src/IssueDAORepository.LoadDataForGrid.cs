/*
 * Reads help-desk issues into flat grid rows and assigns running change numbers to ADHOC issues.
 * The grid loaders first run one query that keeps only issues the user may see and projects each
 * one into a row. They then run one query per related table, each restricted to the collected
 * issue ids, and join the results in memory into delimited text columns. The attribute loaders
 * take such rows, or load them when none are passed, and fill each row's Values dictionary with
 * text attribute values keyed by attribute name. The view-definition variant also adds a "Sestava"
 * entry built from asset data. RenewGlobalAutoNumberAsync writes straight to the database through
 * raw SQL and a bulk update, so entities already tracked by the shared _efContext do not see its
 * changes.
 */
using System.Linq.Expressions;
using System.Runtime.InteropServices.JavaScript;
using System.Security.Cryptography;
using LinqKit;
using AutoMapper.QueryableExtensions;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Web.DTO.HelpDesk.Issue;
namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        /// <summary>
        /// Both source numbers are read before any write, so the three updates below all work from
        /// values taken before this method changed anything.
        /// </summary>
        public async Task RenewGlobalAutoNumberAsync()
        {
            // The cast to int? makes Max return null on an empty Issue table instead of throwing,
            // and ?? 0 turns that into 0, so the first number handed out is 1.
            var globalAuto = _efContext.Issues
                .AsNoTracking()
                .Max(i => (int?)i.AutoChangeNumber) ?? 0;

            // Takes the number of the most recently changed category by LastChangeDate, not the
            // largest number, and falls back to 0 when there are no categories.
            var issueCategoryAuto = _efContext.IssueCategories
                .AsNoTracking()
                .OrderByDescending(x => x.LastChangeDate)
                .Select(i => (int?)i.AutoChangeNumber)
                .FirstOrDefault() ?? 0;

            // The statement has no WHERE clause, so every IssueCategory row gets the same value,
            // and the addition happens in SQL on the passed parameter. Example: if the highest
            // issue number is 41, every category's GlobalAutoChangeNumber becomes 42.
            await _efContext.Database.ExecuteSqlRawAsync(@"
                UPDATE IssueCategory
                SET GlobalAutoChangeNumber = ({0} + 1)",
                globalAuto.ToString());

            // REPLACE leaves ADHOC change numbers without the '[GlobalCategoryAuto]' token
            // unchanged. Example: if issueCategoryAuto is 7, the parameter is "8" and
            // "CH-[GlobalCategoryAuto]" becomes "CH-8". The parameter is concatenated with an
            // empty string in SQL so that REPLACE receives text.
            await _efContext.Database.ExecuteSqlRawAsync(@"
                UPDATE Issue
                SET ChangeNumber = REPLACE(ChangeNumber, '[GlobalCategoryAuto]', {0} + '')
                WHERE AGENDA = 'ADHOC'",
                (issueCategoryAuto + 1).ToString());

            // Runs last so it uses the pre-update maximum plus one. Only ADHOC issues with no number yet
            // (0) receive it, and issues that already have a number keep it.
            await _efContext.Issues
                .Where(i => i.Agenda == "ADHOC" && i.AutoChangeNumber == 0)
                .ExecuteUpdateAsync(x =>
                    x.SetProperty(p => p.AutoChangeNumber, globalAuto + 1));
        }
        /// <summary>
        /// Returns the child issues of parentId that the user may see, sorted by Name. An issue is
        /// kept if any one of five conditions holds. The user created it, or pinned it. The user is
        /// assigned to it and holds READ security for its person role type. It is Approved, has the
        /// user assigned and has a step still InProgress. Or the user has a security row whose role
        /// keyword is the admin keyword. The whole filter and projection are translated into a
        /// single SQL query.
        /// </summary>
        public async Task<IEnumerable<IssueGridInlineDto>> LoadDataForGrid(Guid? userId, Guid parentId)
        {
            // #### 1. Základní data + ACL ####
            var issuesDb = await _efContext.Set<IssueEF>()
                .AsNoTracking()
                .Where(i => i.ParentId == parentId)
                .Where(i =>
                    // CREATOR
                    i.CreatorId == userId

                    // PINNED
                    || i.IssuePinnedPersonSettings.Any(x => x.PersonId == userId)

                    // PEOPLE TABLE
                    || (
                        i.IssueRoleAssignedPersons.Any(p => p.PersonId == userId)
                        && _efContext.Set<RoleSecurityEf>().Any(r =>
                            r.RoleDefinition.RoleDefinitionTypeCode == i.PersonRoleTypeId
                            && r.CrudOperationTypeId == CRUDOperation.READ
                            && r.User.Id == userId))

                    // VISIBLE TO RESOLVERS
                    || (
                        i.WorkflowStatusType == ApprovalState.Approved
                        && i.IssueRoleAssignedPersons.Any(p => p.PersonId == userId)
                        && i.WorkflowSteps.Any(s => s.Status == ApprovalState.InProgress))

                    // PELSATIA ADMIN
                    || _efContext.Set<RoleSecurityEf>().Any(r =>
                        r.RoleDefinition.KeyWord == "PelsatiaAdminRole" &&
                        r.User.Id == userId))
                .Select(i => new
                {
                    i.Id,
                    i.Name,
                    i.Agenda,
                    i.Description,
                    i.StateType,
                    StateTypeFormatted = i.StateType == null ? null : i.StateType.Name,

                    Reporter = i.Reporter.FirstName + ' ' + i.Reporter.LastName,
                    ReporterId = i.Reporter.Id,

                    ReporterPhone = i.ReporterPhone,
                    ReporterMail = i.ReporterMail,

                    ReporterOrganizationId = i.ReporterOrganizationId,
                    ReporterOrganization = i.ReporterOrganization == null ? "" : i.ReporterOrganization.Name,

                    ReporterOrganizationLocationId = i.ReporterOrganizationLocationId,
                    ReporterOrganizationLocation = i.ReporterOrganizationLocation == null ? "" : i.ReporterOrganizationLocation.Name,


                    AssigneePerson = i.AssigneePerson.FirstName + ' ' + i.AssigneePerson.LastName,
                    AssigneePersonId = i.AssigneePerson!.Id,

                    AssigneeGroup = i.AssigneeGroupRole == null ? "" : i.AssigneeGroupRole.Definition.Name,
                    AssigneeGroupRoleId = i.AssigneeGroupRole == null ? (Guid?)null : i.AssigneeGroupRole.Id,
                    AssigneeGroupOrganizationScope = i.AssigneeGroupRole == null ? null : i.AssigneeGroupRole.OrganizationScope,

                    IsInAssigneeGroup = i.AssigneeGroupRole == null ? (bool?)null : i.AssigneeGroupRole.RolePersons.Any(p => p.PersonId == userId && p.Role.Id == i.AssigneeGroupRole.Id),
                    i.CreatorReinterpretation,
                    i.StateDate,

                    Created = i.CreationDate,
                    Modified = i.LastChangeDate,

                    IssueType = i.IssueType == null ? "" : i.IssueType.Name,
                    Priority = i.Priority == null ? "" : i.Priority.Name,
                    Impact = i.Impact == null ? "" : i.Impact.Name,
                    IssueCategory = i.IssueCategory == null ? "" : i.IssueCategory.Definition.Name,
                    ChangeNumber = i.ChangeNumber,

                    ProjectId = i.ProjectId,
                    ProjectName = i.Project == null ? "" : i.Project.Definition.Name,
                    PersonRoleType = i.PersonRoleType == null ? "" : i.PersonRoleType.Name,
                    i.WorkflowStatusType,
                    DeadlineDate = i.DeadlineDate,
                    ComputatedSLA = i.ComputatedSLA,
                    i.RelatedNotification,
                    i.NotificationEmailBody,
                    i.ClosedDate,
                    Solution = i.Solution,
                    Tags = i.Tags,
                    WorkFlowStatusChanges = i.WorkFlowStatusChanges,
                    WorkFlowSolution = i.WorkFlowSolution,

                    WorkflowDefinitionId = i.WorkflowDefinitionId,
                    WorkflowDefinitionName = i.WorkflowDefinition == null ? "" : i.WorkflowDefinition.Definition.Name,
                    i.WorkflowStageId,
                    WorkflowStageName = i.WorkflowStage!.Name,


                    RelatedMail = i.RelatedMailbox,
                    RelatedMailEntryId = i.RelatedMailEntryID,
                    RelatedMailPath = i.RelatedMailPath,
                    MailMessageId = i.MailMessageId,
                    SharepointFolder = i.SharepointFolder,

                    IsImportant = i.IsImportant,
                    JiraIssueKey = i.JiraIssueKey,
                    JiraIssueLink = i.JiraIssueLink,
                    JiraIssuePriority = i.JiraIssuePriority,
                    JiraIssuePriorityFormatted = i.JiraIssuePriority == null ? null : i.JiraIssuePriority.Name,
                    JiraIssueStatus = i.JiraIssueStatus,
                    JiraIssueStatusFormatted = i.JiraIssueStatus == null ? null : i.JiraIssueStatus.Name,
                    TransferedTo = i.TransferedTo,
                    TransferedToFormatted = i.TransferedTo == null ? null : i.TransferedTo.FirstName + ' ' + i.TransferedTo.LastName
                })
                .ToListAsync();

            // #### 2. Kolekce CI, Assets, atd. ####
            var issueIds = issuesDb.Select(i => (Guid?)i.Id).ToList();

            // This query and the three after it each run as their own round trip, filtered by the
            // ids already loaded. When no issue passed the access filter, the id list is empty and
            // they return nothing. The ids are typed Guid? so that Contains matches the nullable
            // IssueId columns.
            var cis = await _efContext.Set<IssueConfigurationItemEf>()
                .AsNoTracking()
                .Where(i => issueIds.Contains(i.IssueId))
                .Select(i => new
                {
                    IssueId = i.IssueId,
                    ConfigurationItemName = i.ConfigurationItem == null ? "" : i.ConfigurationItem.Name,
                    Icon = i.ConfigurationItem == null ? "" : i.ConfigurationItem.WorkflowDefinition.Definition.Icon
                })
                .ToListAsync();

            // Returns one row per link, so an issue linked to the same organization twice shows
            // that name twice in the joined text.
            var organizations = await _efContext.Set<IssueOrganizationEf>()
                .AsNoTracking()
                .Where(i => issueIds.Contains(i.IssueId))
                .Select(i => new
                {
                    IssueId = i.IssueId,
                    OrganizationName = i.Organization.Name
                })
                .ToListAsync();

            // The service company name is stored under OrganizationName, the same member name the
            // organizations list uses.
            var serviceCompanies = await _efContext.Set<IssueServiceCompanyEf>()
                .AsNoTracking()
                .Where(i => issueIds.Contains(i.IssueId))
                .Select(i => new
                {
                    IssueId = i.IssueId,
                    OrganizationName = i.ServiceCompany.Name
                })
                .ToListAsync();

            // The contact's display name is built in SQL as first name, a space, then last name.
            var reporterOrganizationContacts =
                await _efContext.Set<IssueReporterOrganizationContactEf>()
                    .AsNoTracking()
                    .Where(i => issueIds.Contains(i.IssueId))
                    .Select(i => new
                    {
                        IssueId = i.IssueId,
                        ContactName = i.ReporterOrganizationContact.FirstName + ' ' + i.ReporterOrganizationContact.LastName,
                    })
                    .ToListAsync();

            // mapper.Map is called once per anonymous row; the five formatted columns set
            // afterwards come from the side lists, not from the mapping.
            var mapper = CreateMapper();

            // The join is done in memory. Each row scans every side list in full, so the cost
            // grows with the number of issues times the number of links.
            var result = issuesDb
                .Select(i =>
                {
                    var dto = mapper.Map<IssueGridInlineDto>(i);

                    // Names and icons are filtered from the same list in the same order, so the
                    // two "; "-joined strings line up position by position. An issue with no
                    // configuration items gets empty strings, not null.
                    dto.ConfigurationItemsFormatted = string.Join("; ", cis
                        .Where(y => y.IssueId == dto.Id)
                        .Select(y => y.ConfigurationItemName));
                    dto.ConfigurationItemsIcons = string.Join("; ", cis
                        .Where(y => y.IssueId == dto.Id)
                        .Select(y => y.Icon));

                    // Organizations, service companies and contacts are joined with ", ", while
                    // configuration items use "; ".
                    dto.OrganizationsFormatted = string.Join(", ", organizations
                        .Where(y => y.IssueId == dto.Id)
                        .Select(y => y.OrganizationName));

                    dto.ServiceCompaniesFormatted = string.Join(", ", serviceCompanies
                        .Where(y => y.IssueId == dto.Id)
                        .Select(y => y.OrganizationName));

                    dto.ReporterOrganizationContactsFormatted = string.Join(", ", reporterOrganizationContacts
                        .Where(y => y.IssueId == dto.Id)
                        .Select(y => y.ContactName));

                    return dto;
                })
                .OrderBy(x => x.Name)
                .ToList();

            // The list is fully built at this point, so enumerating it again does not query the
            // database again.
            return result;
        }

        /// <summary>
        /// Adds attribute values to grid rows for a parent issue. A null or empty entites list
        /// means the rows are loaded here. A non-empty list is changed in place and the same list
        /// is returned, so the caller's rows gain their Values.
        /// </summary>
        public async Task<IEnumerable<IssueGridInlineDto>> LoadDataForGridWithAttributes(
            Guid? userId,
            Guid parentId,
            Guid? issueTypeSystemCode = null,
            Guid? issueCategorySystemCode = null,
            bool withAssigneePersons = false,
            List<IssueGridInlineDto>? entites = null)
        {
            #region Prepare data
            // An empty list is treated like null. A caller cannot ask for attributes of "no rows"
            // and get an empty result back; that request loads every visible child issue instead.
            if (entites == null || entites.Count == 0)
            {
                entites = (await LoadDataForGrid(userId, parentId)).ToList();
            }

            // Row keys are read with null treated as no keys and duplicates removed. The keys are
            // included so that a definition listed on a row is fetched even when no issue has a
            // value for it.
            var allKeys = entites.SelectMany(x => x.AttributeOrderKeys ?? new()).Distinct().ToList();
            var issueIds = entites.Select(i => (Guid?)i.Id).ToList();

            // Keeps text values whose own ParentId is one of the loaded issue ids and that have at
            // least one IssueAttributeValues link. Each kept value yields one entry per link,
            // holding the link's ParentId, the attribute definition id and the text.
            var attributeValuesEf = await _efContext.Set<AttributeValueTextEf>()
                .AsNoTracking()
                .Where(x => x.IssueAttributeValues.Any(a =>
                    x.ParentId != null &&
                    issueIds.Contains(x.ParentId.Value)))
                .Select(x =>
                        x.IssueAttributeValues.Select(a => new
                        {
                            a.ParentId,
                            a.IssueAttributeValue.AttributeDefinitionId,
                            x.Value
                        }))
                .ToListAsync();

            // The list is made concrete once, so the two later passes over it do not run the
            // database query again.
            var flattenedAttributeValues = attributeValuesEf
                .SelectMany(x => x)
                .ToList();

            // This is a deferred sequence of definition ids and may contain duplicates. It is only
            // read when the next query turns it into a parameter list.
            var userDeffinedAttributes = flattenedAttributeValues
                .Where(y => issueIds.Contains(y.ParentId))
                .Select(x => x.AttributeDefinitionId);

            // Loads only the id, name and two dates of each definition, from either source of ids.
            // The names are what the rows below are keyed by.
            var attributes = await _efContext.AttributeDefinitions
                .AsNoTracking()
                .Where(a => allKeys.Contains(a.Id) || userDeffinedAttributes.Contains(a.Id))
                .Select(a => new AttributeDefinitionEF()
                {
                    Id = a.Id,
                    Name = a.Name,
                    LastChangeDate = a.LastChangeDate,
                    CreationDate = a.CreationDate
                })
                .ToListAsync();

            // Groups values per issue and definition, sorts each group's texts in ordinal order
            // and joins them with CRLF. Example: "B" and "A" for one attribute become "A\r\nB".
            // The definition ids here are the same ones that fed the definition query. The
            // sequence is deferred, so the grouping is rebuilt for every row in the loop below.
            var attributeValuesAggregated = flattenedAttributeValues
                .Where(y => y != null &&
                    issueIds.Contains(y.ParentId))
                .GroupBy(y => new { y.ParentId, y.AttributeDefinitionId })
                .Select(x => new
                {
                    x.Key.ParentId,
                    AttributeName = attributes.FirstOrDefault(y => y.Id == x.Key.AttributeDefinitionId)!.Name,
                    Value = string.Join("\r\n", x
                        .OrderBy(a => a.Value)
                        .Select(y => y.Value))
                });
            #endregion

            // Every row gets a dictionary, which is empty when the row has no values. ToDictionary
            // throws ArgumentException if two definitions with the same Name both have values on
            // one issue.
            entites.ForEach(x => x.Values = attributeValuesAggregated
                .Where(y => y.ParentId == x.Id)
                .ToDictionary(
                    k => k.AttributeName,
                    v => v.Value));

            return entites;
        }


        /// <summary>
        /// Builds the filtered issue query for a grid view. The access filter and each optional
        /// filter are combined with AND before anything runs. The four view-column flags are then
        /// read, and the final projection and the side queries execute. The returned sequence is
        /// deferred: each enumeration reruns the in-memory joins on the same row objects, so
        /// callers should make it concrete once.
        /// </summary>
        public async Task<IEnumerable<IssueGridInlineDto>> LoadDataForGrid(
            Guid? userId,
            Guid? viewDefinitionId,
            Guid? assetId = null,
            Guid? ciId = null,
            List<Guid>? issueIds = null,
            Guid? issueTypeId = null,
            Guid? issueReporterId = null,
            Guid? issueReporterOrganizationId = null,
            Guid? issueAuthorId = null,
            Guid? issueAssigneePersonId = null,
            DateTime? createdLaterThan = null,
            bool withSLA = true,
            bool withWorkLog = true,
            bool withCostCenters = true,
            bool withHasNewComment = true,
            Guid? userIdentityId = null)
        {
            // Applies the same five access conditions as the parent-based loader, but without a
            // parent restriction. Nothing runs yet; the query is only composed here.
            var issues = _efContext.Set<IssueEF>()
            .Where(i =>
    i.CreatorId == userId ||
    i.IssuePinnedPersonSettings.Any(x => x.PersonId == userId) ||
    _efContext.Set<RoleSecurityEf>().Any(r =>
        r.RoleDefinition.KeyWord == "PelsatiaAdminRole" &&
        r.User.Id == userId) ||
    (i.IssueRoleAssignedPersons.Any(p => p.PersonId == userId)
    && _efContext.Set<RoleSecurityEf>().Any(r =>
            r.RoleDefinition.RoleDefinitionTypeCode == i.PersonRoleTypeId &&
            r.CrudOperationTypeId == CRUDOperation.READ &&
            r.User.Id == userId)) ||

    (i.WorkflowStatusType == ApprovalState.Approved &&
        i.IssueRoleAssignedPersons.Any(p => p.PersonId == userId) &&
        i.WorkflowSteps.Any(s => s.Status == ApprovalState.InProgress))
);


            // The linked issue ids are loaded right away with a synchronous ToList in a separate
            // round trip. The main query then filters against that list in memory-provided form.
            // An asset with no links yields an empty list, and no issues.
            if (assetId != null)
            {
                var testAssets = _efContext.Set<IssueAssetEf>()
                    .AsNoTracking()
                    .Where(x => x.AssetId == assetId)
                    .Select(x => x.IssueId)
                    .ToList();
                issues = issues.Where(x => testAssets.Contains(x.Id));
            }


            // Works the same way as the asset filter, but uses the configuration-item link table.
            if (ciId != null)
            {
                var testCIs = _efContext.Set<IssueConfigurationItemEf>()
                    .AsNoTracking()
                    .Where(x => x.ConfigurationItemId == ciId)
                    .Select(x => x.IssueId)
                    .ToList();
                issues = issues.Where(x => testCIs.Contains(x.Id));
            }


            // An empty issueIds list means no filter, not "no issues"; only a list with entries
            // restricts the result.
            if (issueIds != null && issueIds.Count > 0)
            {
                issues = issues.Where(x => issueIds.Contains(x.Id));
            }


            // The issue type filter is compared against IssueTypeSystemCode, not against an issue
            // type id column.
            if (issueTypeId != null)
            {
                issues = issues.Where(x => x.IssueTypeSystemCode == issueTypeId);
            }


            if (issueReporterId != null)
            {
                issues = issues.Where(x => x.ReporterId == issueReporterId);
            }


            if (issueReporterOrganizationId != null)
            {
                issues = issues.Where(x => x.ReporterOrganizationId == issueReporterOrganizationId);
            }


            // The date comparison is inclusive, so an issue created exactly at createdLaterThan is
            // kept.
            if (createdLaterThan != null)
            {
                issues = issues.Where(x => x.CreationDate >= createdLaterThan);
            }

            if (issueAssigneePersonId != null)
            {
                issues = issues.Where(x => x.AssigneePersonId == issueAssigneePersonId);
            }

            #region ViewDefinition

            // Each variable holds a column definition id when the view contains that column, and
            // null otherwise. Only whether it is null matters below.
            Guid? jiraIssueLinkColumnVisibility = null;
            Guid? jiraIssuePriorityVisible = null;
            Guid? jiraIssueStatusVisible = null;
            Guid? withJiraTransferredBy = null;

            // Without a view definition, all four flags stay null and the matching row properties
            // come out false.
            if (viewDefinitionId != null)
            {
                // Attribute columns are left out because only non-attribute columns are looked up
                // by property name here.
                var viewDefinitionColumns = await _efContext.ViewDefinitionColumns
                    .Where(x =>
                        x.ViewDefinitionId == viewDefinitionId &&
                        x.ColumnDefinition.ColumnType != ColumnTypes.ATTRIBUTE)
                    .Select(x => new
                    {
                        x.ColumnDefinition.Property,
                        x.ColumnDefinitionId
                    })
                    .ToListAsync();

                // ToDictionary throws ArgumentException if the view holds two non-attribute
                // columns with the same Property.
                var finalLookup = viewDefinitionColumns.ToDictionary(x => x.Property, x => (Guid?)x.ColumnDefinitionId);

                // TryGetValue sets the out variable to null when the property is missing, so a
                // missing column leaves its flag false.
                finalLookup.TryGetValue(nameof(IssueGridInlineDto.JiraIssueLinkColumnVisibility), out jiraIssueLinkColumnVisibility);
                finalLookup.TryGetValue(nameof(IssueGridInlineDto.WithJiraTransferredBy), out withJiraTransferredBy);
                finalLookup.TryGetValue(nameof(IssueGridInlineDto.JiraIssueStatusVisibility), out jiraIssueStatusVisible);
                finalLookup.TryGetValue(nameof(IssueGridInlineDto.JiraIssuePriorityVisibility), out jiraIssuePriorityVisible);
            }
            #endregion


            // This filter is combined with the access filter above, so both must pass. The first
            // branch holds when the user created or pinned the issue and the RoleSecurity set has
            // at least one row. The second branch holds when the user has READ security for the
            // issue's person role type. The four visibility flags are built from local variables,
            // so each one is the same constant on every row.
            var issuesDb = await issues
                .Where(i =>

                    _efContext.Set<RoleSecurityEf>().Any(r =>
                        i.CreatorId == userId ||

                        _efContext.Set<IssuePinnedPersonSettingEF>()
                            .Any(x => x.IssueId == i.Id && x.PersonId == userId))
                    ||

                    _efContext.Set<RoleSecurityEf>().Any(r =>
                        r.RoleDefinition.RoleDefinitionTypeCode == i.PersonRoleTypeId &&
                        r.CrudOperationTypeId == CRUDOperation.READ &&
                        r.User.Id == userId))
                .Select(i => new IssueGridInlineDto
                {
                    Id = i.Id,
                    Name = i.Name,
                    Agenda = i.Agenda,
                    Description = i.Description,
                    StateType = i.StateType,
                    StateTypeFormatted = i.StateType == null ? null : i.StateType.Name,

                    JiraIssueLinkColumnVisibility = jiraIssueLinkColumnVisibility == null ? false : true,
                    JiraIssuePriorityVisibility = jiraIssuePriorityVisible == null ? false : true,
                    JiraIssueStatusVisibility = jiraIssueStatusVisible == null ? false : true,
                    WithJiraTransferredBy = withJiraTransferredBy == null ? false : true,

                    Reporter = i.Reporter.FirstName + ' ' + i.Reporter.LastName,
                    ReporterId = i.Reporter.Id,

                    ReporterPhone = i.ReporterPhone,
                    ReporterMail = i.ReporterMail,

                    ReporterOrganizationId = i.ReporterOrganizationId,
                    ReporterOrganization = i.ReporterOrganization == null ? "" : i.ReporterOrganization.Name,

                    ReporterOrganizationLocationId = i.ReporterOrganizationLocationId,
                    ReporterOrganizationLocation = i.ReporterOrganizationLocation == null ? "" : i.ReporterOrganizationLocation.Name,


                    AssigneePerson = i.AssigneePerson.FirstName + ' ' + i.AssigneePerson.LastName,
                    AssigneePersonId = i.AssigneePerson.Id,

                    AssigneeGroup = i.AssigneeGroupRole == null ? "" : i.AssigneeGroupRole.Definition.Name,
                    AssigneeGroupRoleId = i.AssigneeGroupRole == null ? (Guid?)null : i.AssigneeGroupRole.Id,
                    AssigneeGroupOrganizationScope = i.AssigneeGroupRole == null ? null : i.AssigneeGroupRole.OrganizationScope,
                    IsInAssigneeGroup = i.AssigneeGroupRole == null ? null : i.AssigneeGroupRole.RolePersons.Any(p => p.PersonId == userId && p.Role.Id == i.AssigneeGroupRole.Id),

                    CreatorReinterpretation = i.CreatorReinterpretation,
                    StateDate = i.StateDate,
                    Created = i.CreationDate,
                    Modified = i.LastChangeDate,
                    IssueType = i.IssueType == null ? "" : i.IssueType.Name,
                    Priority = i.Priority == null ? "" : i.Priority.Name,
                    Impact = i.Impact == null ? "" : i.Impact.Name,
                    IssueCategory = i.IssueCategory == null ? "" : i.IssueCategory.Definition.Name,
                    ChangeNumber = i.ChangeNumber,

                    ProjectId = i.ProjectId,
                    ProjectName = i.Project == null ? "" : i.Project.Definition.Name,
                    PersonRoleType = i.PersonRoleType == null ? "" : i.PersonRoleType.Name,
                    WorkflowStatusType = i.WorkflowStatusType,
                    DeadlineDate = i.DeadlineDate,
                    ComputatedSLA = i.ComputatedSLA,
                    RelatedNotification = i.RelatedNotification,
                    NotificationEmailBody = i.NotificationEmailBody,
                    ClosedDate = i.ClosedDate,
                    Solution = i.Solution,
                    Tags = i.Tags,
                    WorkFlowStatusChanges = i.WorkFlowStatusChanges,
                    WorkFlowSolution = i.WorkFlowSolution,

                    WorkflowDefinitionId = i.WorkflowDefinitionId,
                    WorkflowDefinitionName = i.WorkflowDefinition == null ? "" : i.WorkflowDefinition.Definition.Name,
                    WorkflowStageId = i.WorkflowStageId,
                    WorkflowStageName = i.WorkflowStage.Name,


                    RelatedMail = i.RelatedMailbox,
                    RelatedMailEntryId = i.RelatedMailEntryID,
                    RelatedMailPath = i.RelatedMailPath,
                    MailMessageId = i.MailMessageId,
                    SharepointFolder = i.SharepointFolder,

                    IsImportant = i.IsImportant,

                    TransferedTo = i.TransferedTo,
                    TransferedToFormatted = i.TransferedTo == null ? "" : i.TransferedTo.FirstName + ' ' + i.TransferedTo.LastName,
                    JiraIssueKey = i.JiraIssueKey,
                    JiraIssueLink = i.JiraIssueLink,
                    JiraIssuePriority = i.JiraIssuePriority,
                    JiraIssuePriorityFormatted = i.JiraIssuePriority == null ? "" : i.JiraIssuePriority.Name,
                    JiraIssueStatus = i.JiraIssueStatus,
                    JiraIssueStatusFormatted = i.JiraIssueStatus == null ? "" : i.JiraIssueStatus.Name,

                })
                .ToListAsync();


            // The ids are typed Guid? to match the nullable IssueId columns of the link tables
            // queried below.
            var issueIdsCollection = issuesDb.Select(i => (Guid?)i.Id).ToList();


            // Each side query below is its own round trip, restricted to the issues that survived
            // every filter.
            var ciDb = await _efContext.Set<IssueConfigurationItemEf>()
                .AsNoTracking()
                .Where(i => issueIdsCollection.Contains(i.IssueId))
                .Select(i => new
                {
                    IssueId = i.IssueId,
                    ConfigurationItemName = i.ConfigurationItem == null ? "" : i.ConfigurationItem.Name,
                    Icon = i.ConfigurationItem == null ? "" : i.ConfigurationItem.WorkflowDefinition.Definition.Icon
                })
                .ToListAsync();

            // Loads name, icon, link, size, MIME type and last change date for each document link.
            // Only the name is written into the rows further down.
            var documentsDb = await _efContext.Set<IssueDocumentEf>()
                .AsNoTracking()
                .Where(i => issueIdsCollection.Contains(i.IssueId))
                .Select(i => new
                {
                    IssueId = i.IssueId,
                    Name = i.Document.Name,
                    Icon = i.Document.FileDefinition.Icon,
                    Url = i.Document.SharepointUrl,
                    Size = i.Document.File.Size,
                    MimeType = i.Document.File.MimeType,
                    LastAccessed = i.Document.File.LastChangeDate
                })
                .ToListAsync();

            // Reads the same document link table as the query above, but keeps only the issue id
            // of each link.
            var warehouseDocumentsDb = await _efContext.Set<IssueDocumentEf>()
                .Where(i => issueIdsCollection.Contains(i.IssueId))
                .Select(i => new
                {
                    IssueId = i.IssueId,
                })
                .ToListAsync();

            var products = await _efContext.Set<IssueProductEf>()
                .AsNoTracking()
                .Where(i => issueIdsCollection.Contains(i.IssueId))
                .Select(i => new
                {
                    IssueId = i.IssueId,
                    ProductName = i.Product.Name
                })
                .ToListAsync();

            var projects = await _efContext.Set<IssueProjectEf>()
                .AsNoTracking()
                .Where(i => issueIdsCollection.Contains(i.IssueId))
                .Select(i => new
                {
                    IssueId = i.IssueId,
                    ProjectName = i.Project.Definition.Name
                })
                .ToListAsync();

            var organizations = await _efContext.Set<IssueOrganizationEf>()
                .AsNoTracking()
                .Where(i => issueIdsCollection.Contains(i.IssueId))
                .Select(i => new
                {
                    IssueId = i.IssueId,
                    OrganizationName = i.Organization.Name
                })
                .ToListAsync();

            var serviceCompanies = await _efContext.Set<IssueServiceCompanyEf>()
                .AsNoTracking()
                .Where(i => issueIdsCollection.Contains(i.IssueId))
                .Select(i => new
                {
                    IssueId = i.IssueId,
                    OrganizationName = i.ServiceCompany.Name
                })
                .ToListAsync();

            var reporterOrganizationContacts =
                await _efContext.Set<IssueReporterOrganizationContactEf>()
                    .AsNoTracking()
                    .Where(i => issueIdsCollection.Contains(i.IssueId))
                    .Select(i => new
                    {
                        IssueId = i.IssueId,
                        ContactName = i.ReporterOrganizationContact.FirstName + ' ' + i.ReporterOrganizationContact.LastName,
                    })
                    .ToListAsync();

            // Each Select changes the same row object and returns it, so the steps apply in
            // sequence to one instance. Nothing runs until the caller enumerates the result, and
            // every enumeration repeats all eight joins.
            IEnumerable<IssueGridInlineDto> result = issuesDb.Select(i =>
            {
                i.ConfigurationItemsFormatted = string.Join("; ", ciDb
                    .Where(y => y.IssueId == i.Id)
                    .Select(y => y.ConfigurationItemName));
                i.ConfigurationItemsIcons = string.Join("; ", ciDb
                    .Where(y => y.IssueId == i.Id)
                    .Select(y => y.Icon));

                return i;
            }).Select(i =>
            {
                i.ProductsFormatted = string.Join(", ", products
                    .Where(y => y.IssueId == i.Id)
                    .Select(y => y.ProductName));
                return i;
            }).Select(i =>
            {
                i.IssueDocumentsFormatted = string.Join(", ", documentsDb
                    .Where(y => y.IssueId == i.Id)
                    .Select(y => y.Name));
                return i;
            }).Select(i =>
            {
                // Writes the issue's own id once per document link. Example: an issue with two
                // documents gets "id, id", where id is the issue's id.
                i.WarehouseDocumentsFormatted = string.Join(", ", warehouseDocumentsDb
                    .Where(y => y.IssueId == i.Id)
                    .Select(y => y.IssueId.ToString()));
                return i;
            }).Select(i =>
            {
                i.ProjectsFormatted = string.Join(", ", projects
                    .Where(y => y.IssueId == i.Id)
                    .Select(y => y.ProjectName));
                return i;
            }).Select(i =>
            {
                i.OrganizationsFormatted = string.Join(", ", organizations
                    .Where(y => y.IssueId == i.Id)
                    .Select(y => y.OrganizationName));
                return i;
            }).Select(i =>
            {
                i.ServiceCompaniesFormatted = string.Join(", ", serviceCompanies
                    .Where(y => y.IssueId == i.Id)
                    .Select(y => y.OrganizationName));
                return i;
            }).Select(i =>
            {
                i.ReporterOrganizationContactsFormatted = string.Join(", ", reporterOrganizationContacts
                    .Where(y => y.IssueId == i.Id)
                    .Select(y => y.ContactName));
                return i;
            });

            // The returned sequence holds references to the rows in issuesDb, so changes made by
            // callers are seen on later enumerations.
            return result;
        }
        /// <summary>
        /// Takes the filtered rows from the view-definition loader, or uses the ones passed in, and
        /// adds their attribute values. It then adds the "Sestava" asset summaries to the same
        /// Values dictionaries. The filter arguments are only passed to the loader, so they have no
        /// effect when a non-empty entites list is supplied.
        /// </summary>
        public async Task<IEnumerable<IssueGridInlineDto>> LoadDataForGridWithAttributes(
            Guid? userId,
            Guid? viewDefinitionId,
            Guid? assetId = null,
            Guid? ciId = null,
            List<Guid>? issueIds = null,
            Guid? issueTypeId = null,
            Guid? issueReporterId = null,
            Guid? issueReporterOrganizationId = null,
            Guid? issueAuthorId = null,
            Guid? issueAssigneePersonId = null,
            DateTime? createdLaterThan = null,
            bool withSLA = true,
            bool withWorkLog = true,
            bool withCostCenters = true,
            bool withHasNewComment = true,
            Guid? userIdentityId = null,
            bool withAssigneePersons = false,
            bool withObservers = false,
            bool withPersons = false,
            bool withMailboxConfiguration = false,
            bool withTags = false,
            bool workflowColumnVisible = false,
            bool workflowStageColumnVisible = false,
            bool jiraIssueLinkColumnVisibility = false,
            Uri? jiraUri = null,
            bool withJiraTransferredBy = false,
            bool jiraIssueStatusVisible = false,
            bool jiraIssuePriorityVisible = false,
            List<IssueGridInlineDto>? entites = null)
        {
            // result ends up holding the same row instances as entites, in the same order.
            var result = new List<IssueGridInlineDto>();

            // As in the parent-based overload, an empty list is treated like null and causes a
            // fresh load.
            if (entites == null || entites.Count == 0)
            {
                entites = (await LoadDataForGrid(userId,
                    viewDefinitionId,
                    assetId,
                    ciId,
                    issueIds,
                    issueTypeId,
                    issueReporterId,
                    issueReporterOrganizationId,
                    issueAuthorId,
                    issueAssigneePersonId,
                    createdLaterThan,
                    withSLA,
                    withWorkLog,
                    withCostCenters,
                    withHasNewComment,
                    userIdentityId)).ToList();
            }
            // These ids and the row keys play the same roles as in the parent-based overload: the
            // ids scope the value query, and the keys add definitions that may have no values.
            var issueIdsCollection = entites.Select(i => (Guid?)i.Id).ToList();
            var allAttributeValues = entites.SelectMany(x => x.AttributeOrderKeys ?? new()).ToList();
            // Selects the same data as the parent-based overload: one entry per link for each text
            // value whose ParentId is a loaded issue.
            var attributeValuesEf = await _efContext.Set<AttributeValueTextEf>().Where(x => x.IssueAttributeValues.Any(a => x.ParentId != null && issueIdsCollection.Contains(x.ParentId.Value)))
                .Select(x => x.IssueAttributeValues.Select(a => new
                {
                    a.ParentId,
                    a.IssueAttributeValue.AttributeDefinitionId,
                    x.Value
                })).ToListAsync();
            // t is left deferred, so each of its uses flattens the already loaded list again
            // without another database call.
            var t = attributeValuesEf.SelectMany(x => x);
            var userDeffinedAttributes = t.Where(y => issueIdsCollection.Contains(y.ParentId)).Select(x => x.AttributeDefinitionId);

            // Loads only the fields the rows need, for definitions named by row keys or found
            // among the values.
            var attributes = await _efContext.AttributeDefinitions.Where(a => allAttributeValues.Contains(a.Id) || userDeffinedAttributes.Contains(a.Id)).Select(a => new AttributeDefinitionEF()
            {
                Id = a.Id,
                Name = a.Name,
                LastChangeDate = a.LastChangeDate,
                CreationDate = a.CreationDate
            }).ToListAsync();
            // Grouping, ordinal sorting and CRLF joining match the parent-based overload, and the
            // sequence is rebuilt for each row in the ForEach below.
            var attributeValuesAggregated = t.Where(y => y != null && issueIdsCollection.Contains(y.ParentId)).GroupBy(y => new
            {
                y.ParentId,
                y.AttributeDefinitionId
            }).Select(
                x => new
                {
                    x.Key.ParentId,
                    AttributeName = attributes.FirstOrDefault(y => y.Id == x.Key.AttributeDefinitionId)!.Name,
                    Value = string.Join("\r\n", x.OrderBy(a => a.Value).Select(y => y.Value))
                });

            // Every row gets a dictionary here, which is empty when it has no values. The
            // "Sestava" loop below relies on Values being non-null.
            entites.ForEach(x => x.Values = attributeValuesAggregated.Where(y => y.ParentId == x.Id).ToDictionary(k => k.AttributeName,
                v => v.Value));
            // Rows are added only after Values is set. The later loop changes these same instances
            // through result.
            result.AddRange(entites);

            // Runs synchronously and is not limited to the loaded issues; it reads every asset
            // link whose parent's ParentId equals the asset's id. Value joins type name, " | ",
            // manufacturer name and model name, treating a null name as empty. Example: "Laptop",
            // "M" and "X1" give "Laptop | MX1".
            var groupedAssets = _efContext.Set<IssueAssetEf>().Where(x => x.Parent!.ParentId == x.Asset.Id).Select(ia => new
            {
                ia.IssueId,
                ia.Asset.AssetCode,
                ia.Asset.SerialNumber,
                ia.Asset.Name,
                Value = (ia.Asset.Hardware!.TypeDefinition!.Name != null ? ia.Asset.Hardware!.TypeDefinition!.Name : "") + " | " +
                (ia.Asset.Hardware!.ManufacturerDefinition!.Name != null ? ia.Asset.Hardware!.ManufacturerDefinition!.Name : "") +
                (ia.Asset.Hardware!.ModelDefinition!.Name != null ? ia.Asset.Hardware!.ModelDefinition!.Name : "")
            }).ToList();

            // Groups links by serial number and Value. Each group yields one tuple holding the
            // issue id of its first member, the key "Sestava", and each member's "serial | value"
            // joined with ", ". Links from different issues that share a serial number and Value
            // land in one group and count only toward the first member's issue.
            List<Tuple<Guid?, string, string>> aggregatedValues = (
                                    from p in groupedAssets
                                    group p by new
                                    {
                                        serialNumber = true ? p.SerialNumber : default,
                                        deviceType = true ? p.Value : default
                                    }
                                    into g
                                    select Tuple.Create(g.First().IssueId, "Sestava", string.Join(", ", g.Select(x => x.SerialNumber + " | " + x.Value)))
                                ).ToList();

            // Each tuple is checked against every row, so the cost grows with the number of groups
            // times the number of rows.
            foreach (var item in aggregatedValues)
            {
                foreach (var entity in result)
                {
                    // A tuple whose issue is not among the rows is skipped without error.
                    if (entity.Id == item.Item1)
                    {
                        // If the row already has a "Sestava" entry, either from an attribute
                        // with that name or from a second group for the same issue, the text is
                        // appended to it.
                        if (entity.Values!.TryGetValue(item.Item2, out var existing))
                            entity.Values[item.Item2] = existing + ", " + item.Item3;
                        else
                            entity.Values!.Add(item.Item2, item.Item3);
                    }
                }
            }

            // Returns the rows with both their attribute values and any "Sestava" summaries.
            return result;
        }
    }
}
