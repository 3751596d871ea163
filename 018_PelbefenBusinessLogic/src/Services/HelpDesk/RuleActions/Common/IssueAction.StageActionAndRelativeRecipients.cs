/*
 * Fills recipient placeholders in an issue action's target text and supplies the per-person and
 * per-organization lookups those fills use. Tokens come in three forms: "@{...}" takes email
 * addresses, "+{...}" takes mobile phone numbers and "id{...}" takes person ids, and each is
 * replaced by a semicolon-joined list. The workflow-stage method queries repositories on the
 * shared context itself. The other replace methods only rewrite text from contact and id lists
 * they are given, and they leave a token untouched when its source list is null or empty. The
 * remaining helpers read one id at a time through the context, and several of them drop empty
 * values or case-insensitive duplicates.
 */
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.Utilities.Extensions;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common
{
    public partial class IssueAction
    {
        /// <summary>
        /// Resolves the three workflow-stage-action tokens for the given issue. Each check runs on
        /// the string as already rewritten by the earlier steps, so the tokens are handled one
        /// after another.
        /// </summary>
        private async Task<string> ReplaceRecipientsPlaceholderFields_WorkflowStageActions(string to, Guid issueId)
        {
            // A null or empty target returns an empty string rather than null, so the result can
            // be passed straight on to the next replace method.
            if (string.IsNullOrEmpty(to))
                return string.Empty;
            string toResult = to;
            // This token is replaced only when both person ids and emails are found; otherwise it
            // stays in the text unchanged.
            if (toResult.Contains("@{IssueWorkflowStageActionPerson.LastAdded}"))
            {
                var personIds = await context.IssueRepository.GetLastAddedWorkflowStageActionToBeProcessedByIds(issueId);
                if (personIds.Any())
                {
                    var emails = await GetEmails(personIds);
                    if (emails.Any())
                    {
                        // The char separator gives the same output as the string ";" separator
                        // used below.
                        toResult = toResult.Replace("@{IssueWorkflowStageActionPerson.LastAdded}", string.Join(';', emails));
                    }
                }
            }
            // Unlike LastAdded, this token is always replaced once present, even with no emails.
            // For example "a@x;@{IssueWorkflowStageActionPerson.AllProcessed}" with no processed
            // actions becomes "a@x;".
            if (toResult.Contains("@{IssueWorkflowStageActionPerson.AllProcessed}"))
            {
                var personIds = await context.IssueWorkflowStageActionRepository.GetAllPersonIdsForProcessedActions(issueId);
                var emails = await GetEmails(personIds);
                toResult = toResult.Replace("@{IssueWorkflowStageActionPerson.AllProcessed}", string.Join(";", emails));
            }
            if (toResult.Contains("@{IssueWorkflowStageActionPerson.AllLastAddedForStage}"))
            {
                // Only the dictionary keys, which are person ids, are used here; the grouped
                // actions themselves are ignored.
                var actions = await context.IssueWorkflowStageActionRepository.GetAllLastAddedForStageGroupedByToBeProcessById(issueId);
                var personIds = actions.Keys.ToList();
                var emails = await GetEmails(personIds);
                toResult = toResult.Replace("@{IssueWorkflowStageActionPerson.AllLastAddedForStage}", string.Join(";", emails));
            }
            return toResult;
        }

        /// <summary>
        /// The prefix is concatenated into each token. With prefix "P", the email token is
        /// "@{PIssueAuthor}", the phone token "+{PIssueAuthor}" and the id token
        /// "id{PIssueAuthor}".
        /// </summary>
        private string ReplaceChilOrParentAuthorRecipientsPlaceholderFields(string to, List<Contact> contacts, List<Guid> persons, string prefix)
        {
            if (string.IsNullOrEmpty(to))
                return string.Empty;
            string toResult = to;
            if (contacts != null && contacts.Count > 0)
            {
                // Contacts without an address are skipped, and Distinct removes only exact
                // duplicates: "a@x" and "A@x" are both kept.
                toResult = toResult.Replace("@{" + prefix + "IssueAuthor}", string.Join(";", contacts.Where(x => !string.IsNullOrEmpty(x.EmailAddress)).Select(x => x.EmailAddress).Distinct()));
                toResult = toResult.Replace("+{" + prefix + "IssueAuthor}", string.Join(";", contacts.Where(x => !string.IsNullOrEmpty(x.MobilePhone)).Select(x => x.MobilePhone).Distinct()));
            }
            // The id token depends only on persons, so it is filled even when no contacts were
            // passed, and the email and phone tokens then stay as they are.
            if (persons != null && persons.Count > 0)
            {
                toResult = toResult.Replace("id{" + prefix + "IssueAuthor}", string.Join(";", persons.Select(x => x.ToString()).Distinct()));
            }
            return toResult;
        }

        /// <summary>
        /// Works like the author method, for the IssueReporter tokens, with the same empty
        /// filtering and exact-match Distinct.
        /// </summary>
        private string ReplaceChilOrParentReporterRecipientsPlaceholderFields(string to, List<Contact> contacts, List<Guid> persons, string prefix)
        {
            if (string.IsNullOrEmpty(to))
                return string.Empty;
            string toResult = to;
            if (contacts != null && contacts.Count > 0)
            {
                toResult = toResult.Replace("@{" + prefix + "IssueReporter}", string.Join(";", contacts.Where(x => !string.IsNullOrEmpty(x.EmailAddress)).Select(x => x.EmailAddress).Distinct()));
                toResult = toResult.Replace("+{" + prefix + "IssueReporter}", string.Join(";", contacts.Where(x => !string.IsNullOrEmpty(x.MobilePhone)).Select(x => x.MobilePhone).Distinct()));
            }
            if (persons != null && persons.Count > 0)
            {
                toResult = toResult.Replace("id{" + prefix + "IssueReporter}", string.Join(";", persons.Select(x => x.ToString()).Distinct()));
            }
            return toResult;
        }

        /// <summary>
        /// Both the All and LastAssigned tokens are gated on the full lists (contacts, persons)
        /// alone. The last lists are read only inside those checks, and an empty last list turns
        /// its token into an empty string.
        /// </summary>
        private string ReplaceChilOrParentAssigneePersonRecipientsPlaceholderFields(string to, List<Contact> contacts, List<Contact> lastContacts, List<Guid> persons, List<Guid> lastPersons, string prefix)
        {
            if (string.IsNullOrEmpty(to))
                return string.Empty;
            string toResult = to;
            if (contacts != null && contacts.Count > 0)
            {
                // Unlike the author and reporter methods, these lists are not filtered for empty
                // values. A contact without an address therefore adds an empty segment, e.g.
                // addresses "a@x" and null join to "a@x;".
                toResult = toResult.Replace("@{" + prefix + "IssueAssigneePersons.All}", string.Join(";", contacts.Select(x => x.EmailAddress).Distinct()));
                toResult = toResult.Replace("@{" + prefix + "IssueAssigneePersons.LastAssigned}", string.Join(";", lastContacts.Select(x => x.EmailAddress).Distinct()));
                toResult = toResult.Replace("+{" + prefix + "IssueAssigneePersons.All}", string.Join(";", contacts.Select(x => x.MobilePhone).Distinct()));
                toResult = toResult.Replace("+{" + prefix + "IssueAssigneePersons.LastAssigned}", string.Join(";", lastContacts.Select(x => x.MobilePhone).Distinct()));
            }
            if (persons != null && persons.Count > 0)
            {
                toResult = toResult.Replace("id{" + prefix + "IssueAssigneePersons.All}", string.Join(";", persons.Select(x => x.ToString()).Distinct()));
                toResult = toResult.Replace("id{" + prefix + "IssueAssigneePersons.LastAssigned}", string.Join(";", lastPersons.Select(x => x.ToString()).Distinct()));
            }
            return toResult;
        }

        /// <summary>
        /// Same pattern as the assignee method, for the IssueObservers tokens, including the
        /// unfiltered joins and the gating on the full lists.
        /// </summary>
        private string ReplaceChilOrParentObserversRecipientsPlaceholderFields(string to, List<Contact> contacts, List<Contact> lastContacts, List<Guid> persons, List<Guid> lastPersons, string prefix)
        {
            if (string.IsNullOrEmpty(to))
                return string.Empty;
            string toResult = to;
            if (contacts != null && contacts.Count > 0)
            {
                toResult = toResult.Replace("@{" + prefix + "IssueObservers.All}", string.Join(";", contacts.Select(x => x.EmailAddress).Distinct()));
                toResult = toResult.Replace("@{" + prefix + "IssueObservers.LastAssigned}", string.Join(";", lastContacts.Select(x => x.EmailAddress).Distinct()));
                toResult = toResult.Replace("+{" + prefix + "IssueObservers.All}", string.Join(";", contacts.Select(x => x.MobilePhone).Distinct()));
                toResult = toResult.Replace("+{" + prefix + "IssueObservers.LastAssigned}", string.Join(";", lastContacts.Select(x => x.MobilePhone).Distinct()));
            }
            if (persons != null && persons.Count > 0)
            {
                toResult = toResult.Replace("id{" + prefix + "IssueObservers.All}", string.Join(";", persons.Select(x => x.ToString()).Distinct()));
                toResult = toResult.Replace("id{" + prefix + "IssueObservers.LastAssigned}", string.Join(";", lastPersons.Select(x => x.ToString()).Distinct()));
            }
            return toResult;
        }

        /// <summary>
        /// Service companies have no id token, so only email and phone forms are filled, both gated
        /// on the full contact list.
        /// </summary>
        private string ReplaceChilOrParentServiceCompanyRecipientsPlaceholderFields(string to, List<Contact> contacts, List<Contact> lastContacts, string prefix)
        {
            if (string.IsNullOrEmpty(to))
                return string.Empty;
            string toResult = to;
            if (contacts != null && contacts.Count > 0)
            {
                toResult = toResult.Replace("@{" + prefix + "IssueServiceCompanies.All}", string.Join(";", contacts.Select(x => x.EmailAddress).Distinct()));
                toResult = toResult.Replace("@{" + prefix + "IssueServiceCompanies.LastAssigned}", string.Join(";", lastContacts.Select(x => x.EmailAddress).Distinct()));
                toResult = toResult.Replace("+{" + prefix + "IssueServiceCompanies.All}", string.Join(";", contacts.Select(x => x.MobilePhone).Distinct()));
                toResult = toResult.Replace("+{" + prefix + "IssueServiceCompanies.LastAssigned}", string.Join(";", lastContacts.Select(x => x.MobilePhone).Distinct()));
            }
            return toResult;
        }

        /// <summary>
        /// There is neither an empty filter nor Distinct here: every contact contributes one
        /// segment in order, repeats and blanks included.
        /// </summary>
        private string ReplaceChilOrParentReporterOrganizationRecipientsPlaceholderFields(string to, List<Contact> contacts, string prefix)
        {
            if (string.IsNullOrEmpty(to))
                return string.Empty;
            string toResult = to;
            if (contacts != null && contacts.Count > 0)
            {
                toResult = toResult.Replace("@{" + prefix + "IssueReporterOrganization}", string.Join(";", contacts.Select(x => x.EmailAddress)));
                toResult = toResult.Replace("+{" + prefix + "IssueReporterOrganization}", string.Join(";", contacts.Select(x => x.MobilePhone)));
            }
            return toResult;
        }

        /// <summary>
        /// These tokens have no "Issue" in their name. Empty values are filtered out, but no
        /// duplicates are removed, so a person listed twice appears twice in the id list.
        /// </summary>
        private string ReplaceChilOrParentAssigneeGroupRecipientsPlaceholderFields(string to, List<Contact> contacts, List<Guid> persons, string prefix)
        {
            if (string.IsNullOrEmpty(to))
                return string.Empty;
            string toResult = to;
            if (contacts != null && contacts.Count > 0)
            {
                toResult = toResult.Replace("@{" + prefix + "AssigneeGroup}", string.Join(";", contacts.Where(x => !string.IsNullOrEmpty(x.EmailAddress)).Select(x => x.EmailAddress)));
                toResult = toResult.Replace("+{" + prefix + "AssigneeGroup}", string.Join(";", contacts.Where(x => !string.IsNullOrEmpty(x.MobilePhone)).Select(x => x.MobilePhone)));
            }
            if (persons != null && persons.Count > 0)
            {
                toResult = toResult.Replace("id{" + prefix + "AssigneeGroup}", string.Join(";", persons.Select(x => x.ToString())));
            }
            return toResult;
        }

        /// <summary>
        /// Makes one repository call per id and takes each person's first email. The list keeps the
        /// order of first appearance and compares values case-insensitively through ToUpper. For
        /// example, ids giving "A@x", "a@x" and "" produce ["A@x"].
        /// </summary>
        private async Task<List<string>> GetEmails(IEnumerable<Guid> personIds)
        {
            var result = new List<string>();
            foreach (var personId in personIds)
            {
                var mail = await context.PersonDAORepository.GetFirstPersonEmail(personId);
                if (!string.IsNullOrEmpty(mail) && !result.Any(x => x.ToUpper() == mail.ToUpper()))
                {
                    result.Add(mail);
                }
            }

            return result;
        }

        /// <summary>
        /// Forwards single ids or an array to the enumerable overload. A List&lt;Guid&gt; argument
        /// binds to that overload directly.
        /// </summary>
        private async Task<List<string>> GetEmails(params Guid[] personIds)
        {
            return await GetEmails(personIds.ToList());
        }

        /// <summary>
        /// Same flow as the enumerable email lookup, using each person's first mobile phone, with
        /// the same empty check and case-insensitive duplicate check.
        /// </summary>
        private async Task<List<string>> GetMobilePhoneNumbers(List<Guid> personIds)
        {
            var result = new List<string>();
            foreach (var personId in personIds)
            {
                var phoneNumber = await context.PersonDAORepository.GetFirstPersonMobilePhone(personId);
                if (!string.IsNullOrEmpty(phoneNumber) && !result.Any(x => x.ToUpper() == phoneNumber.ToUpper()))
                {
                    result.Add(phoneNumber);
                }
            }

            return result;
        }

        private async Task<List<string>> GetMobilePhoneNumbers(params Guid[] personIds)
        {
            return await GetMobilePhoneNumbers(personIds.ToList());
        }

        /// <summary>
        /// Yields at most one contact per person: the first of that person's contacts with a
        /// non-empty email. Persons with no such contact add nothing, so the result can be shorter
        /// than the input and is not index-aligned with it. A null list gives an empty result.
        /// </summary>
        private async Task<List<Contact>> GetEmailContacts(List<Guid> persons)
        {
            var result = new List<Contact>();
            if (persons == null)
                return result;

            foreach (var person in persons)
            {
                // The filtered sequence is enumerated twice, once by Count and again by
                // FirstOrDefault.
                var contacts = (await context.ContactRepository.GetAllForPersonAsync(person)).Data.Where(x => !string.IsNullOrEmpty(x.EmailAddress));
                if (contacts.Count() > 0)
                    result.Add(contacts.FirstOrDefault());
            }

            return result;
        }

        /// <summary>
        /// Same selection for organizations, drawing on contacts directly related to each
        /// organization and queried with a default DataQuery.
        /// </summary>
        private async Task<List<Contact>> GetEmailContacts(List<Organization> organizations)
        {
            var result = new List<Contact>();
            if (organizations == null)
                return result;

            foreach (var organization in organizations)
            {
                var contacts = (await context.ContactRepository.GetAllForOrganizationDirectlyRelated(organization.Id, new DataQuery())).Data.Where(x => !string.IsNullOrEmpty(x.EmailAddress));
                if (contacts.Count() > 0)
                    result.Add(contacts.FirstOrDefault());
            }

            return result;
        }

        /// <summary>
        /// Collects every contact email of each organization, not just the first, and merges them
        /// across organizations. Case-insensitive duplicates are dropped, so an address shared by
        /// two organizations appears once.
        /// </summary>
        private async Task<List<string>> GetOrganizationContactEmailsList(List<Guid> organizationIds)
        {
            var result = new List<string>();
            foreach (var organizationId in organizationIds)
            {
                foreach (var mail in await context.ContactRepository.GetOrganizationContactEmails(organizationId))
                {
                    if (!string.IsNullOrEmpty(mail) && !result.Any(x => x.ToUpper() == mail.ToUpper()))
                    {
                        result.Add(mail);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Mirrors the organization email list for mobile phones; the loop variable named mail
        /// holds phone numbers here.
        /// </summary>
        private async Task<List<string>> GetOrganizationContactMobilePhoneList(List<Guid> organizationIds)
        {
            List<string> result = new List<string>();
            foreach (var organizationId in organizationIds)
            {
                foreach (var mail in await context.ContactRepository.GetOrganizationContactMobilePhones(organizationId))
                {
                    if (!string.IsNullOrEmpty(mail) && !result.Any(x => x.ToUpper() == mail.ToUpper()))
                    {
                        result.Add(mail);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Person-based mobile phone counterpart of the email contact selection: each person
        /// contributes the first contact with a non-empty phone, or nothing.
        /// </summary>
        private async Task<List<Contact>> GetMobilePhoneContacts(List<Guid> persons)
        {
            var result = new List<Contact>();
            if (persons == null)
                return result;

            foreach (var person in persons)
            {
                var contacts = (await context.ContactRepository.GetAllForPersonAsync(person)).Data.Where(x => !string.IsNullOrEmpty(x.MobilePhone));
                if (contacts.Count() > 0)
                    result.Add(contacts.FirstOrDefault());
            }

            return result;
        }

        /// <summary>
        /// Organization-based mobile phone counterpart, again using only directly related contacts
        /// and a default DataQuery.
        /// </summary>
        private async Task<List<Contact>> GetMobilePhoneContacts(List<Organization> organizations)
        {
            var result = new List<Contact>();
            if (organizations == null)
                return result;

            foreach (var organization in organizations)
            {
                var contacts = (await context.ContactRepository.GetAllForOrganizationDirectlyRelated(organization.Id, new DataQuery())).Data.Where(x => !string.IsNullOrEmpty(x.MobilePhone));
                if (contacts.Count() > 0)
                    result.Add(contacts.FirstOrDefault());
            }

            return result;
        }

        /// <summary>
        /// Does no filtering: the result has exactly one entry per id, in input order, holding
        /// whatever the repository returns.
        /// </summary>
        private async Task<List<string>> GetPersonFullNames(List<Guid> personIds)
        {
            var result = new List<string>();
            foreach (var personId in personIds)
            {
                result.Add(await context.PersonDAORepository.GetPersonFullName(personId));
            }
            return result;
        }

        /// <summary>
        /// Same one-entry-per-id shape as the full names, using display values instead.
        /// </summary>
        private async Task<List<string>> GetPersonDisplayValues(List<Guid> personIds)
        {
            var result = new List<string>();
            foreach (var personId in personIds)
            {
                result.Add(await context.PersonDAORepository.GetPersonDisplayValue(personId));
            }
            return result;
        }

        /// <summary>
        /// Empty logins are skipped, but duplicates are kept, so the result can be shorter than the
        /// input.
        /// </summary>
        private async Task<List<string>> GetPersonUserLogins(List<Guid> personIds)
        {
            var result = new List<string>();
            foreach (var personId in personIds)
            {
                var login = await context.UserLoginRepository.GetFirstPersonLogin(personId);
                if (!string.IsNullOrEmpty(login))
                {
                    result.Add(login);
                }
            }
            return result;
        }

        /// <summary>
        /// Same rule as logins: empty identification numbers are dropped, and repeats stay.
        /// </summary>
        private async Task<List<string>> GetPersonIdentificationNumbers(List<Guid> personIds)
        {
            var result = new List<string>();
            foreach (var personId in personIds)
            {
                var idNumber = await context.PersonDAORepository.GetPersonIdentificationNumber(personId);
                if (!string.IsNullOrEmpty(idNumber))
                {
                    result.Add(idNumber);
                }
            }
            return result;
        }

        /// <summary>
        /// Flattens text for SMS. Line breaks become spaces first, and "&lt;br /&gt;" is also
        /// turned into a space before tags are stripped. Runs of spaces are collapsed last, so the
        /// spaces added by the earlier steps merge. For example "Hi&lt;br /&gt;\nthere" ends as "Hi
        /// there".
        /// </summary>
        protected string ClearSMSMessage(string v)
        {
            v = v.ReplaceLineBreaks(" ");
            v = v.Replace("<br />", " ");
            v = v.StripHTML();
            v = v.ReplaceMultipleSpaces(" ");
            return v;
        }

        /// <summary>
        /// A null id returns an empty string without a repository call.
        /// </summary>
        private async Task<string> GetLocName(Guid? id)
        {
            if (!id.HasValue)
                return string.Empty;

            return await context.LocationStructureRepository.GetName(id.Value);
        }
    }
}
