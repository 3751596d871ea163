using System.Net;
using System.Text;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.Issues;

/// <summary>
/// The comments of an issue as one HTML block for e-mail placeholders ({Comments} and its
/// variants), oldest first, each with its date and author.
/// </summary>
public class IssueCommentEmailService
{
    private readonly DAOContext context;

    public IssueCommentEmailService(DAOContext context)
    {
        this.context = context;
    }

    /// <summary>
    /// The issue's comments; internal entries only when isForCI is set. personId, when given,
    /// keeps only that person's comments.
    /// </summary>
    public Task<string> GetIssueComments(Guid issueId, Guid? personId, bool isForCI, LanguageCode languageCode)
        => GetIssueComments(issueId, personId, isForCI, false, languageCode);

    /// <summary>
    /// As above; for the owner (the reporter) internal entries are never included.
    /// </summary>
    public async Task<string> GetIssueComments(Guid issueId, Guid? personId, bool isForCI, bool isForOwner, LanguageCode languageCode)
    {
        bool includeInternal = isForCI && !isForOwner;
        var comments = (await context.IssueCommentRepository.GetAllForIssueAsNoTrackingAsync(issueId)).Data
            .Where(x => includeInternal || !x.IsInternalEntry)
            .OrderBy(x => x.CreatedDate)
            .ToList();

        var authorNames = new Dictionary<Guid, string>();
        var authorPersons = new Dictionary<Guid, Guid?>();
        var builder = new StringBuilder();
        foreach (var comment in comments)
        {
            string author = comment.AuthorEmail;
            if (comment.UserIdentityId.HasValue)
            {
                var identityId = comment.UserIdentityId.Value;
                if (personId.HasValue)
                {
                    if (!authorPersons.TryGetValue(identityId, out var authorPersonId))
                    {
                        authorPersonId = (await context.UserIdentityRepository.GetAsync(identityId)).Data.FirstOrDefault()?.PersonId;
                        authorPersons[identityId] = authorPersonId;
                    }
                    if (authorPersonId != personId)
                        continue;
                }
                if (!authorNames.TryGetValue(identityId, out var name))
                {
                    name = await context.PersonDAORepository.GetPersonFullNameByIdentity(identityId);
                    authorNames[identityId] = name;
                }
                if (!string.IsNullOrWhiteSpace(name))
                    author = name;
            }
            else if (personId.HasValue)
            {
                continue;
            }

            builder.Append("<p><b>")
                .Append(comment.CreatedDate.ToString("yyyy-MM-dd HH:mm"))
                .Append(' ')
                .Append(WebUtility.HtmlEncode(author ?? string.Empty))
                .Append("</b><br/>")
                .Append(comment.Content ?? string.Empty)
                .Append("</p>");
        }

        return builder.ToString();
    }
}
