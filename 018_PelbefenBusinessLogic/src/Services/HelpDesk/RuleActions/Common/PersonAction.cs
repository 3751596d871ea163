/*
 * Fills placeholders in the To, Subject and Contents of a person-targeted action from one person's
 * record, contacts, logins, issues and the configured base URL. The public field-model method
 * loads the person, their first email contact and the BaseURL setting once, then runs the content
 * through link, last-login and generic Person replacement, the subject through generic replacement
 * only, and the To field through recipient replacement. A separate method fills Recipient tokens
 * for a given recipient email. All data is read through the shared DAOContext.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using System.Text.RegularExpressions;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;

using Common.PlaceholderReplacers;

public abstract class PersonAction
{
    /// <summary>
    /// Taken from the constructor's first argument; every lookup in this class is keyed by it.
    /// </summary>
    protected Guid personId { get; private set; }
    protected DAOContext context { get; private set; }
    protected PersonAction(Guid documentId, DAOContext context)
    {
        this.personId = documentId;
        this.context = context;
    }

    /// <summary>
    /// Copies the three email fields into the placeholder model, reuses the overload below, and
    /// copies the results back into a new params object.
    /// </summary>
    public async Task<SendPersonEmailActionParams> ReplacePlaceholderFields(SendPersonEmailActionParams _params)
    {
        var modelWithFieldsProcessed = await ReplacePlaceholderFields(new PersonFieldsWithPlaceholders()
        {
            To = _params.To,
            Subject = _params.Subject,
            Contents = _params.Contents
        });
        return new SendPersonEmailActionParams()
        {
            To = modelWithFieldsProcessed.To,
            Subject = modelWithFieldsProcessed.Subject,
            Contents = modelWithFieldsProcessed.Contents
        };
    }

    public async Task<PersonFieldsWithPlaceholders> ReplacePlaceholderFields(PersonFieldsWithPlaceholders fields)
    {
        var to = fields.To;
        var subject = fields.Subject;
        var contents = fields.Contents;
        // Only the first returned person is used; it may be null if none is found.
        var persons = await context.PersonDAORepository.GetAsync(personId);
        var person = persons.Data.FirstOrDefault();
        // Yields at most one contact here, since only this person's id is passed.
        var emailContacts = await GetEmailContacts([personId]);
        var configuration = (await context.Configuration.GetByKey(ConfigurationKey.BaseURL)).Data.FirstOrDefault();
        contents = ReplaceIssueLink(contents, person, configuration?.Value);
        // Runs before the generic Person replacement so the UserLogins tokens are already gone
        // when that replacer sees the text.
        contents = await ReplaceLastAddedUserLogin(contents, person);
        contents = await ReplaceTextPlaceholderFields(contents, person);
        subject = await ReplaceTextPlaceholderFields(subject, person);
        to = await ReplacePerosnRecipientsPlaceholderFields(to, emailContacts, person);

        return new PersonFieldsWithPlaceholders()
        {
            To = to,
            Contents = contents,
            Subject = subject
        };
    }

    /// <summary>
    /// A null or empty text gives an empty string; each token is looked up only when it appears.
    /// </summary>
    public async Task<string> ReplacePlaceholderFields_Recipient(string recipientEmail, string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }

        var recipientId = await context.PersonDAORepository.GetPersonIdByMail(recipientEmail);
        var result = text;

        if (result.Contains("{Recipient.Id}"))
        {
            // An unknown email leaves recipientId null, and a null Guid? prints as an empty
            // string, so the token is simply removed.
            result = result.Replace("{Recipient.Id}", recipientId.ToString());
        }

        if (result.Contains("{Recipient.GridIssues.DefaultView.Id}") && recipientId.HasValue)
        {
            var firstIdentityIdOfUser = await context.UserIdentityRepository.GetFirstIdentityIdByPersonId(recipientId);
            // A missing identity or view gives a null id, which also prints as an empty string.
            Guid? gridIssuesDefaultViewId = firstIdentityIdOfUser.HasValue ? await context.UIViewDefinition.GetViewDefinitionId("GridIssues", "Default view", firstIdentityIdOfUser.Value) : null;
            result = result.Replace("{Recipient.GridIssues.DefaultView.Id}", gridIssuesDefaultViewId.ToString());
        } 
        else
        {
            // Reached when the token is absent or the recipient is unknown, so the token never
            // survives.
            result = result.Replace("{Recipient.GridIssues.DefaultView.Id}", "");
        }

        return result;
    }

    protected async Task<string> ReplaceTextPlaceholderFields(string? text, Person person)
    {
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }
        var result = text;

        var personReplacer = new PersonPlaceholderReplacer(context);
        if (result.Contains("{Person."))
        {
            // Delegates all {Person.*} tokens to the shared replacer with an empty extra-value
            // list.
            result = await personReplacer.Replace("{Person.", result, [], person);
        }
        return result;
    }

    private async Task<string> ReplaceLastAddedUserLogin(string? text, Person person)
    {
        if (!text.Contains("{Person.UserLogins.LastAdded"))
        {
            return text;
        }
        // Sorted newest first, so FirstOrDefault picks the most recently created login; with no
        // logins both tokens become empty.
        var logins = (await context.UserLoginRepository.GetUserLoginsByPersonIdAsNoTracking(person.Id)).OrderByDescending(x => x.CreatedDate);
        var result = text;
        var lastAddedUserLogin = logins.FirstOrDefault();
        result = result.Replace("{Person.UserLogins.LastAdded.Username}", lastAddedUserLogin?.Username ?? "");
        result = result.Replace("{Person.UserLogins.LastAdded.PasswordAutomaticallyGenerated}", lastAddedUserLogin != null && lastAddedUserLogin.IsPasswordAutomaticallyGenerated ? lastAddedUserLogin.GetAutomaticallyGeneratedPassword() : "");
        return result;
    }


    private string? ReplaceIssueLink(string? text, Person person, string baseUrl)
    {
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }

        var configUrl = baseUrl;
        var result = text;
        // Matches a link token followed by a dot and a braced label, such as
        // {PelbefenLink}.{'Open'}.
        var regex = new Regex(@"\{PelbefenLink\}\.\{[^{}]*\}");
        if (regex.IsMatch(result))
        {
            var results = regex.Matches(result);
            for (var i = 0; i < results.Count(); i++)
            {
                var currentMatch = results[i].Value;
                // For {PelbefenLink}.{'Open'}, splitting on the dot gives {'Open'}, and stripping
                // the quote-brace pairs leaves Open as the anchor text.
                var textInsideLink = currentMatch.Split('.').Length > 1 ? currentMatch.Split('.')[1].Replace("{'", "").Replace("'}", "") : "{PelbefenLink}";
                var newLinkText = $"<a target='_blank' href='{configUrl}'>{textInsideLink}</a>";
                result = result.Replace(currentMatch, newLinkText);
            }
        }

        // Any bare link token left after the anchors are built becomes the plain base URL.
        result = result.Replace("{PelbefenLink}", configUrl);

        return result;
    }

    private async Task<string> ReplacePerosnRecipientsPlaceholderFields(string? to, List<Contact>? contacts, Person person)
    {
        if (string.IsNullOrEmpty(to))
        {
            return string.Empty;
        }

        var result = to;
        // The token is replaced only when at least one assignee id comes back; otherwise it stays
        // in the result unchanged.
        if (result.Contains("@{EmailAssigneesOfPersonOpenIssues}"))
        {
            var distinctAssigneePersonIds = await context.IssueRepository.GetDistinctAssigneePersonIdsOfIssuesWithReporter(personId);
            if (distinctAssigneePersonIds != null && distinctAssigneePersonIds.Count > 0)
            {
                var assigneePersonEmails = await GetEmails(distinctAssigneePersonIds);
                result = result.Replace("@{EmailAssigneesOfPersonOpenIssues}", string.Join(";", assigneePersonEmails));
            }
        }

        if (contacts != null && contacts.Count != 0)
        {
            // Both the email and the phone come from the first contact, which GetEmailContacts
            // guarantees has a non-empty email address.
            result = result.Replace("@{Person}", contacts.First().EmailAddress);
            result = result.Replace("+{Person}", contacts.First().MobilePhone);
        }
        if (person != null)
        {
            result = result.Replace("id{Person}", person.Id.ToString());
        }
        return result;
    }

    private async Task<List<Contact>> GetEmailContacts(List<Guid>? persons)
    {
        var result = new List<Contact>();
        if (persons == null)
        {
            return result;
        }
        foreach (var personId in persons)
        {
            // Keeps only contacts that have an email; a person with none adds nothing to the
            // result.
            var contacts = (await context.ContactRepository.GetAllForPersonAsync(personId)).Data.Where(x => !string.IsNullOrEmpty(x.EmailAddress));
            if (contacts.Count() > 0)
                result.Add(contacts.FirstOrDefault());
        }
        return result;
    }

    private async Task<List<string>> GetEmails(List<Guid?> personIds)
    {
        var result = new List<string>();

        foreach (var id in personIds)
        {
            if (id != null)
            {
                var mail = await context.PersonDAORepository.GetFirstPersonEmail(id.Value);

                if (!string.IsNullOrEmpty(mail) && !result.Any(x => x.ToUpper() == mail.ToUpper()))
                {
                    result.Add(mail);
                }
            }
        }
        return result;
    }
}
