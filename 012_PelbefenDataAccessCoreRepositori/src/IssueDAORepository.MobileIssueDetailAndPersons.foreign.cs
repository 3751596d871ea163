using System;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.DataAccess.Entities.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using LinqKit;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.HelpDesk.IssueType;
using Pelbefen.Domain.Entities.Core;
using Kendo.Mvc.Extensions;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.DataAccess.Core.Services;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueRelation;
using Newtonsoft.Json;

namespace Pelbefen.DataAccess.Core.Repositories;
public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
{
    public async Task<DataAccessResult<IssueMobileDto>> GetMobileIssueDetailAsync(Guid issueId)
    {
        // Do everything in the filter, no need for a transaction.
        var issueFilter = new IssueFilter { Id = [ issueId ], IncludeCollections = [ IssueFilter.Collection.Files, IssueFilter.Collection.IssueRelation, IssueFilter.Collection.IssueSubType, IssueFilter.Collection.IssueSubType_IssueType ] };
        var issueMobileResult = await GetSingleMappedAsync(issueFilter, m => m.Map<IssueMobileDto>());

        return issueMobileResult;
    }

    /// <summary>
    /// Looks up the issue's Number, then resolves the organisation name by that number. Returns an
    /// empty string when the issue is missing or its Number is null, empty or whitespace.
    /// </summary>
    public async Task<string> GetIssueLatestActiveAssignedOrganizationName(Guid issueId, LanguageCode languageCode)
    {
#nullable enable
        // Only the Number column is selected, so no full issue entity is loaded for this lookup.
        var organizationAssignee = await
            GetEntityRepository()
            .Where(x => x.Id == issueId)
            .Select(x => x.Number)
            .FirstOrDefaultAsync();

        // A whitespace-only Number counts as absent, so no lookup is made by number.
        if (!string.IsNullOrWhiteSpace(organizationAssignee))
        {
            var name = await GetIssueLatestActiveAssignedOrganizationNameByIssueNumber(organizationAssignee);
            return name;
        }

        return string.Empty;
#nullable disable
    }

    /// <summary>
    /// Builds the person widget for an issue. It fills the handler, the handler's organisation and
    /// contacts, the team and its manager, and, when Requester is set, the requester, the latest
    /// change-request status and the completed notes. Each part is filled only when the data it
    /// depends on is found. A missing part stays at the DTO's default and is never reported as an
    /// error.
    /// </summary>
    public async Task<DataAccessResult<IssueWidgetPersonBlockDto>> GetIssuePersons(GetIssuePersonsWidgetQuery dataQuery)
    {
        var issue = await GetByIdMappedAsync(dataQuery.IssueId, s =>
        s.ProjectTo<IssueWidgetPersonBlockDto>());


        // When the issue can't be loaded, the failed result is returned as it is and nothing else
        // is queried.
        if (issue.SuccessState == DataAccessResult.ResultState.Success)
        {
            var organizationAssigneeId = await GetIssueLatestActiveAssignedOrganizationIdByIssueId(dataQuery.IssueId);
            var changeRequestHandlerStatusCode = dataQuery.LanguageCode.GetChangeRequestHandlerStatusCode();

            // With no assigned organisation, none of the persons are filled, not even the
            // requester. The whole rest of the method sits inside this block.
            if (organizationAssigneeId != null)
            {
                // Check if there is a handler for this issue.
                var issueHandler = await GetByOrganizationAndIssueId(organizationAssigneeId.Value, dataQuery.IssueId);
                // The handler's contact supplies the handler name, the TeamId used for the team
                // lookup below, and the company used for the organisation block.
                if (issueHandler.SuccessState == DataAccessResult.ResultState.Success)
                {

                    var contact = await _context.Contact.GetSingleOrDefaultAsync(a => a.Id == issueHandler.ResultingObject.ContactId);
                    if (contact.SuccessState == DataAccessResult.ResultState.Success)
                    {
                        // A DisplayName that is empty or exactly one space falls back to
                        // "FirstName LastName". Two nulls give " ". The same rule is repeated for
                        // every person name further down.
                        issue.ResultingObject.HandledByName = contact.ResultingObject.DisplayName == " " || string.IsNullOrEmpty(contact.ResultingObject.DisplayName) ? contact.ResultingObject.FirstName + " " + contact.ResultingObject.LastName : contact.ResultingObject.DisplayName;

                        issue.ResultingObject.TeamId = issueHandler.ResultingObject.TeamId;
                        // The handler-change time is the handler record's CreatedAt, so it moves
                        // whenever a new handler record is made.
                        issue.ResultingObject.HandledByChangedAt = issueHandler.ResultingObject.CreatedAt;

                        // The organisation block is filled only when the handler's contact has a
                        // CompanyId. Otherwise Organization stays unset.
                        if (!string.IsNullOrEmpty(contact.ResultingObject.CompanyId))
                        {
                            var organization = await _context.Organization.GetByIdMappedAsNoTrackingAsync(contact.ResultingObject.CompanyId, org => org.ProjectTo<IssueWidgetOrganizationBlockDto>());
                            if (organization.SuccessState == DataAccessResult.ResultState.Success)
                            {
                                // This needs the org-person row for this contact in this company.
                                // It supplies the preferred location and localization.
                                var organizationPerson = await _context.OrganizationPerson.GetSingleMappedAsNoTrackingAsync(x => x.OrganizationId == contact.ResultingObject.CompanyId && x.ContactId == contact.ResultingObject.Id);

                                if (organizationPerson.SuccessState == DataAccessResult.ResultState.Success)
                                {
                                    // GeoLocationId is held as a string. A value that doesn't
                                    // parse as an int just skips the location lookup and leaves
                                    // PreferredLocation unset.
                                    if (int.TryParse(organizationPerson.ResultingObject.GeoLocationId, out var geoLocationId))
                                    {

                                        var preferredLocationStructure = await _context.LocationStructure.GetSingleAsNoTrackingAsync(geoLocationId);
                                        if (preferredLocationStructure.SuccessState == DataAccessResult.ResultState.Success)
                                        {
                                            organization.ResultingObject.PreferredLocation = preferredLocationStructure.ResultingObject.DisplayName;
                                        }
                                    }

                                    // PreferredLocalization is still set when the location lookup
                                    // fails or is skipped.
                                    organization.ResultingObject.PreferredLocalization = organizationPerson.ResultingObject.LocalizationCode.ToString();
                                }

                                var existingContacts = new List<Contact>();
                                // Contacts are looked up only through an authorized client that
                                // has the same business identifier as the organisation.
                                if (String.IsNullOrEmpty(organization.ResultingObject.BusinessIdentifier) == false)
                                {
                                    // The source name "Pelbefen" is compared in lowercase, so it
                                    // is lowercased here to match stored identities. Any other
                                    // source is used exactly as given.
                                    var authenticationSource = dataQuery.AuthenticationSource == "Pelbefen" ? "pelbefen" : dataQuery.AuthenticationSource;
                                    var pelbefenAuthorizedClient = _context.AuthorizedClient.GetFirst(x => x.BusinessIdentifier.Equals(organization.ResultingObject.BusinessIdentifier));

                                    if (pelbefenAuthorizedClient != null && !string.IsNullOrWhiteSpace(pelbefenAuthorizedClient.ClientRep))
                                    {
                                        // ClientRep holds JSON. Only its SocialSecurityNumber is
                                        // used, to find the matching identity for the chosen
                                        // authentication source.
                                        var contactAs = JsonConvert.DeserializeObject<IssueContactInfoDto>(pelbefenAuthorizedClient.ClientRep);
                                        if (!string.IsNullOrWhiteSpace(contactAs?.SocialSecurityNumber))
                                        {
                                            var identity = _context.Identity.GetFirst(x => x.SocialSecurityNumber.Equals(contactAs.SocialSecurityNumber)
                                           && x.AuthenticationSource.Equals(authenticationSource));

                                            // Matching contacts that aren't deleted are listed
                                            // newest first, so the first entry in Contacts is the
                                            // most recently created.
                                            existingContacts = _context.Contact.GetMany(x => x.Identity_Id != null
                                            && x.Identity_Id.Equals(identity.Id) && x.DeletedDate == null)
                                            .OrderByDescending(x => x.CreatedDate)
                                            .ToList();
                                        }
                                    }
                                }

                                if (existingContacts.Any())
                                {
                                    organization.ResultingObject.Contacts.AddRange(existingContacts.Select(contact =>
                                    {
                                        string displayName;

                                        // The fallback name uses only the first and last names
                                        // that aren't blank. For example, "Ann" and null give
                                        // "Ann", not "Ann ".
                                        if (!string.IsNullOrWhiteSpace(contact.DisplayName) && !contact.DisplayName.Equals(" "))
                                        {
                                            displayName = contact.DisplayName;
                                        }
                                        else
                                        {
                                            var name = new StringBuilder();
                                            if (!string.IsNullOrWhiteSpace(contact.FirstName) && !contact.FirstName.Equals(" "))
                                            {
                                                name.AppendWithSpace(contact.FirstName);
                                            }

                                            if (!string.IsNullOrWhiteSpace(contact.LastName) && !contact.LastName.Equals(" "))
                                            {
                                                name.AppendWithSpace(contact.LastName);
                                            }

                                            displayName = name.ToString();
                                        }

                                        return new IssueWidgetExistingContactDto
                                        {
                                            ContactId = contact.Id,
                                            ContactName = displayName,
                                            ContactEmail = contact.Email,
                                            ContactPhoneNumber = contact.PhoneNumber,
                                            ContactAddressStreetName = contact.AddressStreetName,
                                            ContactAddressStreetNumber = contact.AddressStreetNumber,
                                            ContactAddressZipcode = contact.AddressZipcode,
                                            ContactAddressCity = contact.AddressCity,
                                            ContactGeographicalIdentifier = contact.GeographicalIdentifier,
                                            ContactCreatedDate = contact.CreatedDate
                                        };
                                    }).ToList());
                                }

                                // Organization is assigned only when the organisation lookup
                                // succeeded. All the enrichment above goes into that same object.
                                issue.ResultingObject.Organization = organization.ResultingObject;
                            }

                        }
                    }
                }

                // Any failure while building the team is swallowed, and the widget then shows an
                // empty IssueTeamDto. This includes no team being found for TeamId.
                try
                {
                    var teamRoles = Enum.GetNames(typeof(IssueTeamRoles));
                    var team = await _context.OrganizationTeam.GetSingleMappedAsNoTrackingAsync(x => x.Id == issue.ResultingObject.TeamId, q => q.ProjectTo<IssueTeamDto>());
                    // Every person linked to the team is projected first. The next statement keeps
                    // only those holding the Member role on this team.
                    team.ResultingObject.Members = _context.OrganizationPersonTeam.Where(x => x.Team.ID == team.ResultingObject.Id).Select(x => new IssueTeamMembers
                    {
                        EmployeeId = x.OrganizationPerson.ID,
                        Contact = _context.OrganizationPerson.Where(y => y.Id == x.OrganizationPersonId).Select(contact => new IssueWidgetHandlerPersonBlockDto
                        {
                            ID = contact.Contact.Id,
                            Name = contact.Contact.DisplayName == " " ? contact.Contact.FirstName + " " + contact.Contact.LastName : contact.Contact.DisplayName,
                            Email = contact.Contact.Email,
                            HandledAd = contact.Contact.AssignedAdIdentifier,
                            Workphone = contact.WorkPhoneNumber,
                            Cellphone = contact.MobilePhoneNumber,
                            Shortcut = contact.Shortcut,
                            ExternalIdentifier = contact.ExternalIdentifier,
                            OrganizationIdentifier = contact.OrganizationId,
                            OrganizationName = _context.Organization.Where(y => y.Id == contact.OrganizationId).Select(x => x.Name).FirstOrDefault(),
                            OrganizationCountryCode = contact.LocalizationCode.ToString(),
                            OrganizationRegionCode = _context.LocationStructure.Where(y => y.ID == Convert.ToInt32(contact.GeoLocationId)).Select(x => x.Name).FirstOrDefault()
                        })
                        .FirstOrDefault(),
                        LastUpdated = _context.OrganizationPertornPosition.Where(x => x.TeamRole.DescriptionEnumNameID == (int)IssueTeamRoles.Leader && x.OrganizationPersonId == x.ID).Select(x => x.CreatedDate).FirstOrDefault()
                    }).ToList();
                    // Each filter check runs a separate query per member. An empty team gives an
                    // empty list.
                    team.ResultingObject.Members = team.ResultingObject.Members
                    .Where(x =>
                    _context.OrganizationPertornPosition
                        .Where(p => p.OrganizationPersonId == x.EmployeeId && p.OrganizationTeamId == team.ResultingObject.Id)
                        .Any(p => p.TeamRole.DescriptionEnumNameID == (int)IssueTeamRoles.Member)).ToList();

                    // The manager position is found by the name of the OrganizationManager
                    // position. Then the first position ID with that name is used, which may not
                    // be the enum's ID when names repeat.
                    var manager = _context.WorkPosition.Where(y => y.ID == (int)WorkPositionLevel.OrganizationManager).Select(x => x.Name).FirstOrDefault();
                    var orgManager = _context.WorkPosition.Where(y => y.Name == manager).ToList().Select(x => x.ID).FirstOrDefault();

                    // Only the first person in the manager position on this team is used. Manager
                    // is null when there is none.
                    team.ResultingObject.Manager = _context.OrganizationPertornPosition.Where(x => x.WorkPositionId == orgManager && x.OrganizationTeamId == team.ResultingObject.Id)
                        .Select(x => x.OrganizationPerson).Select(contact => new IssueWidgetHandlerPersonBlockDto
                        {
                            ID = contact.Contact.Id,
                            Name = contact.Contact.DisplayName == " " ? contact.Contact.FirstName + " " + contact.Contact.LastName : contact.Contact.DisplayName,
                            Email = contact.Contact.Email,
                            HandledAd = contact.Contact.AssignedAdIdentifier,
                            Workphone = contact.WorkPhoneNumber,
                            Cellphone = contact.MobilePhoneNumber,
                            ExternalIdentifier = contact.ExternalIdentifier,
                            OrganizationIdentifier = contact.OrganizationId,
                            OrganizationName = _context.Organization.Where(y => y.Id == contact.OrganizationId).Select(x => x.Name).FirstOrDefault(),
                            OrganizationCountryCode = contact.LocalizationCode.ToString(),
                            OrganizationRegionCode = _context.LocationStructure.Where(y => y.ID == Convert.ToInt32(contact.GeoLocationId)).Select(x => x.Name).FirstOrDefault()

                        })
                        .FirstOrDefault();

                    issue.ResultingObject.Team = team.ResultingObject;
                }
                catch (Exception ex)
                {
                    issue.ResultingObject.Team = new IssueTeamDto();
                }


                // The requester is the issue's CreatedBy contact. A contact without a CompanyId is
                // skipped entirely, so neither the requester nor the change-request data gets
                // filled.
                if (!string.IsNullOrWhiteSpace(issue.ResultingObject.CreatedBy))
                {
                    var findCreatedBy = await _context.Contact.GetFirstAsNoTrackingAsync(a => a.Id == issue.ResultingObject.CreatedBy);
                    if (findCreatedBy.SuccessState == DataAccessResult.ResultState.Success && !string.IsNullOrWhiteSpace(findCreatedBy.ResultingObject.CompanyId))
                    {
                        var contactName = findCreatedBy.ResultingObject.DisplayName == " " || string.IsNullOrEmpty(findCreatedBy.ResultingObject.DisplayName) ? findCreatedBy.ResultingObject.FirstName + " " + findCreatedBy.ResultingObject.LastName : findCreatedBy.ResultingObject.DisplayName;
                        // RequestedByName is set only when the query asks for requester data. The
                        // organisation block below is loaded either way.
                        if (dataQuery.Requester)
                        {
                            issue.ResultingObject.RequestedByName = contactName;
                        }
                        // This matches on organisation only, not on the contact. The preferred
                        // location comes from whichever single org-person row comes back.
                        var organizationAssignment = await _context.OrganizationPerson.GetSingleMappedAsNoTrackingAsync(x => x.OrganizationId == findCreatedBy.ResultingObject.CompanyId);
                        var organization = await _context.Organization.GetByIdMappedAsNoTrackingAsync(findCreatedBy.ResultingObject.CompanyId, org => org.ProjectTo<IssueWidgetOrganizationBlockDto>());

                        if (organizationAssignment.SuccessState == DataAccessResult.ResultState.Success)
                        {
                            if (dataQuery.Requester && organization.SuccessState == DataAccessResult.ResultState.Success)
                            {
                                organization.ResultingObject.PreferredLocalization = organizationAssignment.ResultingObject.LocalizationCode.ToString();
                                if (int.TryParse(organizationAssignment.ResultingObject.GeoLocationId, out var geoLocationId))
                                {
                                    var preferredLocationStructure = await _context.LocationStructure.GetSingleAsNoTrackingAsync(geoLocationId);
                                    if (preferredLocationStructure.SuccessState == DataAccessResult.ResultState.Success)
                                    {
                                        organization.ResultingObject.PreferredLocation = preferredLocationStructure.ResultingObject.DisplayName;
                                    }
                                }
                            }
                        }

                        // The existence check comes first, so ChangeRequest stays null for issues
                        // that never had a change-request status notification.
                        if (dataQuery.Requester)
                        {
                            var hasChangeRequestStatus = await _context.NotificationSendingRecipient.AnyAsync(a =>
                            a.MessageTemplates.ContextCode == NotificationMessageContext.ChangeRequestStatus && a.NotificationSendingRecipientBase.EntityId == issue.ResultingObject.Id);

                            if (hasChangeRequestStatus)
                            {
                                var changeRequestDto = new IssueWidgetChangeRequestBlockDto();
                                changeRequestDto.HasChangeRequest = true;

                                // Only the newest change-request status notification for this
                                // issue is used.
                                var latestChangeRequestStatus = await _context.NotificationSendingRecipient
                                    .Include(i => i.NotificationSendingRecipientBase)
                                    .Where(a =>
                                        a.MessageTemplates.ContextCode == NotificationMessageContext.ChangeRequestStatus &&
                                        a.NotificationSendingRecipientBase.EntityId == issue.ResultingObject.Id)
                                    .OrderByDescending(o => o.CreatedDate)
                                    .SelectMappedAsNoTracking(c => c.ProjectTo<IssueWidgetChangeRequestBlockDto>())
                                    .FirstOrDefaultAsync();

                                if (latestChangeRequestStatus != null)
                                {
                                    changeRequestDto.Status = latestChangeRequestStatus.Status;
                                    // The date shown is the send date when there is one, and
                                    // otherwise the creation date.
                                    changeRequestDto.LatestChangeRequestStatus = latestChangeRequestStatus.SentStatusDate ?? latestChangeRequestStatus.CreatedDate;
                                    if (latestChangeRequestStatus.OriginatorUser != null)
                                    {
                                        var contactInfo = await GetContact(latestChangeRequestStatus.OriginatorUser);
                                        if (contactInfo != null)
                                        {
                                            changeRequestDto.StatusAssigneeName =
                                                contactInfo.ResultingObject.DisplayName == " " ||
                                                string.IsNullOrEmpty(contactInfo.ResultingObject.DisplayName)
                                                    ? contactInfo.ResultingObject.FirstName + " " +
                                                      contactInfo.ResultingObject.LastName
                                                    : contactInfo.ResultingObject.DisplayName;

                                            // A contact without a company gets an empty position,
                                            // and the status organisation is left unset.
                                            if (contactInfo.ResultingObject.CompanyId != null)
                                            {
                                                var organizationPerson =
                                                    await _context.OrganizationPerson.GetMappedAsync(x =>
                                                        x.OrganizationId == contactInfo.ResultingObject.CompanyId &&
                                                        x.ContactId == contactInfo.ResultingObject.Id,
                                                        a => a.ProjectTo<IssueWidgetChangeRequestBlockDto>());
                                                // With no org-person row, the position shown falls
                                                // back to the employer name, or to an empty string.
                                                if (organizationPerson.SuccessState == DataAccessResult.ResultState.Success)
                                                {
                                                    changeRequestDto.StatusAssigneePosition = organizationPerson
                                                        .ResultingObject.FirstOrDefault()
                                                        .StatusAssigneePosition;
                                                }
                                                else
                                                {
                                                    var employerName = await GetEmployerForContact(contactInfo
                                                        .ResultingObject.Id);
                                                    changeRequestDto.StatusAssigneePosition =
                                                        !string.IsNullOrWhiteSpace(employerName) ? employerName : "";
                                                }

                                                var statusAssigneeOrganization =
                                                    await _context.Organization.GetMappedAsNoTrackingAsync(org =>
                                                        org.Id == contactInfo.ResultingObject.CompanyId,
                                                        a => a.ProjectTo<IssueWidgetChangeRequestBlockDto>());
                                                if (statusAssigneeOrganization.SuccessState == DataAccessResult.ResultState.Success)
                                                {
                                                    changeRequestDto.StatusAssigneeOrganization = statusAssigneeOrganization
                                                        .ResultingObject.FirstOrDefault()
                                                        .StatusAssigneeOrganization;
                                                }
                                            }
                                            else
                                            {
                                                changeRequestDto.StatusAssigneePosition = "";
                                            }
                                        }
                                    }

                                    // The handler fields are read from the notification's
                                    // AdditionalFields only for a Handled status. Each integer key
                                    // selects which handler field is filled.
                                    if (changeRequestDto.Status == ChangeRequestStatusType.Handled)
                                    {
                                        var organizationPerson =
                                            await _context.OrganizationPerson.GetMappedAsNoTrackingAsync(x =>
                                                x.OrganizationId == organization.ResultingObject.Id,
                                                a => a.ProjectTo<IssueWidgetChangeRequestBlockDto>());

                                        // When the organisation has no person rows, the handler
                                        // fields are set to empty strings instead of being left
                                        // null.
                                        if (organizationPerson.SuccessState == DataAccessResult.ResultState.Success)
                                        {
                                            foreach (KeyValuePair<int, Guid?> item in
                                                latestChangeRequestStatus.NotificationSendingRecipientBase.AdditionalFields)
                                            {
                                                if (item.Key == 2)
                                                {
                                                    var value =
                                                        organizationPerson.ResultingObject.FirstOrDefault(a =>
                                                            a.ID == item.Value);
                                                    changeRequestDto.HandlerAssigneeName = value.StatusAssigneeName;
                                                    changeRequestDto.HandlerAssigneePosition =
                                                        value.StatusAssigneePosition;
                                                }

                                                if (item.Key == 3)
                                                {
                                                    var value =
                                                        organizationPerson.ResultingObject.FirstOrDefault(a =>
                                                            a.ID == item.Value);
                                                    changeRequestDto.HandlerAssigneeOrganization =
                                                        value.StatusAssigneeOrganization;
                                                }

                                                // These keys store values typed as Guid?, and they
                                                // are written as their string form.
                                                if (item.Key == 4) changeRequestDto.HandlerAssigneeEmail = item.Value.ToString();
                                                if (item.Key == 5) changeRequestDto.HandlerAssigneePhone = item.Value.ToString();
                                                if (item.Key == 6) changeRequestDto.HandlerAssigneePublicMessage = item.Value.ToString();
                                                if (item.Key == 7) changeRequestDto.HandlerAssigneeResolutionText = item.Value.ToString();
                                            }

                                            var findAttachments = await _context.NotificationSendingAttachment.GetManyMappedAsNoTrackingAsync(a =>
                                                a.NotificationSendingRecipientId ==
                                                latestChangeRequestStatus.NotificationSendingRecipientBase.ID);

                                            if (findAttachments.SuccessState == DataAccessResult.ResultState.Success)
                                            {
                                                // OriginalAttachments is set only when there is at
                                                // least one attachment. Otherwise it keeps its
                                                // default.
                                                changeRequestDto.AttachmentCount = findAttachments.ResultingObject.Count();
                                                if (changeRequestDto.AttachmentCount > 0)
                                                {
                                                    changeRequestDto.OriginalAttachments = findAttachments.ResultingObject.ToList();
                                                }
                                            }
                                        }
                                        else
                                        {
                                            changeRequestDto.HandlerAssigneeName = "";
                                            changeRequestDto.HandlerAssigneePosition = "";
                                            changeRequestDto.HandlerAssigneeOrganization = "";
                                            changeRequestDto.HandlerAssigneeEmail = "";
                                            changeRequestDto.HandlerAssigneePhone = "";
                                        }
                                    }

                                    // For a Completed status, the handler note is the value of key
                                    // 7. GroupBy keeps only the first value for each key.
                                    if (changeRequestDto.Status == ChangeRequestStatusType.Completed)
                                    {
                                        changeRequestDto.HandlerNoteText = latestChangeRequestStatus.NotificationSendingRecipientBase
                                            .AdditionalFields.GroupBy(x => x.Key).ToDictionary(x => x.Key, x => x.First().Value).FirstOrDefault(a => a.Key == 7).Value.ToString();
                                        // Completed notes are the UpdateChangeRequest
                                        // notifications for the issue, newest first. Each one gets
                                        // its author's name, position and organisation.
                                        var historicalChangeRequestStatus = await _context.NotificationSendingRecipient
                                            .Include(i => i.NotificationSendingRecipientBase)
                                            .Where(a =>
                                                a.MessageTemplates.ContextCode == NotificationMessageContext.UpdateChangeRequest &&
                                                a.NotificationSendingRecipientBase.EntityId == issue.ResultingObject.Id)
                                            .OrderByDescending(o => o.CreatedDate)
                                            .SelectMappedAsNoTracking(c => c.ProjectTo<IssueWidgetCompletedNotesDto>())
                                            .ToListAsync();

                                        // This counts only the non-null notes, and the count is
                                        // stored next to the list.
                                        long noteCount = 0;

                                        if (historicalChangeRequestStatus != null && historicalChangeRequestStatus.Count > 0)
                                        {
                                            foreach (var historicalChangeRequest in historicalChangeRequestStatus)
                                            {
                                                if (historicalChangeRequest != null)
                                                {
                                                    noteCount = noteCount + 1;
                                                    var historicalContactInfo = await GetContact(historicalChangeRequest.OriginatorUser);
                                                    if (historicalContactInfo != null)
                                                    {
                                                        historicalChangeRequest.NoteHandlerAssigneeName =
                                                            historicalContactInfo.ResultingObject.DisplayName == " " ||
                                                            string.IsNullOrEmpty(historicalContactInfo.ResultingObject.DisplayName)
                                                                ? historicalContactInfo.ResultingObject.FirstName + " " +
                                                                  historicalContactInfo.ResultingObject.LastName
                                                                : historicalContactInfo.ResultingObject.DisplayName;

                                                        if (historicalContactInfo.ResultingObject.CompanyId != null)
                                                        {
                                                            var organizationPerson =
                                                                await _context.OrganizationPerson.GetMappedAsync(x =>
                                                                    x.OrganizationId == historicalContactInfo.ResultingObject.CompanyId &&
                                                                    x.ContactId == historicalContactInfo.ResultingObject.Id,
                                                                    a => a.ProjectTo<IssueWidgetChangeRequestBlockDto>());
                                                            if (organizationPerson.SuccessState == DataAccessResult.ResultState.Success)
                                                            {
                                                                historicalChangeRequest.NoteHandlerAssigneePosition = organizationPerson
                                                                    .ResultingObject.FirstOrDefault()
                                                                    .StatusAssigneePosition;
                                                            }
                                                            else
                                                            {
                                                                var employerName = await GetEmployerForContact(historicalContactInfo
                                                                    .ResultingObject.Id);
                                                                historicalChangeRequest.NoteHandlerAssigneePosition =
                                                                    !string.IsNullOrWhiteSpace(employerName) ? employerName : "";
                                                            }

                                                            var handlerAssigneeOrganization =
                                                                await _context.Organization.GetMappedAsNoTrackingAsync(org =>
                                                                    org.Id == historicalContactInfo.ResultingObject.CompanyId,
                                                                    a => a.ProjectTo<IssueWidgetChangeRequestBlockDto>());
                                                            if (handlerAssigneeOrganization.SuccessState == DataAccessResult.ResultState.Success)
                                                            {
                                                                historicalChangeRequest.NoteHandlerAssigneeOrganization = handlerAssigneeOrganization
                                                                    .ResultingObject.FirstOrDefault()
                                                                    .StatusAssigneeOrganization;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            historicalChangeRequest.NoteHandlerAssigneePosition = "";
                                                        }
                                                        foreach (KeyValuePair<int, Guid?> item in
                                                            historicalChangeRequest.NotificationSendingRecipientBase.AdditionalFields)
                                                        {
                                                            if (item.Key == 7) historicalChangeRequest.NoteHandlerAssigneeText = item.Value.ToString();
                                                        }
                                                    }
                                                }
                                            }

                                            // CompletedNotes and CompletedNoteCount are set only
                                            // when at least one update note exists.
                                            issue.ResultingObject.CompletedNoteCount = noteCount;
                                            issue.ResultingObject.CompletedNotes = historicalChangeRequestStatus;
                                        }
                                    }

                                    // ChangeRequest is assigned only when a latest status row was
                                    // found. It is then set even if no status branch filled
                                    // anything.
                                    issue.ResultingObject.ChangeRequest = changeRequestDto;
                                }
                                else
                                {
                                    changeRequestDto.LatestChangeRequestStatus = null;
                                }
                            }
                        }

                        // The requester block and the typing time are read inside their own
                        // transaction. On error it is rolled back and the exception is rethrown,
                        // which fails the whole call.
                        await using var requesterTransaction = await _context.Database.BeginTransactionAsync();
                        try
                        {
                            // The requester organisation is assigned even when its lookup failed.
                            // In that case it carries whatever value the failed result holds.
                            issue.ResultingObject.Requester = organization.ResultingObject;
                            // This takes the contact's total time on this issue. It is the default
                            // value when no row exists.
                            issue.ResultingObject.RequesterTypingTime = _context.ContactEmployerTypingTime
                                .Where(x =>
                                    x.ContactId == findCreatedBy.ResultingObject.Id && x.IssueId == dataQuery.IssueId)
                                .Select(a => a.TotalContactTime)
                                .FirstOrDefault();
                            await requesterTransaction.CommitAsync();
                        }
                        catch (Exception)
                        {
                            await requesterTransaction.RollbackAsync();
                            throw;
                        }
                    }
                }
            }
        }

        return issue;
    }
}
