/*
 * Decides whether an issue's description contains one or more search phrases, either as
 * case-insensitive substrings (CONTAINS) or as regular expressions (REGEX). The params class reads
 * the phrase and the semicolon flag from the JSON in the right operand. CheckConditionAsync
 * evaluates a single issue in memory, and reads the stored description once the issue exists in
 * the database. GetDataQueryOnTrue and GetDataQueryOnFalse add complementary filters to an IssueEF
 * query. The query side cannot run a regular expression, so for REGEX ConvertRegexToLike turns the
 * pattern into an SQL LIKE mask instead.
 */
namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
    using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.DataAccess.Entities.Models;
    using Pelbefen.Domain.Entities.HelpDdesk;
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Newtonsoft.Json;
    using System.Collections.Generic;
    using Pelbefen.Domain.Entities.CMDB.Attributes;
    using Microsoft.EntityFrameworkCore;

    /// <summary>
    /// Issue condition params
    /// </summary>
    public class IssueDescriptionConditionParams : ConditionParams
    {
        /// <summary>
        /// Searched phrase
        /// </summary>
        public string SearchedPhrase { get; set; }

        /// <summary>
        /// Shows that values for search are separated by semicolons
        /// </summary>
        public bool ValuesSeparatedSemicolons { get; set; }

        /// <summary>
        /// Empty constructor
        /// </summary>
        public IssueDescriptionConditionParams() : base()
        {
        }

        /// <summary>
        /// Constructor base params condition
        /// </summary>
        /// <param name="c">Base condition</param>
        public IssueDescriptionConditionParams(ConditionParams c) : base(c)
        {
            // The right operand holds a JSON object, and only SearchedPhrase and
            // ValuesSeparatedSemicolons are copied from the parsed result.
            IssueDescriptionConditionParams parsed = JsonConvert.DeserializeObject<IssueDescriptionConditionParams>(c.RightOperandValue);
            this.SearchedPhrase = parsed.SearchedPhrase;
            this.ValuesSeparatedSemicolons = parsed.ValuesSeparatedSemicolons;
        }
    }

    /// <summary>
    /// Issue condition
    /// </summary>
    public class IssueDescriptionCondition : IssueCondition, ISubjectCondition
    {
        /// <summary>
        /// Database context
        /// </summary>
        private readonly DAOContext context;

        /// <summary>
        /// Params to condition
        /// </summary>
        public IssueDescriptionConditionParams _params { get; private set; }

        /// <summary>
        /// Constructor with params
        /// </summary>
        /// <param name="issue">Analysed issue</param>
        /// <param name="_params">Params</param>
        /// <param name="context">Database context</param>
        public IssueDescriptionCondition(Issue issue, IssueDescriptionConditionParams _params, DAOContext context)
            : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            this._params = _params;
            this.context = context;
        }

        /// <summary>
        /// Check condition
        /// </summary>
        public bool CheckCondition()
        {
            return this.CheckConditionAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Check condition
        /// </summary>
        public async Task<bool> CheckConditionAsync()
        {
            string desc = string.Empty;
            // A new issue (empty Id) or one not yet saved has only its in-memory description,
            // while a saved issue is reread from the repository so the stored text is checked.
            // Null becomes "" so that ToUpper and IsMatch below never receive null.
            if (issue.Id == Guid.Empty || !await context.IssueRepository.ExistsIssue(issue.Id))
            {
                desc = issue.Description ?? "";
            }
            else
            {
                desc = await context.IssueRepository.GetIssueDescription(issue.Id) ?? "";
            }

            // pokud v ni obsahuje hlídanou hodnotu
            List<string> values = new List<string>();
            // With the flag set, "foo;bar" gives ["foo","bar"] and a match on either one is
            // enough. A trailing semicolon adds an empty entry, which every description contains.
            // SearchedPhrase must not be null, or Split and ToUpper throw.
            if (_params.ValuesSeparatedSemicolons)
            {
                values = _params.SearchedPhrase.Split(';').ToList();
            }
            else
            {
                values = new List<string>() { _params.SearchedPhrase };
            }

            // The operator is compared upper-cased, so "contains" also works. An unknown operator
            // falls through to false.
            if (_operator.ToUpper() == "CONTAINS")
            {
                foreach (var value in values)
                {
                    // Both sides are upper-cased, so the value "Printer" matches the description
                    // "PRINTER DOWN".
                    if (desc.ToUpper().Contains(value.ToUpper()))
                    {
                        return true;
                    }
                }
            }
            else if (_operator.ToUpper() == "REGEX")
            {
                foreach (var value in values)
                {
                    // Each entry is used as a raw pattern, case-sensitive and unanchored. An
                    // invalid pattern makes the Regex constructor throw ArgumentException.
                    var reg = new System.Text.RegularExpressions.Regex(value);
                    if (reg.IsMatch(desc))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Finish query
        /// </summary>
        /// <param name="q">Query to finish</param>
        /// <returns>Finished query</returns>
        public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
        {
            // Builds the same value list as CheckConditionAsync; the list is captured by the
            // lambda below.
            if (_operator.ToUpper() == "CONTAINS")
            {
                List<string> values = new List<string>();
                if (_params.ValuesSeparatedSemicolons)
                {
                    values = _params.SearchedPhrase.Split(';').ToList();
                }
                else
                {
                    values = new List<string>() { _params.SearchedPhrase };
                }
                // Rows with a null Description are excluded. A row passes if any value occurs in
                // it, with both sides upper-cased.
                q = q.Where(c => c.Description != null && values.Any(v => c.Description.ToUpper().Contains(v.ToUpper())));
            }
            else if (_operator.ToUpper() == "REGEX")
            {
                // The whole SearchedPhrase becomes one LIKE mask, even when the semicolon flag is
                // set.
                var regexMask = ConvertRegexToLike(_params.SearchedPhrase);
                q = q.Where(c => c.Description != null && EF.Functions.Like(c.Description, regexMask));
            }
            return q;
        }

        /// <summary>
        /// Finish query
        /// </summary>
        /// <param name="q">Query to finish</param>
        /// <returns>Finished query</returns>
        public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
        {
            if (_operator.ToUpper() == "CONTAINS")
            {
                List<string> values = new List<string>();
                if (_params.ValuesSeparatedSemicolons)
                {
                    values = _params.SearchedPhrase.Split(';').ToList();
                }
                else
                {
                    values = new List<string>() { _params.SearchedPhrase };
                }
                // This is the complement of GetDataQueryOnTrue: a null description counts as
                // containing none of the values, so such issues fall on the false side.
                q = q.Where(c => c.Description == null || !values.Any(v => c.Description.ToUpper().Contains(v.ToUpper())));
            }
            else if (_operator.ToUpper() == "REGEX")
            {
                var regexMask = ConvertRegexToLike(_params.SearchedPhrase);
                // Null descriptions go to the false side here as well, mirroring the true filter.
                q = q.Where(c => c.Description == null || !EF.Functions.Like(c.Description, regexMask));
            }
            return q;
        }

        /// <summary>
        /// Approximates a regular expression with an SQL LIKE mask through plain text replacements.
        /// For example, "^abc.*d$" becomes "abc%d" and "a.c" becomes "%a_c%". A null or whitespace
        /// pattern gives "%", which matches any non-null text.
        /// </summary>
        public static string ConvertRegexToLike(string regexPattern)
        {
            if (string.IsNullOrWhiteSpace(regexPattern))
                return "%";

            // 1. Nahradíme .* na %
            // 2. Nahradíme . na _
            string mask = regexPattern
                .Replace(".*", "%") // Nejčastější náhrada z Regex do SQL
                .Replace(".", "_")  // Jeden znak z Regex
                .Replace("^", "")   // V SQL LIKE nepotřebujeme kotvu ^
                .Replace("$", "")   // V SQL LIKE nepotřebujeme kotvu $
                .Replace("[%", "[[]%") // Escapování hranatých závorek, pokud je to potřeba
                .Replace("[_", "[[]_");
            // An unanchored regex may match anywhere, so the mask gets a % on each side that is
            // not anchored by ^ or $.
            if (!regexPattern.StartsWith("^"))
                mask = "%" + mask;
            if (!regexPattern.EndsWith("$"))
                mask = mask + "%";
            return mask;
        }
    }
}
