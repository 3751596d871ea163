/*
 * Matches an issue's subject against one or more phrases, either as case-insensitive substrings or
 * as regular expressions. The params class reads the phrase and a split flag from the
 * RightOperandValue JSON. CheckConditionAsync takes the stored subject when the issue already
 * exists, otherwise the subject on the in-memory issue, and returns true at the first phrase that
 * matches. The two query methods build the same phrase list and turn the test into Where clauses,
 * using LIKE masks from ConvertRegexToLike for REGEX.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.Domain.Entities.HelpDdesk;
using System.Text.RegularExpressions;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueSubjectConditionParams : ConditionParams
    {
        public string SearchedPhrase { get; set; }
        public bool ValuesSeparatedSemicolons { get; set; }
        public IssueSubjectConditionParams()
        {
        }

        public IssueSubjectConditionParams(ConditionParams c) : base(c)
        {
            // The JSON is read into this same type, and only its two own fields are copied over.
            var p = Newtonsoft.Json.JsonConvert.DeserializeObject<IssueSubjectConditionParams>(c.RightOperandValue);
            this.SearchedPhrase = p.SearchedPhrase;
            this.ValuesSeparatedSemicolons = p.ValuesSeparatedSemicolons;
        }
    }
    public class IssueSubjectCondition : IssueCondition, ISubjectCondition
    {
        public IssueSubjectConditionParams _params { get; private set; }
        private readonly DAOContext context;

        public IssueSubjectCondition(Issue issue, IssueSubjectConditionParams _params, DAOContext context) : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            this._params = _params;
            this.context = context;
        }

        public bool CheckCondition()
        {
            return CheckConditionAsync().GetAwaiter().GetResult();
        }

        public async Task<bool> CheckConditionAsync()
        {
            var issueSubject = string.Empty;
            // An unsaved issue, with an empty id or no stored row, is judged by its in-memory
            // subject. A saved issue is judged by the subject read back from the repository, and a
            // null subject becomes "".
            if (issue.Id == Guid.Empty || !await context.IssueRepository.ExistsIssue(issue.Id))
            {
                issueSubject = issue.Subject ?? "";
            }
            else
            {
                issueSubject = await context.IssueRepository.GetIssueSubject(issue.Id) ?? "";
            }
            var values = new List<string>();
            if (_params.ValuesSeparatedSemicolons)
            {
                // Split keeps empty pieces, so "a;;b" gives "a", "", "b". Under CONTAINS an empty
                // piece matches every subject, because Contains("") is true.
                values = _params.SearchedPhrase.Split(';').ToList();
            }
            else
            {
                values = new List<string>() { _params.SearchedPhrase };
            }
            // Any operator other than CONTAINS or REGEX returns false.
            if (_operator.ToUpper() == "CONTAINS")
            {
                foreach (var value in values)
                {
                    if (issueSubject.ToUpper().Contains(value.ToUpper()))
                        return true;
                }
            }
            else if (_operator.ToUpper() == "REGEX")
            {
                foreach (var v in values)
                {
                    // Each pattern is compiled per call and matched case-sensitively anywhere in
                    // the subject; a malformed pattern makes the Regex constructor throw.
                    var r = new Regex(v);
                    if (r.IsMatch(issueSubject))
                        return true;
                }
            }
            return false;
        }

        public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
        {
            var values = new List<string>();
            if (_params.ValuesSeparatedSemicolons)
            {
                values = _params.SearchedPhrase.Split(';').ToList();
            }
            else
            {
                values = new List<string>() { _params.SearchedPhrase };
            }
            if (_operator.ToUpper() == "CONTAINS")
            {
                // Rows with a null subject are excluded before ToUpper is applied.
                q = q.Where(c => c.Subject != null && values.Any(v => c.Subject.ToUpper().Contains(v.ToUpper())));
            }
            else if (_operator.ToUpper() == "REGEX")
            {
                // The database cannot run a .NET regex, so each piece is turned into an
                // approximate LIKE mask.
                var regexMasks = values.Select(ConvertRegexToLike).ToList();
                q = q.Where(c => c.Subject != null && regexMasks.Any(m => EF.Functions.Like(c.Subject, m)));
            }
            return q;
        }

        public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
        {
            var values = new List<string>();
            if (_params.ValuesSeparatedSemicolons)
            {
                values = _params.SearchedPhrase.Split(';').ToList();
            }
            else
            {
                values = new List<string>() { _params.SearchedPhrase };
            }
            if (_operator.ToUpper() == "CONTAINS")
            {
                // Complement of the true filter, so rows with a null subject are kept.
                q = q.Where(c => c.Subject == null || !values.Any(v => c.Subject.ToUpper().Contains(v.ToUpper())));
            }
            else if (_operator.ToUpper() == "REGEX")
            {
                var regexMasks = values.Select(ConvertRegexToLike).ToList();
                q = q.Where(c => c.Subject == null || !regexMasks.Any(m => EF.Functions.Like(c.Subject, m)));
            }
            return q;
        }

        public static string ConvertRegexToLike(string regexPattern)
        {
            // An empty or blank pattern becomes "%", which matches any non-null subject.
            if (string.IsNullOrWhiteSpace(regexPattern))
            {
                return "%";
            }
            // ".*" must be replaced before "." so that it becomes "%" and not "_*". A "[" directly
            // before "%" or "_" is rewritten as "[[]", the LIKE form of a literal bracket.
            string mask = regexPattern
                .Replace(".*", "%")
                .Replace(".", "_")
                .Replace("^", "")
                .Replace("$", "")
                .Replace("[%", "[[]%")
                .Replace("[_", "[[]_");
            // Anchors are checked on the original pattern. "^abc.*x$" becomes "abc%x" with no
            // outer wildcards, and "a.c" becomes "%a_c%".
            return (regexPattern.StartsWith("^") ? "" : "%") + mask + (regexPattern.EndsWith("$") ? "" : "%");
        }
    }
}
