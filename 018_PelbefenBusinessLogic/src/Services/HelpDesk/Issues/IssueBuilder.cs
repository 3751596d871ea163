/*
 * Assembles a new help-desk Issue entity and fills derived fields on issues. The constructor
 * creates the issue with a fresh id, the context's DralaDexId and timestamps. The fluent Add
 * methods set fields directly or store attribute values, attribute definitions and a communication
 * channel code for later use. BuildAsync or BuildFromTemplateAsync then completes that same
 * instance: it maps attributes, resolves the channel, generates the number and sets the priority
 * from the matrix. The public helpers for priority, numbering, reservation dates and reporter,
 * author or service-recipient data work on any issue passed to them, reading configuration and
 * repositories through the shared DAOContext. Their attribute checks only see values stored by
 * AddAttributes and AddAttributeDefinitions.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Others;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.Issues;

/// <summary>
/// One builder owns one Issue object, and every build method mutates and returns that same object,
/// so calling a build method twice on one builder returns the same issue.
/// </summary>
public class IssueBuilder
{
    private readonly DAOContext context;
    private readonly ICallingUserService callingUserService;
    /// <summary>
    /// The issue under construction. It is created in the constructor and returned by BuildAsync
    /// and BuildFromTemplateAsync.
    /// </summary>
    private Issue issue;
    /// <summary>
    /// Holds Guid.Empty until AddCommunicationChannel is called. BuildAsync uses it only when the
    /// issue has no CommunicationChannelId yet.
    /// </summary>
    private Guid communicationChannelCode;
    /// <summary>
    /// Null until AddAttributes is called. While it is null, BuildAsync skips attribute mapping and
    /// AnyAttributeValue returns false.
    /// </summary>
    private List<AttributeValueForManipulationDto>? attributes;
    /// <summary>
    /// Definitions are matched to attribute values by Id in MapAttributes and by
    /// SystemAttributeCode in AnyAttributeValue.
    /// </summary>
    private List<AttributeDefinition>? attributeDefinitions;
    
    public IssueBuilder(DAOContext context, ICallingUserService callingUserService)
    {
        this.context = context;
        this.callingUserService = callingUserService;
        
        // CreatedDate takes local time while UpdatedDate takes UTC. BuildFromTemplateAsync resets
        // both in the same way.
        this.issue = new Issue {Id = Guid.NewGuid(), DralaDexId = context.DralaDexId, CreatedDate = DateTime.Now, UpdatedDate = DateTime.UtcNow};
    }

    /// <summary>
    /// Id of person who creates issue.
    /// </summary>
    /// <param name="userId">Id of person who creates issue.</param>
    public IssueBuilder AddAuthorId(Guid? userId)
    {
        issue.AuthorId = userId;
        return this;
    }
    public IssueBuilder AddAuthorIPAddress(string? ipAddress)
    {
        issue.AuthorIPAddress = ipAddress;
        return this;
    }
    public IssueBuilder AddAuthorAgentId(Guid? agentId)
    {
        issue.AuthorAgentId = agentId;
        return this;
    }
    public IssueBuilder AddSubject(string subject)
    {
        issue.Subject = subject;
        return this;
    }
    public IssueBuilder AddDescription(string description)
    {
        issue.Description = description;
        return this;
    }
    /// <summary>
    /// Unlike the Add methods, this returns nothing and cannot be chained. BuildAsync calls it last
    /// when its sanitize flag is true.
    /// </summary>
    public void SanitizeDescription()
    {
        string? sanitizedDescription = null;
        try
        {
            // A null, empty or whitespace description leaves sanitizedDescription null, so the
            // original value is kept unchanged.
            if (!String.IsNullOrWhiteSpace(issue.Description))
            {
                sanitizedDescription = HtmlSanitizer.SanitizeHtmlMail(issue.Description);
            }
        }
        catch
        {
            // If the sanitizer throws, the whole description is HTML-encoded instead, so markup is
            // shown as text rather than dropped.
            sanitizedDescription = System.Net.WebUtility.HtmlEncode(issue.Description);
        }
        // The ?? falls back to the current description when nothing was produced.
        issue.Description = sanitizedDescription ?? issue.Description;
    }
    public IssueBuilder AddIssueTypeId(Guid? issueType)
    {
        issue.IssueTypeId = issueType;
        return this;
    }
    /// <summary>
    /// Id of issue category.
    /// </summary>
    /// <param name="issueCategory">Id of issue category.</param>
    public IssueBuilder AddIssueCategory(Guid? issueCategory)
    {
        issue.IssueCategoryId = issueCategory;
        return this;
    }
    public IssueBuilder AddMailBoxConfigurationId(Guid? mailBoxConfigurationId)
    {
        issue.MailBoxConfigurationId = mailBoxConfigurationId;
        return this;   
    }
    public IssueBuilder AddCommunicationChannel(Guid code)
    {
        // If communication chanel created from person then need to add. Logic for this is in BuildAsync
        communicationChannelCode = code;
        return this;
    }
    public IssueBuilder AddAttributes(List<AttributeValueForManipulationDto> attributes)
    {
        this.attributes = attributes;
        return this;
    }
    public IssueBuilder AddAttributeDefinitions(List<AttributeDefinition> attributeDefinitions)
    {
        this.attributeDefinitions = attributeDefinitions;
        return this;
    }
    public IssueBuilder AddExternalKey(string externalKey)
    {
        issue.ExternalKey = externalKey;
        return this;
    }
    /// <summary>
    /// The order of steps matters. Attributes are mapped first, then the reporter is defaulted, the
    /// channel is resolved, the number and priority are generated (skipped for templates), and
    /// sanitizing runs last.
    /// </summary>
    public async Task<Issue> BuildAsync(bool isTemplate = false, bool sanitize = false)
    {
        if (attributes != null)
        {
            MapAttributes(issue, attributes);
        }

        // Only callers that are neither agents nor the system become the reporter by default. An
        // explicitly set ReporterId is kept, and templates get no reporter.
        if (!callingUserService.UserIsAgent() && !callingUserService.UserIsSystem())
        {
            if (!issue.ReporterId.HasValue && !isTemplate)
            {
                issue.ReporterId = callingUserService.UserId;
            }
        }

        if (!issue.CommunicationChannelId.HasValue)
        {
            // If no channel has the stored code, chanel is null and reading its Id throws a
            // NullReferenceException. A channel with that system code must exist whenever the
            // issue has no channel set.
            CommunicationChannel? chanel = (await context.CommunicationChanelRepository.GetBySystemCodeAsync(communicationChannelCode)).Data.FirstOrDefault();
            issue.CommunicationChannelId = chanel!.Id;
        }
        if (!isTemplate)
        {
            // The number is generated before the priority check. Both depend on category and type,
            // so set those before building.
            await GenerateIssueAutoNumber(issue);
            await this.CheckIssuePriorityMatrix(issue);
        }
        issue.IsTemplate = isTemplate;
        if (sanitize)
        {
            SanitizeDescription();
        }
        return issue;
    }
    /// <summary>
    /// Both lookups take the first result. A missing template record or template issue makes the
    /// next dereference throw.
    /// </summary>
    public async Task<Issue> BuildFromTemplateAsync(Guid issueTemplateId)
    {
        IssueTemplate issueTemplate = (await context.IssueTemplateRepository.GetAsync(issueTemplateId)).Data.FirstOrDefault()!;
        var template = (await context.IssueRepository.GetAsNoTrackingAsync(issueTemplate.IssueId)).Data.FirstOrDefault();
        return await BuildFromTemplateAsync(template!);   
    }
    /// <summary>
    /// The passed template object is modified: its AttributeValues and IssueRelationIssue are
    /// replaced with freshly loaded untracked rows. Its data is then copied into the builder's
    /// issue rather than reused.
    /// </summary>
    public async Task<Issue> BuildFromTemplateAsync(Issue issueTemplate)
    {
        var template = issueTemplate;
        // Values are loaded with their attribute definitions and without change tracking, so the
        // copies below are built from plain data.
        template.AttributeValues = await context.IssueAttributeValue.GetAllForIssueIncludeAttributeDefinitionAsNoTracking(issueTemplate.Id);
        issueTemplate.IssueRelationIssue = await context.IssueRelationRepository.GetAllForIssueAsNoTracking(issueTemplate.Id);
        foreach (var issueRelation in issueTemplate.IssueRelationIssue)
        {
            var ir = issueRelation;
            ir.AttributeValues = await context.IssueRelationAttributeValueRepository.GetAllForIssueRelationAsNoTracking(issueRelation.Id);
        }

        issue.CommunicationChannelId = issueTemplate.CommunicationChannelId;
        issue.IssueTypeId = issueTemplate.IssueTypeId;
        issue.IssueCategoryId = issueTemplate.IssueCategoryId;
        issue.IssueImpactId = issueTemplate.IssueImpactId;
        issue.IssueUrgencyId = issueTemplate.IssueUrgencyId;
        issue.IssuePriorityId = issueTemplate.IssuePriorityId;
        issue.IssueStatusId = issueTemplate.IssueStatusId;
        issue.Subject = issueTemplate.Subject;
        issue.Description = issueTemplate.Description;
        issue.CreatedDate = DateTime.Now;
        issue.UpdatedDate = DateTime.UtcNow;
        issue.DueDate = issueTemplate.DueDate;
        issue.ReporterId = issueTemplate.ReporterId;
        // The new issue's author is the template's reporter. The author department, location,
        // company, cost center and job title below are likewise taken from the reporter fields.
        issue.AuthorId = issueTemplate.ReporterId;
        issue.ReporterOrganizationId = issueTemplate.ReporterOrganizationId;
        issue.AssigneeGroupId = issueTemplate.AssigneeGroupId;
        issue.ReporterOrganizationalStructureId = issueTemplate.ReporterOrganizationalStructureId;
        issue.ReporterLocationStructureId = issueTemplate.ReporterLocationStructureId;
        issue.ReporterDepartment = issueTemplate.ReporterDepartment;
        issue.ReporterLocation = issueTemplate.ReporterLocation;
        issue.ReporterCompany = issueTemplate.ReporterCompany;
        issue.ReporterCostCenter = issueTemplate.ReporterCostCenter;
        issue.AuthorDepartment = issueTemplate.ReporterDepartment;
        issue.AuthorLocation = issueTemplate.ReporterLocation;
        issue.AuthorCompany = issueTemplate.ReporterCompany;
        issue.AuthorCostCenter = issueTemplate.ReporterCostCenter;
        issue.ReporterJobTitle = issueTemplate.ReporterJobTitle;
        issue.AuthorJobTitle = issueTemplate.ReporterJobTitle;
        foreach (var attributeValue in issueTemplate.AttributeValues)
        {
            // Each copied value gets a new Id, so saving the issue inserts new rows instead of
            // touching the template's values.
            issue.AttributeValues.Add(new IssueAttributeValue { Id = Guid.NewGuid(), DralaDexId = context.DralaDexId, BitValue = attributeValue.BitValue, AttributeId = attributeValue.AttributeId, DataType = attributeValue.DataType, DateTimeValue = attributeValue.DateTimeValue, DictionaryValueId = attributeValue.DictionaryValueId, NumericValue = attributeValue.NumericValue, StringValue = attributeValue.StringValue });
        }
        
        foreach (var issueRelation in issueTemplate.IssueRelationIssue)
        {
            // The copy points at the new issue through IssueId and gets a new Id and a UTC
            // CreatedDate. The related organization, person, document and asset ids are shared
            // with the template.
            var newIr = new IssueRelation{Id = Guid.NewGuid(), DralaDexId = context.DralaDexId, IssueId = issue.Id, OrganizationId = issueRelation.OrganizationId, PersonId = issueRelation.PersonId, ContactId = issueRelation.ContactId, CostCenterId = issueRelation.CostCenterId, DocumentId = issueRelation.DocumentId, AssetId = issueRelation.AssetId, ConfigurationItemId = issueRelation.ConfigurationItemId, ServiceCatalogItemId = issueRelation.ServiceCatalogItemId, IssueRelationContextId = issueRelation.IssueRelationContextId, FileAttachmentId = issueRelation.FileAttachmentId, AttributeId = issueRelation.AttributeId, UserGroupId = issueRelation.UserGroupId, CreatedDate = DateTime.UtcNow};
            foreach (var attributeValue in issueRelation.AttributeValues)
            {
                // ParentId links each copied value to the new relation rather than to the
                // template's relation.
                newIr.AttributeValues.Add(new IssueRelationAttributeValue { Id = Guid.NewGuid(), DralaDexId = context.DralaDexId, BitValue = attributeValue.BitValue, AttributeId = attributeValue.AttributeId, DataType = attributeValue.DataType, DateTimeValue = attributeValue.DateTimeValue, DictionaryValueId = attributeValue.DictionaryValueId, NumericValue = attributeValue.NumericValue, StringValue = attributeValue.StringValue, ParentId = newIr.Id });   
            }
            issue.IssueRelationIssue.Add(newIr);
        }
        
        // Unlike BuildAsync, this path does no attribute mapping, reporter defaulting or
        // sanitizing, and it leaves IsTemplate as the constructor set it.
        await GenerateIssueAutoNumber(issue);
        await this.CheckIssuePriorityMatrix(issue);
        return issue;
    }
    /// <summary>
    /// This is the stored-issue counterpart of CheckIssuePriorityMatrix. It reads category, urgency
    /// and impact by issue id and writes the priority through EditIssuePriority, recording the
    /// calling identity and ruleId.
    /// </summary>
    public async Task UpdatePriorityByMatrix(Guid issueId, Guid? ruleId)
    {
        // A missing configuration value counts as off, so the priority is not touched.
        bool isOn = await context.Configuration.GetBoolValue(ConfigurationKey.IsPriorityMatrixOn, false);
        if (!isOn)
        {
            return;
        }
        Guid? issueCategoryId = await context.IssueRepository.GetIssueCategoryId(issueId);
        if (issueCategoryId.HasValue && await IsCategoryExcludedFromPriorityMatrix(issueCategoryId.Value))
        {
            return;
        }
        // If either urgency or impact is missing, the method ends without writing anything.
        Guid? issueUrgencyId = await context.IssueRepository.GetIssueUrgencyId(issueId);
        Guid? issueImpactId = await context.IssueRepository.GetIssueImpactId(issueId);
        if (isOn && issueUrgencyId.HasValue && issueImpactId.HasValue)
        {
            Guid? priorityId = await context.IssuePriorityMatrixRepository.GetPriorityId(issueUrgencyId.Value, issueImpactId.Value);
            await context.IssueRepository.EditIssuePriority(issueId, priorityId, callingUserService.IdentityId, ruleId);
        }
    }
    /// <summary>
    /// This only sets IssuePriorityId in memory and saves nothing. Any earlier priority is kept
    /// when the matrix is off, the category is excluded, or urgency or impact is missing.
    /// </summary>
    public async Task CheckIssuePriorityMatrix(Issue issue)
    {
        bool isOn = await context.Configuration.GetBoolValue(ConfigurationKey.IsPriorityMatrixOn, false);
        if (!isOn)
        {
            return;
        }
        if (issue.IssueCategoryId.HasValue && await IsCategoryExcludedFromPriorityMatrix(issue.IssueCategoryId.Value))
        {
            return;
        }
        
        if (isOn && issue.IssueUrgencyId.HasValue && issue.IssueImpactId.HasValue)
        {
            issue.IssuePriorityId =
                    await context.IssuePriorityMatrixRepository.GetPriorityId(issue.IssueUrgencyId.Value, issue.IssueImpactId.Value);
        }
    }
    /// <summary>
    /// The configuration value is expected to be a JSON array of category GUIDs. A null
    /// deserialization result falls back to an empty list, so no category is excluded.
    /// </summary>
    private async Task<bool> IsCategoryExcludedFromPriorityMatrix(Guid issueCategoryId)
    {
        string? jsonString = await context.Configuration.GetValueByKey(ConfigurationKey.CategoryIdsExcludedFromPriorityMatrix, "");
        List<Guid> categoryIds = JsonConvert.DeserializeObject<List<Guid>>(jsonString) ?? new List<Guid>();
        if (categoryIds.Contains(issueCategoryId))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Masks are tried in order: the global configured mask, then the issue category's mask, then
    /// the issue type's mask. The first non-empty mask wins, and if none applies, Number is left
    /// unchanged.
    /// </summary>
    public async Task GenerateIssueAutoNumber(Issue dao)
    {
        List<Document>? assignedDocuments = null;
        if (dao.Documents != null)
        {
            // The documents linked to the issue are reloaded by id so the type mask can insert
            // their Number values.
            assignedDocuments =
                (await context.DocumentRepository.GetAsync(
                    dao.Documents.Select(x => x.Id)
                        .ToList(), new DataQuery())).Data;
        }
        
        List<CostCenter>? assignedCostCenters = null;
        if(dao.CostCenters != null)
        {
            assignedCostCenters =
                (await context.CostCenterRepository.GetAsync(
                    dao.CostCenters.Select(x => x.Id)
                        .ToList(), new DataQuery())).Data;
        }
        // This variable first holds the category mask and then the type mask, assigned inside each
        // condition.
        string number = String.Empty;
        string issueNumberMask = await context.Configuration.GetValueByKey(ConfigurationKey.IssueNumberMask, String.Empty);
        if (!String.IsNullOrEmpty(issueNumberMask))
        {
            dao.Number = GenerateIssueNumberMask(issueNumberMask);
        }
        else if (!String.IsNullOrEmpty((number = await context.IssueCategoryRepository.GetCategoryIssueNumberMask(dao.IssueCategoryId.GetValueOrDefault()))))
        {
            dao.Number = GenerateIssueCategoryNumberMask(number);
        }
        else if (!String.IsNullOrWhiteSpace((number = await context.IssueTypeRepository.GetIssueTypeMask(dao.IssueTypeId.GetValueOrDefault()))))
        {
            
            // Only the type-mask path gets the documents and cost centers, so the
            // AssignedDocuments and AssignedCostCenters tokens are expanded only here.
            dao.Number = GenerateIssueTypeNumberMask(number, assignedDocuments, assignedCostCenters);
            if (assignedCostCenters != null)
            {
                // Every loaded cost center is passed to EditAsync, whether or not the mask used
                // the AssignedCostCenters.Auto token that calls GetLastAutoNumer.
                foreach (var costCenter in assignedCostCenters)
                {
                    await context.CostCenterRepository.EditAsync(costCenter);
                }
            }
        }
    }
    /// <summary>
    /// Uses the same precedence as GenerateIssueAutoNumber, but the global mask comes from the
    /// caller. The type mask gets no documents or cost centers, so any AssignedDocuments or
    /// AssignedCostCenters tokens stay in the text literally.
    /// </summary>
    public async Task GenerateIssueAutoChangeNumber(Issue dao, string? issueNumberMask)
    {
        string number;
        string number2 = String.Empty;
        if (!String.IsNullOrEmpty(issueNumberMask))
        {
            dao.ChangeNumber = GenerateIssueNumberMask(issueNumberMask);
        }
        else if (!String.IsNullOrEmpty((number2 = await context.IssueCategoryRepository.GetCategoryIssueChangeNumberMask(dao.IssueCategoryId.GetValueOrDefault()))))
        {
            dao.ChangeNumber = GenerateIssueCategoryNumberMask(number2);
        }
        else if (!String.IsNullOrWhiteSpace((number = await context.IssueTypeRepository.GetIssueTypeIssueChangeMask(dao.IssueTypeId.GetValueOrDefault()))))
        {
            dao.ChangeNumber = GenerateIssueTypeNumberMask(number);
        }
    }
    /// <summary>
    /// Applies only to all-day reservations that have no single IssueReservationDate. It widens
    /// From to the start of its day and To to the end of its day.
    /// </summary>
    public async Task CheckReservationDates(Issue dao)
    {
        if (dao.IssueAllDayReservation)
        {
            if (!dao.IssueReservationDate.HasValue)
            {
                if (dao.IssueReservationFrom.HasValue)
                {
                    // Example: a From value at 14:30 becomes 00:00:00.000 on the same day. The
                    // rebuilt value has DateTimeKind.Unspecified.
                    dao.IssueReservationFrom = new DateTime(dao.IssueReservationFrom.Value.Year,
                        dao.IssueReservationFrom.Value.Month, dao.IssueReservationFrom.Value.Day, 0, 0,
                        0, 0);
                }

                if (dao.IssueReservationTo.HasValue)
                {
                    // Example: a To value at 09:15 becomes 23:59:59.999 on the same day.
                    dao.IssueReservationTo = new DateTime(dao.IssueReservationTo.Value.Year,
                        dao.IssueReservationTo.Value.Month, dao.IssueReservationTo.Value.Day, 23, 59,
                        59, 999);
                }
            }
        }
    }
    /// <summary>
    /// Auto tokens become bracketed placeholders that stay in the returned string, and date tokens
    /// are filled in by the common step. Matching is case-insensitive. %Auto% does not match inside
    /// %AutoByYear%, so the two replacements do not overlap.
    /// </summary>
    public static string GenerateIssueNumberMask(string mask)
    {
        mask = mask.Replace("%Auto%", "[GlobalAuto]", StringComparison.OrdinalIgnoreCase);
        mask = mask.Replace("%AutoByYear%", "[GlobalAutoByYear]", StringComparison.OrdinalIgnoreCase);
        mask = GenerateIssueCommonNumberMask(mask);
        return mask;
    }
    static string GenerateIssueTypeNumberMask(string mask, List<Document>? assignedDocuments = null, List<CostCenter>? assignedCostCenters = null)
    {
        // The type variant maps %Auto% to its own [GlobalTypeAuto] placeholder but shares
        // [GlobalAutoByYear] with the global mask.
        mask = mask.Replace("%Auto%", "[GlobalTypeAuto]", StringComparison.OrdinalIgnoreCase);
        mask = mask.Replace("%AutoByYear%", "[GlobalAutoByYear]", StringComparison.OrdinalIgnoreCase);
        mask = GenerateIssueCommonNumberMask(mask);
        if(assignedDocuments != null)
        {
            // Document numbers are comma-joined; for example, numbers D1 and D2 give "D1,D2", and
            // an empty list gives "". This Replace overload is ordinal and case-sensitive, unlike
            // the token replacements above.
            mask = mask.Replace("%AssignedDocuments.All.Number%", string.Join(',', assignedDocuments.Select(d => d.Number)) ?? "");
        }
        if(assignedCostCenters != null)
        {
            mask = mask.Replace("%AssignedCostCenters.All.Number%", string.Join(',', assignedCostCenters.Select(d => d.Number)) ?? "");
            // GetLastAutoNumer is called on each cost center only when the token appears in the
            // mask.
            if (mask.Contains("%AssignedCostCenters.Auto%"))
            {
                mask = mask.Replace("%AssignedCostCenters.Auto%",
                    string.Join(',', assignedCostCenters.Select(d => d.GetLastAutoNumer())) ?? "");
            }
        }
        return mask;
    }
    /// <summary>
    /// Only %Auto% is mapped here, so a %AutoByYear% token in a category mask is left unreplaced.
    /// </summary>
    static string GenerateIssueCategoryNumberMask(string mask)
    {
        mask = mask.Replace("%Auto%", "[GlobalCategoryAuto]", StringComparison.OrdinalIgnoreCase);
        mask = GenerateIssueCommonNumberMask(mask);
        return mask;
    }
    static string GenerateIssueCommonNumberMask(string mask)
    {
        // Values are not zero-padded; for example, in March %mm% becomes "3", and on the fifth day
        // %dd% becomes "5". DateTime.Now is read separately for each token.
        mask = mask.Replace("%yyyy%", DateTime.Now.Year.ToString(), StringComparison.OrdinalIgnoreCase);
        mask = mask.Replace("%mm%", DateTime.Now.Month.ToString(), StringComparison.OrdinalIgnoreCase);
        mask = mask.Replace("%dd%", DateTime.Now.Day.ToString(), StringComparison.OrdinalIgnoreCase);
        return mask;
    }

    /// <summary>
    /// Values whose AttributeId has no matching definition, or every value when no definitions were
    /// supplied, are skipped and do not advance position. Example: with three values where the
    /// second is unmatched, positions 0 and 1 are used.
    /// </summary>
    private void MapAttributes(Issue issue, List<AttributeValueForManipulationDto> attributeValues)
    {
        int position = 0;
        foreach (var value in attributeValues)
        {
            AttributeDefinition? definition = attributeDefinitions?.Where(x => x.Id == value.AttributeId).FirstOrDefault();
            if (definition is not null)
            {
                issue.UpdateAttributeValue(definition, value, position++);
            }
        }
    }
    /// <summary>
    /// Uses the first OrganizationPerson row of the reporter. Department, job title, company and
    /// organizational structure are always overwritten, and they become null when the reporter has
    /// no row.
    /// </summary>
    public async Task UpdateIssueReporterParams(Issue issue)
    {
        if (issue.ReporterId is not null)
        {
            DataAccessResult<OrganizationPerson> reporterOrganizationPersonDAO = await context.OrganizationPersonRepository.GetAllForPersonAsNoTrackingAsync(issue.ReporterId.Value);
            var reporterOrganizationPerson = reporterOrganizationPersonDAO.Data.FirstOrDefault();
            issue.ReporterDepartment = reporterOrganizationPerson?.Department;
            issue.ReporterJobTitle = reporterOrganizationPerson?.JobTitle;
            // An existing location is kept only when it is non-empty and a value for the
            // reporter-location attribute was supplied to this builder. The same rule applies to
            // cost center, organization, location structure, email and phone below.
            if (string.IsNullOrEmpty(issue.ReporterLocation) || !AnyAttributeValue(SystemAttributeCode.IssueReporterLocation))
            {
                issue.ReporterLocation = reporterOrganizationPerson?.Location;
            }
            if (string.IsNullOrEmpty(issue.ReporterCostCenter) || !AnyAttributeValue(SystemAttributeCode.IssueReporterCostCenter))
            {
                issue.ReporterCostCenter = reporterOrganizationPerson?.CostCenter;
            }
            issue.ReporterCompany = reporterOrganizationPerson?.Company;
            issue.ReporterOrganizationalStructureId = reporterOrganizationPerson?.OrganizationalStructureId;
            if (issue.ReporterOrganizationId is null || !AnyAttributeValue(SystemAttributeCode.IssueReporterOrganization))
            {
               issue.ReporterOrganizationId = reporterOrganizationPerson?.OrganizationId;
               
            }

            if (issue.ReporterLocationStructureId is null || !AnyAttributeValue(SystemAttributeCode.IssueReporterLocationStructure))
            {
                issue.ReporterLocationStructureId = reporterOrganizationPerson?.LocationStructureId;
            }
            if (String.IsNullOrEmpty(issue.ReporterEmail) || !AnyAttributeValue(SystemAttributeCode.IssueReporterEmail))
            {
                // The email and phone are read from the reporter's person record, not from the
                // organization row.
                issue.ReporterEmail = await context.PersonDAORepository.GetFirstPersonEmail(issue.ReporterId!.Value);
            }
            if (string.IsNullOrEmpty(issue.ReporterPhoneNumber) || !AnyAttributeValue(SystemAttributeCode.IssueReporterPhoneNumber))
            {
                issue.ReporterPhoneNumber = await context.PersonDAORepository.GetFirstPersonPhoneNumber(issue.ReporterId!.Value);
            }
        }
    }

/// <summary>
/// Nothing changes when there is no author, no person is found, or the person's OrganizationPerson
/// collection is null. An empty collection sets every overwritten field to null.
/// </summary>
public async Task UpdateIssueAuthorOrganizationAndOrganizationalStructure(Issue issue)
{
    if (issue.AuthorId is not null)
    {
        DataAccessResult<Person> authorPersonDAO = await context.PersonDAORepository.GetAsync(issue.AuthorId.Value,new DataQuery().AddWith(nameof(Person.OrganizationPerson)));
        var authorPerson = authorPersonDAO.Data.FirstOrDefault();

        if(authorPerson?.OrganizationPerson is not null)
        {
            issue.AuthorDepartment = authorPerson.OrganizationPerson.FirstOrDefault()?.Department;
            issue.AuthorJobTitle = authorPerson.OrganizationPerson.FirstOrDefault()?.JobTitle;
            // A non-empty author location survives only when the matching system attribute was
            // supplied; otherwise it is replaced from the first organization row.
            if (string.IsNullOrEmpty(issue.AuthorLocation) || !AnyAttributeValue(SystemAttributeCode.IssueAuthorLocation))
            {
                issue.AuthorLocation = authorPerson.OrganizationPerson.FirstOrDefault()?.Location;
            }
            if (string.IsNullOrEmpty(issue.AuthorCostCenter) || !AnyAttributeValue(SystemAttributeCode.IssueAuthorCostCenter))
            {
                issue.AuthorCostCenter = authorPerson.OrganizationPerson.FirstOrDefault()?.CostCenter;
            }
            issue.AuthorCompany = authorPerson.OrganizationPerson.FirstOrDefault()?.Company;
            issue.AuthorOrganizationalStructureId = authorPerson.OrganizationPerson.FirstOrDefault()?.OrganizationalStructureId;
            if (issue.AuthorOrganizationId is null || !AnyAttributeValue(SystemAttributeCode.IssueAuthorOrganization))
            {
                issue.AuthorOrganizationId = authorPerson.OrganizationPerson.FirstOrDefault()?.OrganizationId;
            }
            if (issue.AuthorLocationStructureId is null || !AnyAttributeValue(SystemAttributeCode.IssueAuthorLocationStructure))
            {
                issue.AuthorLocationStructureId = authorPerson.OrganizationPerson.FirstOrDefault()?.LocationStructureId;
            }
        }
    }
}

    /// <summary>
    /// Only the location structure and organizational structure ids are filled. Each one is kept
    /// only when it is already set and its system attribute was supplied to this builder.
    /// </summary>
    public async Task UpdateIssueServiceRecipientParams(Issue issue)
    {
        if (issue.ServiceRecipientId is not null)
        {
            DataAccessResult<Person> personDAO = await context.PersonDAORepository.GetAsync(issue.ServiceRecipientId.Value,new DataQuery().AddWith(nameof(Person.OrganizationPerson)));
            var person = personDAO.Data.FirstOrDefault();
            if(person?.OrganizationPerson is not null)
            {
                if (issue.ServiceRecipientLocationStructureId is null || !AnyAttributeValue(SystemAttributeCode.IssueServiceRecipientLocationStructure))
                {
                    issue.ServiceRecipientLocationStructureId = person.OrganizationPerson.FirstOrDefault()?.LocationStructureId;
                }
                if (issue.ServiceRecipientOrganizationalStructureId is null || !AnyAttributeValue(SystemAttributeCode.IssueServiceRecipientOrganizationalStructure))
                {
                    issue.ServiceRecipientOrganizationalStructureId = person.OrganizationPerson.FirstOrDefault()?.OrganizationalStructureId;
                }
            }
        }
    }
    /// <summary>
    /// Returns true when the caller supplied a value for the attribute whose definition carries the
    /// given system code. It returns false if either list was never provided to the builder.
    /// </summary>
    private bool AnyAttributeValue(Guid attributeCode)
    {
        if (attributes == null)
        {
            return false;
        }
        if (attributeDefinitions == null)
        {
            return false;
        }
        var attributeDef = attributeDefinitions.Where(y => y.SystemAttributeCode == attributeCode).FirstOrDefault();
        return attributes.Any(x =>x.AttributeId == attributeDef?.Id);
    }
}
