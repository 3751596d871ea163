/*
 * Expands recipient placeholder tokens in a "to" string into contacts gathered from every issue in
 * a list. A token @{<prefix>Role} asks for email contacts and +{<prefix>Role} asks for mobile
 * phone contacts, where prefix is the caller's text placed between the brace and the role name.
 * The method first walks each issue and fills per-role contact lists and id lists from the
 * repositories and the GetEmailContacts and GetMobilePhoneContacts lookups. It then chains the
 * ReplaceChilOrParent...PlaceholderFields helpers, all email roles first and then all phone roles,
 * each taking the string the previous one returned.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using MimeKit;
using Pelbefen.BusinessLogic.Helpers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using HtmlAgilityPack;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Users;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common
{
    public partial class IssueAction
    {
        /// <summary>
        /// Every token test reads the original to, never result, so which roles get looked up is
        /// settled before any replacement happens. With prefix "X" the author email token is
        /// "@{XIssueAuthor}", because the doubled braces in the interpolated string emit a literal
        /// brace on each side of the inserted prefix.
        /// </summary>
        private async Task<string> ReplaceChildrenOrParentRecipientsPlaceholderFields(string to, List<Issue> issues, string prefix)
        {
            // result stays equal to to for the whole loop and is rewritten only by the chained
            // helper calls after it.
            string result = to;
            //Author
            var authorEmailContacts = new List<Contact>();
            // Each role keeps one list for email contacts and one for mobile phone contacts,
            // filled across all issues. A person linked to several issues is added once per issue,
            // and nothing here removes those repeats.
            var authorMobilePhoneContacts = new List<Contact>();

            //Reporter person
            var reporterEmailContacts = new List<Contact>();
            var reporterMobilePhoneContacts = new List<Contact>();

            //Reporter organization
            var reporterOrganizationEmailContacts = new List<Contact>();
            var reporterOrganizationMobilePhoneContacts = new List<Contact>();

            //Assignee Persons
            var assigneePersonEmailContacts = new List<Contact>();
            var assigneePersonMobilePhoneContacts = new List<Contact>();

            //Observers
            var observerEmailContacts = new List<Contact>();
            var observerMobilePhoneContacts = new List<Contact>();

            //Service companies
            var serviceCompanyEmailContacts = new List<Contact>();
            var serviceCompanyMobilePhoneContacts = new List<Contact>();

            //Assignee group
            var assigneeGroupMembersEmailContacts = new List<Contact>();
            var assigneeGroupMembersMobilePhoneContacts = new List<Contact>();

            // The LastAssigned lists get at most one contact per issue, taken from the last
            // element the repository returned for that issue.
            var assigneePersonLastAssignedEmailContacts = new List<Contact>();
            var assigneePersonLastAssignedMobilePhoneContacts = new List<Contact>();

            var observerLastAssignedEmailContacts = new List<Contact>();
            var observerLastAssignedMobilePhoneContacts = new List<Contact>();

            var serviceCompanyLastAssignedEmailContacts = new List<Contact>();
            var serviceCompanyLastAssignedMobilePhoneContacts = new List<Contact>();

            // These id lists go to the helpers alongside the contacts. Author and reporter ids are
            // added only when an email contact was found. Assignee, observer and group ids are
            // added for every issue, whatever tokens to holds. Service companies and the reporter
            // organization get no id list.
            var authorIds = new List<Guid>();
            var reporterIds = new List<Guid>();
            var assigneePersonsIds = new List<Guid>();
            var lastAssigneePersonsIds = new List<Guid>();
            var observersIds = new List<Guid>();
            var lastObserversIds = new List<Guid>();
            var assigneeGroupMembersIds = new List<Guid>();


            // With an empty issues list the loop body never runs and every helper receives empty
            // lists.
            foreach (var issue in issues)
            {
                //Author
                if (to.Contains($"@{{{prefix}IssueAuthor}}"))
                {
                    // A missing AuthorId becomes Guid.Empty through GetValueOrDefault, so the
                    // lookup still runs with that empty id; only a contact that is found adds to
                    // the lists.
                    var emailEntity = (await GetEmailContacts(new List<Guid>() { issue.AuthorId.GetValueOrDefault() })).FirstOrDefault();
                    if (emailEntity != null)
                    {
                        authorEmailContacts.Add(emailEntity);
                        authorIds.Add(issue.AuthorId.GetValueOrDefault());
                    }

                    // When the issue has no author id, the stored AuthorEmail is wrapped in a bare
                    // Contact carrying only the address, so an issue without an author account can
                    // still receive the email.
                    if (issue.AuthorId.HasValue == false && string.IsNullOrEmpty(issue.AuthorEmail) == false)
                    {
                        authorEmailContacts.Add(new Contact() { EmailAddress = issue.AuthorEmail });
                    }
                }
                else if (to.Contains($"+{{{prefix}IssueAuthor}}"))
                {
                    // Because this is an else-if, the phone branch runs only when to lacks the
                    // email token for this role; if both tokens appear, only email contacts are
                    // collected. The same pairing holds for every role below.
                    var phoneNumberEntity = (await GetMobilePhoneContacts(new List<Guid>() { issue.AuthorId.GetValueOrDefault() })).FirstOrDefault();
                    if (phoneNumberEntity != null)
                    {
                        authorMobilePhoneContacts.Add(phoneNumberEntity);
                    }

                }

                //Issue reporter person
                if (to.Contains($"@{{{prefix}IssueReporter}}"))
                {
                    // As with the author, a null ReporterId turns into Guid.Empty before
                    // GetEmailContacts is called.
                    var emailEntity = (await GetEmailContacts(new List<Guid>() { issue.ReporterId.GetValueOrDefault() })).FirstOrDefault();
                    if (emailEntity != null)
                    {
                        reporterEmailContacts.Add(emailEntity);
                        reporterIds.Add(issue.ReporterId.GetValueOrDefault());
                    }

                    //
                    // From anonymous user
                    //
                    if (issue.ReporterId.HasValue == false && string.IsNullOrEmpty(issue.AuthorEmail) == false)
                    {
                        reporterEmailContacts.Add(new Contact() { EmailAddress = issue.AuthorEmail });
                    }

                    // Both checks can pass for one issue, so an issue without a reporter id may
                    // add two bare contacts, one from AuthorEmail and one from ReporterEmail. If
                    // the two strings are equal, the same address is added twice.
                    if (issue.ReporterId.HasValue == false && string.IsNullOrEmpty(issue.ReporterEmail) == false)
                    {
                        reporterEmailContacts.Add(new Contact() { EmailAddress = issue.ReporterEmail });
                    }
                }
                else if (to.Contains($"+{{{prefix}IssueReporter}}"))
                {
                    var phoneNumberEntity = (await GetMobilePhoneContacts(new List<Guid>() { issue.ReporterId.GetValueOrDefault() })).FirstOrDefault();
                    if (phoneNumberEntity != null)
                    {
                        reporterMobilePhoneContacts.Add(phoneNumberEntity);
                    }

                }

                //Issue reporter organization
                if (to.Contains($"@{{{prefix}IssueReporterOrganization}}"))
                {
                    // The organization overload of GetEmailContacts is given a new Organization
                    // carrying only the reporter organization id, which is Guid.Empty when the
                    // issue has none.
                    var emailEntity = (await GetEmailContacts(new List<Organization>() { new Organization() { Id = issue.ReporterOrganizationId.GetValueOrDefault() } })).FirstOrDefault();
                    if (emailEntity != null)
                    {
                        reporterOrganizationEmailContacts.Add(emailEntity);
                    }
                }
                else if (to.Contains($"+{{{prefix}IssueReporterOrganization}}"))
                {
                    var phoneNumberEntity = (await GetMobilePhoneContacts(new List<Organization>() { new Organization() { Id = issue.ReporterOrganizationId.GetValueOrDefault() } })).FirstOrDefault();
                    if (phoneNumberEntity != null)
                    {
                        reporterOrganizationMobilePhoneContacts.Add(phoneNumberEntity);
                    }
                }

                //Issue assignee persons
                var assigneePersons = await context.PersonDAORepository.GetAllAssigneePersonsOfIssueAsNoTracking(issue.Id);
                // Assignees are loaded for each issue even when to names no assignee token,
                // because their ids feed the helpers in both replacement passes. For assignees A,
                // B, C returned in that order, all three ids go to assigneePersonsIds and only C
                // goes to lastAssigneePersonsIds.
                if (assigneePersons.Any())
                {
                    assigneePersonsIds.AddRange(assigneePersons.Select(x => x.Id));
                    lastAssigneePersonsIds.Add(assigneePersons.Last().Id);
                }

                // The All checks and the LastAssigned checks are separate if chains, so a to
                // string holding both tokens fills both lists for the same issue.
                if (to.Contains($"@{{{prefix}IssueAssigneePersons.All}}") && assigneePersons.Any())
                {
                    assigneePersonEmailContacts.AddRange(await GetEmailContacts(assigneePersons.Select(x => x.Id).ToList()));
                }
                else if (to.Contains($"+{{{prefix}IssueAssigneePersons.All}}") && assigneePersons.Any())
                {
                    assigneePersonMobilePhoneContacts.AddRange(await GetMobilePhoneContacts(assigneePersons.Select(x => x.Id).ToList()));
                }

                if (to.Contains($"@{{{prefix}IssueAssigneePersons.LastAssigned}}") && assigneePersons.Any())
                {
                    // Last assigned means the last element in the order the repository returned,
                    // not a value computed here, and only the first contact the lookup returns is
                    // kept.
                    var emailEntity = (await GetEmailContacts(new List<Guid>() { assigneePersons.Select(x => x.Id).Last() })).FirstOrDefault();
                    if (emailEntity != null)
                    {
                        assigneePersonLastAssignedEmailContacts.Add(emailEntity);
                    }
                }
                else if (to.Contains($"+{{{prefix}IssueAssigneePersons.LastAssigned}}") && assigneePersons.Any())
                {
                    var mobilePhoneEntity = (await GetMobilePhoneContacts(new List<Guid>() { assigneePersons.Select(x => x.Id).Last() })).FirstOrDefault();
                    if (mobilePhoneEntity != null)
                    {
                        assigneePersonLastAssignedMobilePhoneContacts.Add(mobilePhoneEntity);
                    }
                }

                //Issue observers
                var observers = (await context.PersonDAORepository.GetAllObserversOfIssueAsNoTracking(issue.Id)).Data;
                // Observers follow the same pattern as assignees, with the repository result
                // unwrapped through its Data property before use.
                if (observers.Any())
                {
                    observersIds.AddRange(observers.Select(x => x.Id));
                    lastObserversIds.Add(observers.Last().Id);
                }

                if (to.Contains($"@{{{prefix}IssueObservers.All}}") && observers.Any())
                {
                    observerEmailContacts.AddRange(await GetEmailContacts(observers.Select(x => x.Id).ToList()));
                }
                else if (to.Contains($"+{{{prefix}IssueObservers.All}}") && observers.Any())
                {
                    observerMobilePhoneContacts.AddRange(await GetMobilePhoneContacts(observers.Select(x => x.Id).ToList()));
                }

                if (to.Contains($"@{{{prefix}IssueObservers.LastAssigned}}") && observers.Any())
                {
                    var emailEntity = (await GetEmailContacts(new List<Guid>() { observers.Select(x => x.Id).Last() })).FirstOrDefault();
                    if (emailEntity != null)
                    {
                        observerLastAssignedEmailContacts.Add(emailEntity);
                    }
                }
                else if (to.Contains($"+{{{prefix}IssueObservers.LastAssigned}}") && observers.Any())
                {
                    var mobilePhoneEntity = (await GetMobilePhoneContacts(new List<Guid>() { observers.Select(x => x.Id).Last() })).FirstOrDefault();
                    if (mobilePhoneEntity != null)
                    {
                        observerLastAssignedMobilePhoneContacts.Add(mobilePhoneEntity);
                    }
                }

                //Issue service companies
                var serviceCompanies = (await context.OrganizationsRepository.GetAllAssociatedServiceCompaniesWithIssue(issue.Id)).Data;
                // Service companies are also loaded for every issue, but no ids are collected for
                // them. The organization overloads of the contact lookups take the Organization
                // objects exactly as they came back.
                if (to.Contains($"@{{{prefix}IssueServiceCompanies.All}}") && serviceCompanies.Any())
                {
                    serviceCompanyEmailContacts.AddRange(await GetEmailContacts(serviceCompanies));
                }
                else if (to.Contains($"+{{{prefix}IssueServiceCompanies.All}}") && serviceCompanies.Any())
                {
                    serviceCompanyMobilePhoneContacts.AddRange(await GetMobilePhoneContacts(serviceCompanies));
                }

                if (to.Contains($"@{{{prefix}IssueServiceCompanies.LastAssigned}}") && serviceCompanies.Any())
                {
                    // The last company in the returned order stands for the last assigned one,
                    // wrapped in a one-element list so the same organization overload can be
                    // reused.
                    var emailEntity = (await GetEmailContacts(new List<Organization>() { serviceCompanies.Last() })).FirstOrDefault();
                    if (emailEntity != null)
                    {
                        serviceCompanyLastAssignedEmailContacts.Add(emailEntity);
                    }
                }
                else if (to.Contains($"+{{{prefix}IssueServiceCompanies.LastAssigned}}") && serviceCompanies.Any())
                {
                    var mobilePhoneEntity = (await GetMobilePhoneContacts(new List<Organization>() { serviceCompanies.Last() })).FirstOrDefault();
                    if (mobilePhoneEntity != null)
                    {
                        serviceCompanyLastAssignedMobilePhoneContacts.Add(mobilePhoneEntity);
                    }
                }


                //Issue groups members
                if (issue.AssigneeGroupId.HasValue)
                {
                    // Group members are fetched only when the issue has an assignee group, and
                    // their ids are recorded even when to names no group token.
                    var assigneeGroupMembers = (await context.PersonDAORepository.GetAllUserGroupMembersAsNoTracking(issue.AssigneeGroupId.GetValueOrDefault())).Data;
                    assigneeGroupMembersIds.AddRange(assigneeGroupMembers.Select(x => x.Id));

                    // This test has no closing brace after AssigneeGroup, so any token that merely
                    // starts with "@{<prefix>AssigneeGroup", whatever follows, causes the email
                    // contacts of all members to be collected.
                    if (to.Contains($"@{{{prefix}AssigneeGroup") && assigneeGroupMembers.Any())
                    {
                        assigneeGroupMembersEmailContacts.AddRange(await GetEmailContacts(assigneeGroupMembers.Select(x => x.Id).ToList()));
                    }
                    else if (to.Contains($"+{{{prefix}AssigneeGroup") && assigneeGroupMembers.Any())
                    {
                        assigneeGroupMembersMobilePhoneContacts.AddRange(await GetMobilePhoneContacts(assigneeGroupMembers.Select(x => x.Id).ToList()));
                    }
                }
            }

            //Replace email recipients
            result = ReplaceChilOrParentAuthorRecipientsPlaceholderFields(result, authorEmailContacts, authorIds, prefix);
            // The email pass runs fully before the phone pass, and each call receives the string
            // the previous call returned, so a later helper works on the text the earlier ones
            // left.
            result = ReplaceChilOrParentReporterRecipientsPlaceholderFields(result, reporterEmailContacts, reporterIds, prefix);
            result = ReplaceChilOrParentAssigneePersonRecipientsPlaceholderFields(result, assigneePersonEmailContacts, assigneePersonLastAssignedEmailContacts, assigneePersonsIds, lastAssigneePersonsIds, prefix);
            result = ReplaceChilOrParentObserversRecipientsPlaceholderFields(result, observerEmailContacts, observerLastAssignedEmailContacts, observersIds, lastObserversIds, prefix);
            // The service company and reporter organization helpers take no id lists, which
            // matches the loop recording none for them.
            result = ReplaceChilOrParentServiceCompanyRecipientsPlaceholderFields(result, serviceCompanyEmailContacts, serviceCompanyLastAssignedEmailContacts, prefix);
            result = ReplaceChilOrParentReporterOrganizationRecipientsPlaceholderFields(result, reporterOrganizationEmailContacts, prefix);
            result = ReplaceChilOrParentAssigneeGroupRecipientsPlaceholderFields(result, assigneeGroupMembersEmailContacts, assigneeGroupMembersIds, prefix);

            //Replace mobile phone recipients
            result = ReplaceChilOrParentAuthorRecipientsPlaceholderFields(result, authorMobilePhoneContacts, authorIds, prefix);
            // The phone pass reuses the same id lists as the email pass. The author and reporter
            // ids are filled only by the email branches, so they are empty whenever to held only
            // the phone tokens for those roles.
            result = ReplaceChilOrParentReporterRecipientsPlaceholderFields(result, reporterMobilePhoneContacts, reporterIds, prefix);
            result = ReplaceChilOrParentAssigneePersonRecipientsPlaceholderFields(result, assigneePersonMobilePhoneContacts, assigneePersonLastAssignedMobilePhoneContacts, assigneePersonsIds, lastAssigneePersonsIds, prefix);
            result = ReplaceChilOrParentObserversRecipientsPlaceholderFields(result, observerMobilePhoneContacts, observerLastAssignedMobilePhoneContacts, observersIds, lastObserversIds, prefix);
            result = ReplaceChilOrParentServiceCompanyRecipientsPlaceholderFields(result, serviceCompanyMobilePhoneContacts, serviceCompanyLastAssignedMobilePhoneContacts, prefix);
            result = ReplaceChilOrParentReporterOrganizationRecipientsPlaceholderFields(result, reporterOrganizationMobilePhoneContacts, prefix);
            result = ReplaceChilOrParentAssigneeGroupRecipientsPlaceholderFields(result, assigneeGroupMembersMobilePhoneContacts, assigneeGroupMembersIds, prefix);

            // The string returned here is the output of all fourteen chained helper calls, seven
            // for email and seven for phone.
            return result;
        }
    }
}
