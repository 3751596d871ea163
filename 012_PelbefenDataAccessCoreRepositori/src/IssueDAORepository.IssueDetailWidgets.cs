/*
 * Builds the read-only data behind the issue detail widgets: the people block, the main block,
 * attribute lists, the access-permission list and comparison, and protocol rows. Every query runs
 * untracked against _context, and each public method loads what it needs on its own, so no call
 * order is required. Localized names come from TranslationText, which uses _context.UserLanguage
 * and falls back to the first translation entry. Typed attribute columns are turned into display
 * text in one place, ToAttributeDisplayValue, so the issue, relation, comparison and widget lists
 * all format values the same way. Two private helpers build extra attribute entries for
 * reservations and the external key.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.Protocol;
using Pelbefen.Web.DTO.Core.FormDefinition.Queries;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Domain.Entities.HelpDdesk.Issue, IssueEF>
    {
        /// <summary>
        /// Turns the issue's reservation columns into AttributeValues_ entries, each labelled by
        /// the system attribute definition found through its SystemAttributeCode. The entries get
        /// fixed OrderIndex values: all-day 2, date 3, from 4, to 5. The list is empty when no
        /// issue has the given id.
        /// </summary>
        private async Task<List<AttributeValues_>> GetIssueReservationAttributes(Guid issueId)
        {
            // Each of the four definitions is a separate query, and Label.Entries is included
            // because the entry labels below are read from it. The null checks further down skip
            // any entry whose mapped definition is null.
            AttributeDefinitionEF attributeIssueReservationDefinitionEF = await _context.AttributeDefinition.AsNoTracking().Include(x => x.Label.Entries).FirstOrDefaultAsync(x => x.SystemAttributeCode == SystemAttributeCode.IssueReservationDate);
            AttributeDefinition attributeIssueReservationDate = mapper.Map<AttributeDefinition>(attributeIssueReservationDefinitionEF);

            // Reusing the EF variable is harmless because the previous instance has already been
            // mapped into its own AttributeDefinition.
            attributeIssueReservationDefinitionEF = await _context.AttributeDefinition.AsNoTracking().Include(x => x.Label.Entries).FirstOrDefaultAsync(x => x.SystemAttributeCode == SystemAttributeCode.IssueReservationFrom);
            AttributeDefinition attributeIssueReservationFrom = mapper.Map<AttributeDefinition>(attributeIssueReservationDefinitionEF);

            attributeIssueReservationDefinitionEF = await _context.AttributeDefinition.AsNoTracking().Include(x => x.Label.Entries).FirstOrDefaultAsync(x => x.SystemAttributeCode == SystemAttributeCode.IssueReservationTo);
            AttributeDefinition attributeIssueReservationTo = mapper.Map<AttributeDefinition>(attributeIssueReservationDefinitionEF);

            attributeIssueReservationDefinitionEF = await _context.AttributeDefinition.AsNoTracking().Include(x => x.Label.Entries).FirstOrDefaultAsync(x => x.SystemAttributeCode == SystemAttributeCode.IssueAllDayReservation);
            AttributeDefinition attributeIssueAllDayReservation = mapper.Map<AttributeDefinition>(attributeIssueReservationDefinitionEF);

            List<AttributeValues_> attributeValues = new List<AttributeValues_>();

            // The issue row is loaded untracked and only read here; with no match the method
            // returns the empty list built above.
            var issue = await GetEntityRepository().Where(x => x.Id == issueId).AsNoTracking().FirstOrDefaultAsync();
            if (issue != null)
            {
                // This flag makes the all-day entry depend on the other three. If only
                // IssueReservationFrom is set, the result holds the from entry (4) and the all-day
                // entry (2). If none of date, from or to is set, the result is empty even when
                // IssueAllDayReservation is set.
                bool hasReservationDateValue = false;

                if (attributeIssueReservationDate != null)
                {
                    if (issue.IssueReservationDate != null)
                    {
                        // The label is the definition's entry in the user's language, and the
                        // value is the stored reservation value converted with its parameterless
                        // ToString.
                        attributeValues.Add(new AttributeValues_
                        {
                            DefinitionId = attributeIssueReservationDate.Id,
                            AttributeName = attributeIssueReservationDate.Name,
                            Label = attributeIssueReservationDate.Label.Entries.FirstOrDefault(l => l.LanguageCode == _context.UserLanguage).Text,
                            Value = issue.IssueReservationDate.Value.ToString(),
                            ValueDisplayTemplate = attributeIssueReservationDate.ValueDisplayTemplate,
                            OrderIndex = 3,
                            DataType = attributeIssueReservationDate.DataType
                        });
                        hasReservationDateValue = true;
                    }
                }
                if (attributeIssueReservationFrom != null)
                {
                    if (issue.IssueReservationFrom != null)
                    {
                        attributeValues.Add(new AttributeValues_
                        {
                            DefinitionId = attributeIssueReservationFrom.Id,
                            AttributeName = attributeIssueReservationFrom.Name,
                            Label = attributeIssueReservationFrom.Label.Entries.FirstOrDefault(l => l.LanguageCode == _context.UserLanguage).Text,
                            Value = issue.IssueReservationFrom.Value.ToString(),
                            ValueDisplayTemplate = attributeIssueReservationFrom.ValueDisplayTemplate,
                            OrderIndex = 4,
                            DataType = attributeIssueReservationFrom.DataType
                        });
                        hasReservationDateValue = true;
                    }
                }
                if (attributeIssueReservationTo != null)
                {
                    if (issue.IssueReservationTo != null)
                    {
                        attributeValues.Add(new AttributeValues_
                        {
                            DefinitionId = attributeIssueReservationTo.Id,
                            AttributeName = attributeIssueReservationTo.Name,
                            Label = attributeIssueReservationTo.Label.Entries.FirstOrDefault(l => l.LanguageCode == _context.UserLanguage).Text,
                            Value = issue.IssueReservationTo.Value.ToString(),
                            ValueDisplayTemplate = attributeIssueReservationTo.ValueDisplayTemplate,
                            OrderIndex = 5,
                            DataType = attributeIssueReservationTo.DataType
                        });
                        hasReservationDateValue = true;
                    }
                }
                // The all-day entry is appended last but carries OrderIndex 2, so a consumer that
                // sorts by OrderIndex shows it before date, from and to. Its value is converted
                // without a null check on the issue column.
                if (attributeIssueAllDayReservation != null && hasReservationDateValue == true)
                {
                    attributeValues.Add(new AttributeValues_
                    {
                        DefinitionId = attributeIssueAllDayReservation.Id,
                        AttributeName = attributeIssueAllDayReservation.Name,
                        Label = attributeIssueAllDayReservation.Label.Entries.FirstOrDefault(l => l.LanguageCode == _context.UserLanguage).Text,
                        Value = issue.IssueAllDayReservation.ToString(),
                        ValueDisplayTemplate = attributeIssueAllDayReservation.ValueDisplayTemplate,
                        OrderIndex = 2,
                        DataType = attributeIssueAllDayReservation.DataType
                    });
                }
            }
            // The list is in insertion order (3, 4, 5, then 2), not sorted by OrderIndex.
            return attributeValues;
        }

        /// <summary>
        /// Returns null when GetIssueExternalKey yields null or an empty string, so callers add the
        /// entry only when a key exists.
        /// </summary>
        private async Task<IssueWidgetAttributeValueDto> GetExternalKeyAttrubute(Guid issueId)
        {
            IssueWidgetAttributeValueDto result = null;

            var externalKey = await GetIssueExternalKey(issueId);

            if (!string.IsNullOrEmpty(externalKey))
            {
                // The label is chosen from three hard-coded texts by user language, and any other
                // language gets the English text. OrderIndex int.MaxValue places the entry after
                // every other attribute when sorted.
                result = new IssueWidgetAttributeValueDto
                {
                    Label = _context.UserLanguage switch
                    {
                        LanguageCode.EN_US => "External key",
                        LanguageCode.PL_PL => "Klucz zewnętrzny",
                        LanguageCode.DE_DE => "Externer Schlüssel",
                        _ => "External key",
                    },
                    Value = externalKey,
                    OrderIndex = int.MaxValue
                };
            }
            return result;
        }

        /// <summary>
        /// Reads the named properties of the issue entity by reflection and returns them keyed by
        /// the names given. Each name must match a public instance property of the entity exactly,
        /// because GetProperty is case-sensitive. Each name must also appear only once, since
        /// Dictionary.Add throws ArgumentException on a duplicate key. The query has no
        /// AsNoTracking, so the loaded entity is tracked by the context.
        /// </summary>
        public async Task<DataAccessResult<Dictionary<string, object?>>> GetIssueSelectedProperties(Guid id, List<string> propertyName)
        {
            var destination = await _context.Issue.FirstOrDefaultAsync(x => x.Id == id);

            var dictionary = new Dictionary<string, object>();

            foreach (string item in propertyName)
            {
                // GetValue returns the property's current value boxed as object. Navigation
                // properties are not included by the query above.
                dictionary.Add(item, destination.GetType().GetProperty(item).GetValue(destination, null));
            }

            return new DataAccessResult<Dictionary<string, object?>>(dictionary);
        }

        /// <summary>
        /// The people block of the issue details: reporter (with contacts, organizations and
        /// structures), service recipient, author and author agent, related persons and groups.
        /// </summary>
        public async Task<DataAccessResult<IssueWidgetPersonBlockDto>> GetIssuePersonsWidget(GetIssuePersonsWidgetQuery dataQuery)
        {
            // Both the id and the language are captured once and reused in the queries and the
            // translation lookups below.
            Guid issueId = dataQuery.IssueId;
            var language = _context.UserLanguage;

            // One untracked query loads every navigation that the result fields read. A field
            // whose Include is removed does not fail; it silently comes back null.
            // CommunicationChannel is included down to its name entries so the localized channel
            // name can be picked later.
            var issue = await _context.Issue.AsNoTracking()
                .Include(x => x.IssueType)
                .Include(x => x.Reporter)
                .Include(x => x.ReporterOrganization)
                .Include(x => x.ReporterLocationStructure)
                .Include(x => x.ReporterOrganizationalStructure)
                .Include(x => x.ReporterUserGroup)
                .Include(x => x.ServiceRecipient)
                .Include(x => x.ServiceRecipientLocationStructure)
                .Include(x => x.Author)
                .Include(x => x.AuthorAgent)
                .Include(x => x.JiraTransferredBy)
                .Include(x => x.AssigneeGroup)
                .Include(x => x.CommunicationChannel).ThenInclude(x => x.Name).ThenInclude(x => x.Entries)
                .FirstOrDefaultAsync(x => x.Id == issueId);

            // The DTO is created before the existence check, so an unknown id returns an empty
            // block wrapped in DataAccessResult rather than null. GetIssueBlockWidget handles the
            // same case differently and returns null.
            var result = new IssueWidgetPersonBlockDto();
            if (issue == null)
            {
                return new DataAccessResult<IssueWidgetPersonBlockDto>(result);
            }

            // One projection query fetches every person or group relation of the issue. The group
            // name comes from a correlated subquery, and ContextCode is null for relations without
            // a context. This list feeds both RelatedPersons and ObserverGroups below.
            var relations = await _context.IssueRelation.AsNoTracking()
                .Where(x => x.IssueId == issueId && (x.PersonId != null || x.UserGroupId != null))
                .Select(x => new
                {
                    x.PersonId,
                    PersonFirstName = x.Person != null ? x.Person.FirstName : null,
                    PersonLastName = x.Person != null ? x.Person.LastName : null,
                    PersonDisplayName = x.Person != null ? x.Person.DisplayName : null,
                    x.UserGroupId,
                    UserGroupName = x.UserGroupId != null ? _context.UserGroup.Where(g => g.Id == x.UserGroupId).Select(g => g.Name).FirstOrDefault() : null,
                    ContextCode = x.IssueRelationContext != null ? x.IssueRelationContext.SystemCode : null
                })
                .ToListAsync();

            // Each of these conditional queries runs only when its id is set; otherwise an empty
            // list or null stands in and no query is sent.
            var reporterContacts = issue.ReporterId.HasValue
                ? await _context.ContactRelation.AsNoTracking().Where(x => x.PersonId == issue.ReporterId).Select(x => x.Contact).ToListAsync()
                : new List<ContactEF>();
            var organizationContacts = issue.ReporterOrganizationId.HasValue
                ? await _context.ContactRelation.AsNoTracking().Where(x => x.OrganizationId == issue.ReporterOrganizationId).Select(x => x.Contact).ToListAsync()
                : new List<ContactEF>();
            // These are the reporter's organization memberships. The manager's name is DisplayName
            // if present, else first and last name joined by a space.
            var reporterOrganizations = issue.ReporterId.HasValue
                ? await _context.OrganizationPerson.AsNoTracking().Where(x => x.PersonId == issue.ReporterId)
                    .Select(x => new OrganizationPersonIssueWidgetDto
                    {
                        OrganizationName = x.Organization != null ? x.Organization.Name : null,
                        OrganizationalStructureName = x.OrganizationalStructure != null ? x.OrganizationalStructure.Name : null,
                        JobTitle = x.JobTitle,
                        Department = x.Department,
                        Location = x.Location,
                        Company = x.Company,
                        CostCenter = x.CostCenter,
                        ManagerId = x.ManagerId,
                        ManagerFullName = x.Manager != null ? (x.Manager.DisplayName ?? x.Manager.FirstName + " " + x.Manager.LastName) : null
                    }).ToListAsync()
                : new List<OrganizationPersonIssueWidgetDto>();
            // FirstOrDefaultAsync without ordering: a reporter with several logins gets one of
            // them, and which one is not determined by the query.
            var reporterLogin = issue.ReporterId.HasValue
                ? await _context.UserIdentityLogin.AsNoTracking().Where(x => x.UserIdentity.PersonId == issue.ReporterId).Select(x => x.UserLogin.Username).FirstOrDefaultAsync()
                : null;

            // Being a static local function, it cannot capture the method's locals; it maps a
            // contact entity into the widget contact DTO.
            static ContactIssueWidgetDto ToContact(ContactEF c) => new()
            {
                Id = c.Id,
                Name = c.Name,
                EmailAddress = c.EmailAddress,
                MobilePhone = c.MobilePhone,
                StationaryPhone = c.StationaryPhone
            };

            result.IssueId = issue.Id;
            result.IssueTypeCode = issue.IssueType?.SystemTypeCode;
            // An issue counts as active only when none of the closed, canceled and removed dates
            // is set. GetIssueBlockWidget and GetIssueAttributeWidget apply the same rule.
            result.IssueIsActive = issue.ClosedDate == null && issue.CanceledDate == null && issue.RemovedDate == null;

            result.ReporterId = issue.ReporterId;
            result.ReporterFullName = issue.Reporter?.FullName;
            result.ReporterEmail = issue.ReporterEmail;
            result.ReporterUserLogin = reporterLogin;
            // Blank addresses are dropped and duplicates removed before joining with ", ". For
            // example, contact emails "A", "", "A", "B" become "A, B".
            result.ReporterEmailAddress = string.Join(", ", reporterContacts.Select(x => x.EmailAddress).Where(x => !string.IsNullOrWhiteSpace(x)).Distinct());
            // The issue's own ReporterPhoneNumber comes first, then the mobile and stationary
            // number of each contact; blanks and repeats are removed. For example, issue phone
            // "1", contact mobile "2" and another contact mobile "1" give each of "1" and "2"
            // once.
            result.ReporterPhoneNumbers = string.Join(", ", new[] { issue.ReporterPhoneNumber }.Concat(reporterContacts.SelectMany(x => new[] { x.MobilePhone, x.StationaryPhone })).Where(x => !string.IsNullOrWhiteSpace(x)).Distinct());
            // Each contact's street, zip code and city are joined with spaces, skipping blank
            // parts. A contact with no parts yields "" and is filtered out by the Length check,
            // and identical addresses appear once.
            result.ReporterAddress = string.Join(", ", reporterContacts.Select(x => string.Join(" ", new[] { x.AddressStreet, x.AddressZipCode, x.AddressCity }.Where(p => !string.IsNullOrWhiteSpace(p)))).Where(x => x.Length > 0).Distinct());
            result.ReporterOrganizationPersons = reporterOrganizations;
            result.ReporterLocationStructureName = issue.ReporterLocationStructure?.Name;
            result.ReporterLocationStructureFullPathName = issue.ReporterLocationStructure?.FullPathName;
            // The location structure address uses the same space join. It is null when there is no
            // structure and "" when the structure has no address parts.
            result.ReporterLocationStructureAddress = issue.ReporterLocationStructure == null ? null
                : string.Join(" ", new[] { issue.ReporterLocationStructure.AddressStreet, issue.ReporterLocationStructure.AddressZipCode, issue.ReporterLocationStructure.AddressCity }.Where(p => !string.IsNullOrWhiteSpace(p)));
            result.ReporterOrganizationalStructureName = issue.ReporterOrganizationalStructure?.Name;
            result.ReporterOrganizationalStructureFullPathName = issue.ReporterOrganizationalStructure?.FullPathName;
            // Both lists come from the same query: the first keeps only contacts not marked
            // Disabled, the second keeps all of them.
            result.ReporterOrganizationContacts = organizationContacts.Where(x => !x.Disabled).Select(ToContact).ToList();
            result.ReporterOrganizationAllContacts = organizationContacts.Select(ToContact).ToList();
            result.ReporterOrganizationId = issue.ReporterOrganizationId;
            result.ReporterOrganizationName = issue.ReporterOrganization?.Name;
            result.ReporterCompany = issue.ReporterCompany;

            result.JiraTransferredById = issue.JiraTransferredById;
            result.JiraTransferredByFullName = issue.JiraTransferredBy?.FullName;

            result.ServiceRecipientId = issue.ServiceRecipientId;
            result.ServiceRecipientFullName = issue.ServiceRecipient?.FullName;
            result.ServiceRecipientLocationStructureFullPath = issue.ServiceRecipientLocationStructure?.FullPathName;
            // The recipient's contacts are queried only when a recipient exists; otherwise the
            // email and phone fields keep their defaults.
            if (issue.ServiceRecipientId.HasValue)
            {
                var recipientContacts = await _context.ContactRelation.AsNoTracking().Where(x => x.PersonId == issue.ServiceRecipientId).Select(x => x.Contact).ToListAsync();
                // The email is the first non-blank one. For the phone, each contact's mobile
                // number is tried before its stationary number, in contact order.
                result.ServiceRecipientEmail = recipientContacts.Select(x => x.EmailAddress).FirstOrDefault(x => !string.IsNullOrWhiteSpace(x));
                result.ServiceRecipientPhoneNumber = recipientContacts.SelectMany(x => new[] { x.MobilePhone, x.StationaryPhone }).FirstOrDefault(x => !string.IsNullOrWhiteSpace(x));
            }

            result.ReporterUserGroupId = issue.ReporterUserGroupId;
            result.ReporterUserGroupName = issue.ReporterUserGroup?.Name;
            // This is the TranslationText fallback written inline: the user's language first, then
            // the first entry, then null.
            result.CommunicationChannelName = issue.CommunicationChannel?.Name?.Entries?.FirstOrDefault(x => x.LanguageCode == language)?.Text
                ?? issue.CommunicationChannel?.Name?.Entries?.FirstOrDefault()?.Text;

            result.AuthorId = issue.AuthorId;
            result.AuthorFullName = issue.Author?.FullName;
            result.AuthorEmail = issue.AuthorEmail;
            result.AuthorAgentId = issue.AuthorAgentId;
            result.AuthorAgentName = issue.AuthorAgent?.Name;
            result.AuthorAgentNetworkName = issue.AuthorAgent?.NetworkName;
            result.AuthorAgentAssetId = issue.AuthorAgent?.AssetId;
            result.AuthorIPAddress = issue.AuthorIPAddress;

            // Persons related as assignee, observer or JiraAssignee are left out, while relations
            // without a context are kept. Grouping by PersonId lists a person related twice only
            // once, named from the first row. That name is DisplayName, else first and last name
            // trimmed: with FirstName null and LastName "X", the concatenation " X" trims to "X".
            var skippedPersonContexts = new[] { IssuePersonRelationContextCode.Assignee, IssuePersonRelationContextCode.Observer, IssuePersonRelationContextCode.JiraAssignee };
            result.RelatedPersons = relations
                .Where(x => x.PersonId.HasValue && !(x.ContextCode.HasValue && skippedPersonContexts.Contains(x.ContextCode.Value)))
                .GroupBy(x => x.PersonId!.Value)
                .Select(g => new PersonIssueWidgetDto
                {
                    Id = g.Key,
                    FullName = g.First().PersonDisplayName ?? (g.First().PersonFirstName + " " + g.First().PersonLastName).Trim()
                })
                .ToList();

            result.AssigneeGroupId = issue.AssigneeGroupId;
            result.AssigneeGroupName = issue.AssigneeGroup?.Name;
            // Only group relations whose context code is ObserverGroup count, and grouping by
            // UserGroupId lists each group once with the name from its first row.
            result.ObserverGroups = relations
                .Where(x => x.UserGroupId.HasValue && x.ContextCode == IssueUserGroupRelationContextCode.ObserverGroup)
                .GroupBy(x => x.UserGroupId!.Value)
                .Select(g => new UserGroupWidgetDto { Id = g.Key, Name = g.First().UserGroupName })
                .ToList();

            // The recipient mail fields are copied exactly as stored on the issue.
            result.RecipientMails = issue.RecipientMails;
            result.RecipientMailsBcc = issue.RecipientMailsBcc;
            result.RecipientMailsCc = issue.RecipientMailsCc;

            return new DataAccessResult<IssueWidgetPersonBlockDto>(result);
        }

        /// <summary>
        /// The entry of the translation in the given language, else its first entry.
        /// </summary>
        private static string? TranslationText(Entities.Models.Translations.TranslationEF? translation, LanguageCode language)
            => translation?.Entries?.FirstOrDefault(x => x.LanguageCode == language)?.Text ?? translation?.Entries?.FirstOrDefault()?.Text;

        /// <summary>
        /// The main block of the issue details: subject, category, status, priority, impact,
        /// urgency, dates, tags and the Jira counterparts.
        /// </summary>
        public async Task<IssueWidgetBlockDto> GetIssueBlockWidget(GetIssueBlockWidgetQuery dataQuery)
        {
            Guid issueId = dataQuery.IssueId;
            var language = _context.UserLanguage;

            // Each lookup is included down to its translation entries so TranslationText can
            // choose the user's language. Tags are included with their Tag so titles and colors
            // are available.
            var issue = await _context.Issue.AsNoTracking()
                .Include(x => x.IssueCategory).ThenInclude(x => x.FullPathName).ThenInclude(x => x.Entries)
                .Include(x => x.IssueStatus).ThenInclude(x => x.Name).ThenInclude(x => x.Entries)
                .Include(x => x.IssuePriority).ThenInclude(x => x.Name).ThenInclude(x => x.Entries)
                .Include(x => x.IssueImpact).ThenInclude(x => x.Name).ThenInclude(x => x.Entries)
                .Include(x => x.IssueUrgency).ThenInclude(x => x.Name).ThenInclude(x => x.Entries)
                .Include(x => x.JiraIssueStatus).ThenInclude(x => x.Name).ThenInclude(x => x.Entries)
                .Include(x => x.JiraIssuePriority).ThenInclude(x => x.Name).ThenInclude(x => x.Entries)
                .Include(x => x.Tags).ThenInclude(x => x.Tag)
                .FirstOrDefaultAsync(x => x.Id == issueId);

            // Unlike the person widget, a missing issue gives null here, so callers must check the
            // result.
            if (issue == null)
            {
                return null;
            }

            // Ids are copied even when the referenced row is missing; only the matching name is
            // null in that case. Tag links whose Tag is null are skipped. JiraIssueKey is filled
            // from the JiraIssueId column.
            return new IssueWidgetBlockDto
            {
                IssueId = issue.Id,
                IssueTypeId = issue.IssueTypeId,
                Subject = issue.Subject,
                IssueCategoryId = issue.IssueCategoryId,
                IssueCategoryFullPathName = TranslationText(issue.IssueCategory?.FullPathName, language),
                IssueStatusId = issue.IssueStatusId,
                IssueStatusName = TranslationText(issue.IssueStatus?.Name, language),
                JiraIssueStatusId = issue.JiraIssueStatusId,
                JiraIssueStatusName = TranslationText(issue.JiraIssueStatus?.Name, language),
                IssuePriorityId = issue.IssuePriorityId,
                IssuePriorityName = TranslationText(issue.IssuePriority?.Name, language),
                JiraIssuePriorityId = issue.JiraIssuePriorityId,
                JiraIssuePriorityName = TranslationText(issue.JiraIssuePriority?.Name, language),
                JiraIssueKey = issue.JiraIssueId,
                IssueImpactId = issue.IssueImpactId,
                IssueImpactName = TranslationText(issue.IssueImpact?.Name, language),
                IssueUrgencyId = issue.IssueUrgencyId,
                IssueUrgencyName = TranslationText(issue.IssueUrgency?.Name, language),
                IssueCreatedDate = issue.CreatedDate,
                IssueDueDate = issue.DueDate,
                IssueDueDateSLA = issue.DueDateSLA,
                IssueSuspendedToDate = issue.SuspendedToDate,
                IssueClosedDate = issue.ClosedDate,
                Tags = issue.Tags?.Where(x => x.Tag != null).Select(x => new Web.DTO.Core.Tags.TagDto { Id = x.Tag.Id, Title = x.Tag.Title, Color = x.Tag.Color }).ToList(),
                IsActive = issue.ClosedDate == null && issue.CanceledDate == null && issue.RemovedDate == null,
                IssueChangeNumber = issue.ChangeNumber
            };
        }

        /// <summary>
        /// Time spent in each status of the issue, with each status' share.
        /// </summary>
        public Task<IssueStatusStatisticViewWidgetDto> GetIssueStatusStatisticViewWidgetData(GetIssueStatusStatisticViewWidgetDataQuery dataQuery)
            => GetIssueStatusStatisticViewWidgetDataAsync(dataQuery);

        /// <summary>
        /// Label and display text of each attribute value of the issue, in attribute order.
        /// </summary>
        public async Task<List<AttributeDisplayValueDto>> GetIssueAttributeDisplayValues(Guid issueId)
        {
            // The issue's attribute value rows are sorted by each row's own OrderIndex. The
            // definition label entries and the dictionary value are loaded because
            // ToAttributeDisplayValue reads both.
            var values = await _context.IssueAttributeValue.AsNoTracking()
                .Where(x => x.ParentId == issueId)
                .Include(x => x.DictionaryValue)
                .Include(x => x.Definition).ThenInclude(x => x.Label).ThenInclude(x => x.Entries)
                .OrderBy(x => x.OrderIndex)
                .ToListAsync();

            // The data type is taken from each value row, not from its definition, so that row's
            // type decides which typed column is shown.
            return values.Select(x => ToAttributeDisplayValue(x.Definition, x.DataType, x.BitValue, x.DateTimeValue, x.NumericValue, x.DecimalValue, x.StringValue, x.DictionaryValue)).ToList();
        }

        /// <summary>
        /// Label and display text of each attribute value of the issue relation, in attribute order.
        /// </summary>
        public async Task<List<AttributeDisplayValueDto>> GetIssueRelationAttributeDisplayValues(Guid relationId)
        {
            // This has the same shape as GetIssueAttributeDisplayValues but reads relation
            // attribute values keyed by the relation id.
            var values = await _context.IssueRelationAttributeValue.AsNoTracking()
                .Where(x => x.ParentId == relationId)
                .Include(x => x.DictionaryValue)
                .Include(x => x.Definition).ThenInclude(x => x.Label).ThenInclude(x => x.Entries)
                .OrderBy(x => x.OrderIndex)
                .ToListAsync();

            return values.Select(x => ToAttributeDisplayValue(x.Definition, x.DataType, x.BitValue, x.DateTimeValue, x.NumericValue, x.DecimalValue, x.StringValue, x.DictionaryValue)).ToList();
        }

        /// <summary>
        /// Compares the access permissions the issue asks for with what the configuration items
        /// hold now: each configuration item related to the issue (a new permission, or a change
        /// of an existing one) with its requested relation attribute values beside the item's
        /// current values of the same attributes.
        /// </summary>
        public async Task<AccessPermissionCompareDto> Compare(Guid issueId)
        {
            // Only configuration-item relations are loaded, with two sides: the item's current
            // attribute values and the relation's requested values with their definitions.
            // AsSplitQuery sends these collection includes as separate SQL queries, so the two
            // collections do not multiply each other's rows.
            var relations = await _context.IssueRelation.AsNoTracking()
                .Where(x => x.IssueId == issueId && x.ConfigurationItemId != null)
                .Include(x => x.ConfigurationItem).ThenInclude(x => x.AttributeValues).ThenInclude(x => x.DictionaryValue)
                .Include(x => x.AttributeValues).ThenInclude(x => x.DictionaryValue)
                .Include(x => x.AttributeValues).ThenInclude(x => x.Definition).ThenInclude(x => x.Label).ThenInclude(x => x.Entries)
                .AsSplitQuery()
                .ToListAsync();

            var result = new AccessPermissionCompareDto { ConfigurationItems = [] };
            foreach (var relation in relations)
            {
                // A missing item, or one without values, gives an empty list, so every requested
                // value of that relation is reported as Added.
                var currentValues = relation.ConfigurationItem?.AttributeValues ?? [];
                // Requested values are shown in OrderIndex order, and a null collection is treated
                // as empty.
                var values = (relation.AttributeValues ?? []).OrderBy(v => v.OrderIndex).Select(v =>
                {
                    var display = ToAttributeDisplayValue(v.Definition, v.DataType, v.BitValue, v.DateTimeValue, v.NumericValue, v.DecimalValue, v.StringValue, v.DictionaryValue);
                    // The current value is matched by DefinitionId; if the item holds several
                    // values for one definition, the first one is used.
                    var current = currentValues.FirstOrDefault(c => c.DefinitionId == v.DefinitionId);
                    // The current value is rendered with the requested value's definition but with
                    // its own data type and columns, so the comparison below is between two
                    // display strings.
                    var currentText = current == null ? null : ToAttributeDisplayValue(v.Definition, current.DataType, current.BitValue, current.DateTimeValue, current.NumericValue, current.DecimalValue, current.StringValue, current.DictionaryValue).Value;

                    // The value status is Added when the item has no value for the definition,
                    // NoChange when the two display strings are equal, and Modified otherwise.
                    // Since date-times are shown as "yyyy-MM-dd HH:mm", stored times of 10:15:20
                    // and 10:15:50 on the same day compare as NoChange.
                    return new AccessPermissionCompareCIAttributeValueDto
                    {
                        DefinitionId = v.DefinitionId,
                        AttributeName = display.AttributeName,
                        Label = display.Label,
                        Value = display.Value,
                        CurrentRelationValue = currentText,
                        ChangeStatus = current == null ? AccessPermissinoStatus.Added
                            : currentText == display.Value ? AccessPermissinoStatus.NoChange
                            : AccessPermissinoStatus.Modified
                    };
                }).ToList();

                // The item-level status depends first on ExistingAccessPermissionRelation. A
                // relation without that flag is Added whatever its values say. A flagged relation
                // is NoChange only when every value is NoChange; All on an empty list is true, so
                // a flagged relation with no requested values is NoChange. Anything else,
                // including a single Added value, makes it Modified. The ! on ConfigurationItemId
                // holds because the query kept only rows where it is set.
                result.ConfigurationItems.Add(new AccessPermissionCompareCIDto
                {
                    ConfigurationItemId = relation.ConfigurationItemId!.Value,
                    ConfigurationItemName = relation.ConfigurationItem?.Name,
                    AttributeValues = values,
                    ChangeStatus = !relation.ExistingAccessPermissionRelation ? AccessPermissinoStatus.Added
                        : values.All(x => x.ChangeStatus == AccessPermissinoStatus.NoChange) ? AccessPermissinoStatus.NoChange
                        : AccessPermissinoStatus.Modified
                });
            }

            return result;
        }

        /// <summary>
        /// This is the one place that turns typed attribute columns into text. The data type picks
        /// the column: Bit gives "True" or "False", and DateTime uses the fixed "yyyy-MM-dd HH:mm"
        /// pattern. Numeric and Decimal use the invariant culture, so 1234.5 is always "1234.5".
        /// Both dictionary types prefer FullPathValue over Value, and every other type shows the
        /// string column. An empty column gives "".
        /// </summary>
        private AttributeDisplayValueDto ToAttributeDisplayValue(AttributeDefinitionEF definition, AttributeDataType dataType, bool? bitValue, DateTime? dateTimeValue, double? numericValue, decimal? decimalValue, string? stringValue, Entities.Models.Dictionaries.DictionaryValueEF? dictionaryValue)
        {
            string? value = dataType switch
            {
                AttributeDataType.Bit => bitValue?.ToString(),
                AttributeDataType.DateTime => dateTimeValue?.ToString("yyyy-MM-dd HH:mm"),
                AttributeDataType.Numeric => numericValue?.ToString(System.Globalization.CultureInfo.InvariantCulture),
                AttributeDataType.Decimal => decimalValue?.ToString(System.Globalization.CultureInfo.InvariantCulture),
                AttributeDataType.DictionaryReference or AttributeDataType.DictionaryValue => dictionaryValue?.FullPathValue ?? dictionaryValue?.Value,
                _ => stringValue
            };

            // The label is the definition's translation in the user's language, then its first
            // entry, then the definition Name. A null definition leaves both name and label null.
            return new AttributeDisplayValueDto
            {
                AttributeName = definition?.Name,
                Label = TranslationText(definition?.Label, _context.UserLanguage) ?? definition?.Name,
                Value = value ?? string.Empty
            };
        }

        /// <summary>
        /// Protocol rows of the issues (their own fields and the names of what they point to);
        /// comments, work logs, history and the rest are filled by the protocol builder.
        /// </summary>
        public async Task<List<IssueProtocolDto>> GetIssueProtocolList(List<Guid> issueIds, int? top = null)
        {
            // Loads the issues whose ids are listed, ordered by CreatedDate, with every lookup and
            // translation the protocol row names need. Contains becomes an SQL IN list, and
            // AsSplitQuery keeps the many includes from multiplying rows.
            var language = _context.UserLanguage;
            IQueryable<IssueEF> query = _context.Issue.AsNoTracking()
                .Where(x => issueIds.Contains(x.Id))
                .Include(x => x.IssueCategory).ThenInclude(x => x.Name).ThenInclude(x => x.Entries)
                .Include(x => x.IssueCategory).ThenInclude(x => x.FullPathName).ThenInclude(x => x.Entries)
                .Include(x => x.IssueImpact).ThenInclude(x => x.Name).ThenInclude(x => x.Entries)
                .Include(x => x.IssueUrgency).ThenInclude(x => x.Name).ThenInclude(x => x.Entries)
                .Include(x => x.IssueStatus).ThenInclude(x => x.Name).ThenInclude(x => x.Entries)
                .Include(x => x.IssuePriority).ThenInclude(x => x.Name).ThenInclude(x => x.Entries)
                .Include(x => x.CommunicationChannel).ThenInclude(x => x.Name).ThenInclude(x => x.Entries)
                .Include(x => x.Reporter).ThenInclude(x => x.OrganizationPerson)
                .Include(x => x.Author)
                .Include(x => x.ReporterOrganization)
                .Include(x => x.ReporterOrganizationalStructure)
                .Include(x => x.ReporterLocationStructure)
                .Include(x => x.AssigneeGroup)
                .AsSplitQuery()
                .OrderBy(x => x.CreatedDate);
            // Take is applied after OrderBy, so top keeps the earliest-created issues, and a null
            // top keeps all of them.
            if (top.HasValue)
            {
                query = query.Take(top.Value);
            }
            var issues = await query.ToListAsync();

            // Assignees are fetched for the issues actually loaded, after any Take, in one query
            // covering all of them rather than one per issue.
            var ids = issues.Select(x => x.Id).ToList();
            var assignees = await _context.IssueRelation.AsNoTracking()
                .Where(x => x.IssueId.HasValue && ids.Contains(x.IssueId.Value) && x.PersonId != null && x.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee)
                .Select(x => new { IssueId = x.IssueId!.Value, x.Person.DisplayName, x.Person.FirstName, x.Person.LastName })
                .ToListAsync();

            // The regex "<.*?>" removes every shortest run from "<" to the next ">", so "<p>Hi
            // <b>there</b></p>" becomes "Hi there", while entities such as "&amp;" are left as
            // written. ReporterJobTitle is "" when there is no reporter but null when the reporter
            // has no membership. Assignee names are joined with "," and no space, each being
            // DisplayName or "First Last".
            return issues.Select(x => new IssueProtocolDto
            {
                Id = x.Id,
                Number = x.Number,
                Subject = x.Subject,
                Description = x.Description is not null ? System.Text.RegularExpressions.Regex.Replace(x.Description, "<.*?>", string.Empty) : null,
                DescriptionPlainText = x.DescriptionPlainText,
                CreatedDate = x.CreatedDate,
                DueDate = x.DueDate,
                ClosedDate = x.ClosedDate,
                IssueCategoryName = TranslationText(x.IssueCategory?.Name, language),
                IssueCategoryFullPathName = TranslationText(x.IssueCategory?.FullPathName, language),
                IssueImpactName = TranslationText(x.IssueImpact?.Name, language),
                IssueUrgencyName = TranslationText(x.IssueUrgency?.Name, language),
                IssueStatusName = TranslationText(x.IssueStatus?.Name, language),
                IssuePriorityName = TranslationText(x.IssuePriority?.Name, language),
                ReporterFullName = x.Reporter?.FullName,
                ReporterUserLogins = x.Reporter?.UserLogins,
                ReporterJobTitle = x.Reporter is not null ? x.Reporter.OrganizationPerson?.Select(o => o.JobTitle).FirstOrDefault() : "",
                AuthorFullName = x.Author?.FullName,
                ReporterOrganizationName = x.ReporterOrganization?.Name,
                ReporterOrganizationAddressCity = x.ReporterOrganization?.AddressCity,
                ReporterOrganizationAddressStreet = x.ReporterOrganization?.AddressStreet,
                ReporterOrganizationAddressZipCode = x.ReporterOrganization?.AddressZipCode,
                AssigneeGroupName = x.AssigneeGroup?.Name,
                CommunicationChannelName = TranslationText(x.CommunicationChannel?.Name, language),
                AutoNumber = x.AutoNumber,
                ConfirmationDate = x.ConfirmationDate,
                ReporterDepartment = x.ReporterDepartment,
                ReporterLocation = x.ReporterLocation,
                ReporterOrganizationalStructureName = x.ReporterOrganizationalStructure?.Name,
                ReporterOrganizationalStructureFullPathName = x.ReporterOrganizationalStructure?.FullPathName,
                ReporterLocationStructureName = x.ReporterLocationStructure?.Name,
                ReporterLocationStructureFullPathName = x.ReporterLocationStructure?.FullPathName,
                ReporterLocationStructureAddressCity = x.ReporterLocationStructure?.AddressCity,
                ReporterLocationStructureAddressStreet = x.ReporterLocationStructure?.AddressStreet,
                ReporterLocationStructureAddressZipCode = x.ReporterLocationStructure?.AddressZipCode,
                ReporterEmail = x.ReporterEmail,
                ReporterPhoneNumber = x.ReporterPhoneNumber,
                AuthorEmail = x.AuthorEmail,
                IssueReservationTo = x.IssueReservationTo,
                IssueReservationFrom = x.IssueReservationFrom,
                IssueReservationDate = x.IssueReservationDate,
                IssueAllDayReservation = x.IssueAllDayReservation,
                PlannedChangeDate = x.PlannedChangeDate,
                ArchivedDate = x.ArchivedDate,
                AssigneePersonNames = string.Join(",", assignees.Where(a => a.IssueId == x.Id).Select(a => a.DisplayName ?? $"{a.FirstName} {a.LastName}")),
                ConfigurationItems = [],
                AttributeValues = []
            }).ToList();
        }

        /// <summary>
        /// Access permissions granted through the issue: the configuration items related to it as
        /// access permission relations, grouped by relation context, with their relation attribute
        /// values.
        /// </summary>
        public async Task<IssueAccessPermisssionListWidgetDataDto> GetIssueAccessPermisssionListWidgetData(Guid issueId, bool withIssueCustomAttributes)
        {
            // The reporter and service recipient are included because their names go straight into
            // the widget header.
            var issue = await _context.Issue.AsNoTracking()
                .Include(x => x.Reporter)
                .Include(x => x.ServiceRecipient)
                .FirstOrDefaultAsync(x => x.Id == issueId);

            // Header fields are filled before the null check, so an unknown issue returns a DTO
            // with null header fields and Relations left unassigned.
            var data = new IssueAccessPermisssionListWidgetDataDto
            {
                ReporterId = issue?.ReporterId,
                ReporterName = issue?.Reporter?.FullName,
                ServiceRecipientId = issue?.ServiceRecipientId,
                ServiceRecipientName = issue?.ServiceRecipient?.FullName
            };
            if (issue == null)
            {
                return data;
            }

            // Only configuration-item relations flagged as access-permission relations are listed.
            // CIType is included for the item icons, and the attribute definitions for their
            // labels.
            var relations = await _context.IssueRelation.AsNoTracking()
                .Where(x => x.IssueId == issueId && x.ConfigurationItemId != null && x.ExistingAccessPermissionRelation)
                .Include(x => x.IssueRelationContext)
                .Include(x => x.ConfigurationItem).ThenInclude(x => x.CIType)
                .Include(x => x.AttributeValues).ThenInclude(x => x.DictionaryValue)
                .Include(x => x.AttributeValues).ThenInclude(x => x.Definition).ThenInclude(x => x.Label).ThenInclude(x => x.Entries)
                .AsSplitQuery()
                .ToListAsync();

            // Relations are grouped by context id, with relations that have no context collected
            // under Guid.Empty; that group's name is null. Each group takes its name from its
            // first relation. Item attribute values are shown in OrderIndex order through
            // ToAttributeDisplayValue, and Approvals always starts empty.
            data.Relations = relations
                .GroupBy(x => x.IssueRelationContextId ?? Guid.Empty)
                .Select(g => new IssueAccessPermisssionRelationDto
                {
                    RelationId = g.Key,
                    RelationName = g.First().IssueRelationContext?.Name,
                    Items = g.Select(r => new IssueAccessPermisssionItemDto
                    {
                        Id = r.ConfigurationItem.Id,
                        Name = r.ConfigurationItem.Name,
                        Description = r.ConfigurationItem.Description,
                        Icon = r.ConfigurationItem.CIType?.Icon,
                        IconFileResourceId = r.ConfigurationItem.CIType?.IconFileResourceId,
                        AttributeValues = (r.AttributeValues ?? []).OrderBy(v => v.OrderIndex)
                            .Select(v => ToAttributeDisplayValue(v.Definition, v.DataType, v.BitValue, v.DateTimeValue, v.NumericValue, v.DecimalValue, v.StringValue, v.DictionaryValue)).ToList(),
                        Approvals = []
                    }).ToList()
                })
                .ToList();

            return data;
        }

        /// <summary>
        /// The issue's attribute values, in attribute order, as label and display text.
        /// </summary>
        public async Task<DataAccessResult<IssueWidgetAttributeDto>> GetIssueAttributeWidget(Guid issueId, bool? isAgent)
        {
            // Only the id and the three status dates are projected, enough for the existence check
            // and the active flag without loading the whole issue.
            var issue = await _context.Issue.AsNoTracking()
                .Where(x => x.Id == issueId)
                .Select(x => new { x.Id, x.ClosedDate, x.CanceledDate, x.RemovedDate })
                .FirstOrDefaultAsync();

            var result = new IssueWidgetAttributeDto();
            // An unknown issue yields an empty DTO wrapped in DataAccessResult, and no attribute
            // query is run.
            if (issue == null)
            {
                return new DataAccessResult<IssueWidgetAttributeDto>(result);
            }

            // This is the same query as GetIssueAttributeDisplayValues: the issue's attribute rows
            // in OrderIndex order, with the dictionary value and label entries that
            // ToAttributeDisplayValue needs.
            var values = await _context.IssueAttributeValue.AsNoTracking()
                .Where(x => x.ParentId == issueId)
                .Include(x => x.DictionaryValue)
                .Include(x => x.Definition).ThenInclude(x => x.Label).ThenInclude(x => x.Entries)
                .OrderBy(x => x.OrderIndex)
                .ToListAsync();

            result.Id = issue.Id;
            result.IsActive = issue.ClosedDate == null && issue.CanceledDate == null && issue.RemovedDate == null;
            // Each row keeps its own OrderIndex and DataType, its display template comes from the
            // definition, and Conditions always starts as an empty list.
            result.Attributes = values.Select(x =>
            {
                var display = ToAttributeDisplayValue(x.Definition, x.DataType, x.BitValue, x.DateTimeValue, x.NumericValue, x.DecimalValue, x.StringValue, x.DictionaryValue);
                return new IssueWidgetAttributeValueDto
                {
                    Label = display.Label,
                    Value = display.Value,
                    ValueDisplayTemplate = x.Definition?.ValueDisplayTemplate,
                    OrderIndex = x.OrderIndex,
                    DataType = x.DataType,
                    Conditions = []
                };
            }).ToList();

            return new DataAccessResult<IssueWidgetAttributeDto>(result);
        }
    }

}
