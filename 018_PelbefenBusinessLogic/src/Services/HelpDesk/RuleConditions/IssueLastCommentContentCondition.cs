/*
 * Decides whether the latest comment on a help desk issue matches a searched phrase, either in
 * memory for one issue or as a filter on an issue query. A CONTAINS operator tests each phrase as
 * a substring and a REGEX operator tests each phrase as a pattern. Each test is tried against both
 * the comment content and its plain-text form, and a match in either counts. The two query methods
 * build correlated subqueries that pick the newest comment by CreatedDate. For REGEX they turn the
 * pattern into a SQL LIKE mask with ConvertRegexToLike.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using System.Linq.Expressions;
using System.Text.RegularExpressions;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueLastCommentContentCondition : IssueCondition, ISubjectCondition
    {
        /// <summary>
        /// Holds the searched phrase, the separator flag and the operator; the operator and left
        /// operand are also passed to the base class.
        /// </summary>
        IssueLastCommentContentConditionParams _params;
        private readonly DAOContext context;

        /// <summary>
        /// The context must stay usable for as long as the queries built by this condition are
        /// enumerated, because they capture its repository sets.
        /// </summary>
        public IssueLastCommentContentCondition(Issue issue,
                                          IssueLastCommentContentConditionParams _params,
                                          DAOContext context) : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            this.context = context;
            this._params = _params;
        }

        /// <summary>
        /// Blocks the calling thread until the async check completes, for callers that cannot
        /// await.
        /// </summary>
        public bool CheckCondition()
        {
            return CheckConditionAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Fetches the last comment's content and plain text for the issue and returns true on the
        /// first phrase that matches either text. An unrecognized operator returns false.
        /// </summary>
        public async Task<bool> CheckConditionAsync()
        {
            List<string> values = new List<string>();

            // A null flag is treated like false. Splitting "a;b" yields two phrases; a trailing
            // ';' yields an empty phrase, which Contains finds in any non-null text.
            if (_params.ValuesSeparatedSemicolons == true)
            {
                values = _params.SearchedPhrase.Split(';').ToList();
            }
            else
            {
                values = new List<string>
                {
                _params.SearchedPhrase
                };
            }

            // Either text may be null, for example when the issue has no comment, and every test
            // below checks for null first.
            var issueLastComment = await context
                                      .IssueCommentRepository
                                      .GetLastIssueCommentContent(issue.Id);

            var issueLastCommentPlainText = await context
                                      .IssueCommentRepository
                                      .GetLastIssueCommentContentPlainText(issue.Id);

            // Both sides are upper-cased, so "Refund" matches "REFUND please".
            if (_operator.ToUpper() == "CONTAINS")
            {
                foreach (var item in values)
                {
                    // Check if issueLastComment is not null before calling ToUpper()
                    if (issueLastComment?.ToUpper().Contains(item.ToUpper()) == true)
                    {
                        return true;
                    }

                    // Check if issueLastCommentPlainText is not null before calling ToUpper()
                    if (issueLastCommentPlainText?.ToUpper().Contains(item.ToUpper()) == true)
                    {
                        return true;
                    }
                }
            }
            else if (_operator.ToUpper() == "REGEX")
            {
                foreach (var item in values)
                {
                    // Each phrase is compiled as a .NET pattern, which matches anywhere in the
                    // text and is case-sensitive by default; an invalid pattern throws from the
                    // constructor.
                    var regex = new Regex(item);
                    if (issueLastComment != null && regex.IsMatch(issueLastComment))
                    {
                        return true;
                    }
                    else if (issueLastCommentPlainText != null && regex.IsMatch(issueLastCommentPlainText))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Narrows the query to issues whose newest comment matches. An unrecognized operator
        /// returns the query unchanged.
        /// </summary>
        public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
        {
            if (_operator.ToUpper() == "CONTAINS")
            {
                List<string> phrases = _params.ValuesSeparatedSemicolons == true
                    ? _params.SearchedPhrase.Split(';').ToList()
                    : new List<string> { _params.SearchedPhrase };

                IQueryable<IssueEF> matches = null;
                foreach (var phrase in phrases)
                {
                    // The subquery orders the issue's comments by CreatedDate descending and takes
                    // the first, so only the newest comment is tested. Case sensitivity depends on
                    // the database translation, not on ToUpper.
                    var part = q.Where(c => (context
                                               .IssueCommentRepository
                                               .EFIssueComment
                                               .Where(x => x.IssueId == c.Id)
                                               .OrderByDescending(x => x.CreatedDate)
                                               .Select(x => x.Content)
                                               .FirstOrDefault()
                                               ).Contains(phrase) ||

                                    context
                                               .IssueCommentRepository
                                               .EFIssueComment
                                               .Where(x => x.IssueId == c.Id)
                                               .OrderByDescending(x => x.CreatedDate)
                                               .Select(x => x.ContentPlainText)
                                               .FirstOrDefault()
                                               .Contains(phrase));
                    // Union joins the per-phrase results, so an issue matching several phrases
                    // appears once. Together they form an OR over the phrases.
                    matches = matches == null ? part : matches.Union(part);
                }
                q = matches;
            }
            else if (_operator.ToUpper() == "REGEX")
            {
                // The whole SearchedPhrase becomes a single mask and is not split on semicolons,
                // unlike the CONTAINS branch.
                string regexMask = ConvertRegexToLike(_params.SearchedPhrase);

                // LIKE must match the whole column value. A mask "abc" matches only a comment
                // equal to "abc", while Regex.IsMatch in CheckConditionAsync also finds it inside
                // longer text.
                q = q.Where(c => ((EF.Functions.Like(
                                               context
                                               .IssueCommentRepository
                                               .EFIssueComment
                                               .Where(x => x.IssueId == c.Id)
                                               .OrderByDescending(x => x.CreatedDate)
                                               .Select(x => x.Content)
                                               .FirstOrDefault(), 
                                               regexMask)) ||

                                    EF.Functions.Like(
                                               context
                                               .IssueCommentRepository
                                               .EFIssueComment
                                               .Where(x => x.IssueId == c.Id)
                                               .OrderByDescending(x => x.CreatedDate)
                                               .Select(x => x.ContentPlainText)
                                               .FirstOrDefault(),
                                               regexMask)));
            }
             
            return q;
        }

        /// <summary>
        /// Narrows the query to issues whose newest comment matches none of the phrases, the
        /// complement of GetDataQueryOnTrue.
        /// </summary>
        public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
        {
            if (_operator.ToUpper() == "CONTAINS")
            {
                List<string> phrases = _params.ValuesSeparatedSemicolons == true
                    ? _params.SearchedPhrase.Split(';').ToList()
                    : new List<string> { _params.SearchedPhrase };

                // The phrases are split as in the in-memory check and none of them may occur, but
                // case sensitivity follows the database collation rather than ToUpper. So the
                // query result and CheckConditionAsync can disagree for the same ticket.
                foreach (var phrase in phrases)
                {
                    // Each pass adds another Where, so the filters are ANDed: an issue survives
                    // only if no phrase occurs in either its content or its plain text.
                    q = q.Where(c => !(context
                                               .IssueCommentRepository
                                               .EFIssueComment
                                               .Where(x => x.IssueId == c.Id)
                                               .OrderByDescending(x => x.CreatedDate)
                                               .Select(x => x.Content)
                                               .FirstOrDefault()
                                               ).Contains(phrase)


                                    &&

                                    !(context
                                               .IssueCommentRepository
                                               .EFIssueComment
                                               .Where(x => x.IssueId == c.Id)
                                               .OrderByDescending(x => x.CreatedDate)
                                               .Select(x => x.ContentPlainText)
                                               .FirstOrDefault()
                                               .Contains(phrase))

                                    );
                }
            }
            else if (_operator.ToUpper() == "REGEX")
            {
                // The same single mask as in GetDataQueryOnTrue; both columns must fail to match
                // it.
                string regexMask = ConvertRegexToLike(_params.SearchedPhrase);

                q = q.Where(c => !EF.Functions.Like(
                                           context
                                           .IssueCommentRepository
                                           .EFIssueComment
                                           .Where(x => x.IssueId == c.Id)
                                           .OrderByDescending(x => x.CreatedDate)
                                           .Select(x => x.Content)
                                           .FirstOrDefault(),
                                           regexMask)
                                   &&
                                   !EF.Functions.Like(context
                                           .IssueCommentRepository
                                           .EFIssueComment
                                           .Where(x => x.IssueId == c.Id)
                                           .OrderByDescending(x => x.CreatedDate)
                                           .Select(x => x.ContentPlainText)
                                           .FirstOrDefault(),
                                           regexMask));
            }

            return q;
        }

        /// <summary>
        /// Rewrites a simple regex into a LIKE mask by plain text replacement. For example,
        /// "^abc.*def$" becomes "abc%def" and "a.c" becomes "a_c".
        /// </summary>
        public static string ConvertRegexToLike(string regexPattern)
        {
            // A null, empty or whitespace pattern gives "%", which LIKE matches against any
            // non-null value.
            if (string.IsNullOrWhiteSpace(regexPattern))
                return "%";

            // Replace .* with %, . with _
            // Remove ^...$ anchors because SQL LIKE matches whole strings implicitly
            // Escape literal % and _ by wrapping in brackets

            return regexPattern
                .Replace(".*", "%")
                .Replace(".", "_")
                .Replace("^", "")
                .Replace("$", "")
                .Replace("[%", "[[]%")
                .Replace("[_", "[[]_");
        }
    }
}
