using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{    
    /// <summary>
    /// Parameters for issue last comment author email condition
    /// Contains all necessary data to evaluate the condition
    /// </summary>
    public class IssueLastCommentAuthorEmailConditionParams : ConditionParams
    {
        /// <summary>
        /// Email address of the last comment author
        /// </summary>
        public string LastCommentAuthorEmail { get; set; }

        /// <summary>
        /// Initializes a new instance of IssueLastCommentAuthorEmailConditionParams class
        /// </summary>
        public IssueLastCommentAuthorEmailConditionParams() : base() 
        {
        }

        /// <summary>
        /// Initializes a new instance of IssueLastCommentAuthorEmailConditionParams class from base condition params
        /// Deserializes the RightOperandValue JSON to extract LastCommentAuthorEmail
        /// </summary>
        /// <param name="c">Base condition parameters</param>
        public IssueLastCommentAuthorEmailConditionParams(ConditionParams c) : base(c)
        {
            // RightOperandValue holds JSON shaped like this class; only LastCommentAuthorEmail is
            // taken from it. A null or "null" value yields a null object and throws here.
            this.LastCommentAuthorEmail = Newtonsoft.Json.JsonConvert.DeserializeObject<IssueLastCommentAuthorEmailConditionParams>(c.RightOperandValue).LastCommentAuthorEmail;
        }
    }
    /// <summary>
    /// Condition that checks the email address of the last comment author in an issue
    /// Evaluates if the last comment author's email matches specified criteria
    /// </summary>
    public class IssueLastCommentAuthorEmailCondition : IssueCondition, ISubjectCondition
    {
        /// <summary>
        /// Email to compare (value of phrase separated by semicolons)
        /// </summary>
        public string LastCommentAuthorEmail { get; private set; }

        /// <summary>
        /// Supplies the comment and person repositories used to gather the author's emails.
        /// </summary>
        DAOContext context;

        /// <summary>
        /// Initializes a new instance of IssueLastCommentAuthorEmailCondition class
        /// </summary>
        /// <param name="issue">Issue instance</param>
        /// <param name="_params">Parameters with email to compare</param>
        public IssueLastCommentAuthorEmailCondition(Issue issue, IssueLastCommentAuthorEmailConditionParams _params, DAOContext context) : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            // May be null if the JSON lacked the field; CheckConditionAsync then throws when
            // splitting it.
            this.LastCommentAuthorEmail = _params.LastCommentAuthorEmail;
            this.context = context;
        }

        /// <summary>
        /// Checks condition on last comment author email
        /// </summary>
        /// <returns>true: author's email matches criteria; false: author's email does not match criteria</returns>
        public bool CheckCondition()
        {
            // Blocks on the async check so callers of the synchronous interface get the same
            // result.
            return CheckConditionAsync().GetAwaiter().GetResult();
        }
        public async Task<bool> CheckConditionAsync()
        {
            // Duplicates are allowed in this list; they do not change the result of Any.
            var allAuthorEmails = new List<string>();

            // Obtengo el email del autor del último comentario
            allAuthorEmails.Add(await this.context.IssueCommentRepository.GetLastIssueCommentAuthorEmail(issue.Id));

            // Obtengo el ID del autor del último comentario
            var authorId = await this.context.IssueCommentRepository.GetLastIssueCommentAuthorId(issue.Id);
            // Without an author id only the comment's own email is checked; with one, every known
            // address of that person also counts.
            if (authorId != null)
            {
                // Si tengo el ID, busco los emails asociados a esa persona
                allAuthorEmails.AddRange(await this.context.PersonDAORepository.GetAllPersonEmails((Guid)authorId));
            }

            // Removes the null the comment lookup may return, along with blank stored emails, so
            // Contains is never called on null.
            allAuthorEmails = allAuthorEmails.Where(x => !string.IsNullOrWhiteSpace(x)).ToList(); // Elimino posibles valores vacíos
            var lastCommentAuthorEmailPhrases = this.LastCommentAuthorEmail.Split(';', System.StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()).ToList();

            // The operator is compared case-insensitively; any value other than "IN" or "NOT IN"
            // makes the condition false.
            if (_operator.ToUpper() == "IN")
            {
                // With no usable phrases "IN" is always false, even if the author has addresses.
                if (!lastCommentAuthorEmailPhrases.Any())
                    return false;

                return allAuthorEmails.Any(email =>
                    lastCommentAuthorEmailPhrases.Any(phrase =>
                        email.Contains(phrase, StringComparison.OrdinalIgnoreCase)));
            }
            else if (_operator.ToUpper() == "NOT IN")
            {
                // With no usable phrases "NOT IN" is always true, mirroring the empty "IN" case.
                if (!lastCommentAuthorEmailPhrases.Any())
                    return true;

                // With no known author addresses, "NOT IN" yields true and "IN" yields false.
                return !allAuthorEmails.Any(email =>
                    lastCommentAuthorEmailPhrases.Any(phrase =>
                        email.Contains(phrase, StringComparison.OrdinalIgnoreCase)));
            }
            else
                return false;
        }

        /// <summary>
        /// Filters issues where the last comment author's email matches criteria (returns true)
        /// </summary>
        /// <param name="q">Query to filter</param>
        /// <returns>Filtered query</returns>
        public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Filters issues where the last comment author's email does not match criteria (returns false)
        /// </summary>
        /// <param name="q">Query to filter</param>
        /// <returns>Filtered query</returns>
        public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
        {
            throw new System.NotImplementedException();
        }
    }
}
