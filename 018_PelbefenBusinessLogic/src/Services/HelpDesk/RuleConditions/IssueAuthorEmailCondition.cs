/*
 * Checks an issue's author email against a semicolon-separated list of fragments, both for one
 * issue and as query filters over stored issues. The parameter class reads the list from the
 * rule's JSON right operand. The condition then matches by substring against the email stored on
 * the issue or, when that is empty, against the author person's emails. CheckConditionAsync
 * compares in memory with string.Contains and the values exactly as written. The query methods
 * upper-case both sides and combine one filter per fragment. The false-side query for each
 * operator is built the same way as the true-side query of the other operator.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using System.Collections.Generic;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueAuthorEmailConditionParams : ConditionParams
    {
        public string AuthorEmails { get; set; }

        public IssueAuthorEmailConditionParams() : base() { }
        public IssueAuthorEmailConditionParams(ConditionParams c) : base(c)
        {
            // Deserializes RightOperandValue as this same type and keeps only AuthorEmails, for
            // example {"AuthorEmails":"help;desk"}.
            this.AuthorEmails = JsonConvert.DeserializeObject<IssueAuthorEmailConditionParams>(c.RightOperandValue).AuthorEmails;
        }
    }

    public class IssueAuthorEmailCondition : IssueCondition, ISubjectCondition
    {
        private DAOContext context;
        /// <summary>
        /// One string of email fragments separated by semicolons; it is split again on every
        /// evaluation.
        /// </summary>
        public string AuthorEmails { get; private set; }

        public IssueAuthorEmailCondition(Issue issue,IssueAuthorEmailConditionParams _params, DAOContext context)
            : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            this.AuthorEmails = _params.AuthorEmails;
            this.context = context;
        }

        public bool CheckCondition()
        {
            var task = CheckConditionAsync();
            var result = task.GetAwaiter().GetResult();
            return result;
        }

        public async Task<bool> CheckConditionAsync()
        {
            // Looks first at the email stored on the issue. When that is null or empty, it uses
            // the first email the repository returns for the author person, and it stays empty if
            // there is no author or no email.
            var issueAuthorEmail = await context.IssueRepository.GetIssueAuthorEmail(issue.Id);

            if (String.IsNullOrEmpty(issueAuthorEmail))
            {

                var authorId = await context.IssueRepository.GetIssueAuthorId(issue.Id);

                if (authorId.HasValue)
                {
                    var emails = await context.PersonDAORepository.GetAllPersonEmails(authorId.Value);
                    issueAuthorEmail = emails.FirstOrDefault();
                }

            }

            // create list from AuthorEmails
            List<string> _values = AuthorEmails.Split(';', StringSplitOptions.RemoveEmptyEntries).ToList();

            if (_operator.ToUpper() == "IN")
            {
                if (String.IsNullOrEmpty(issueAuthorEmail)) return false;

                // Matching is an ordinal substring test, so a value "desk" matches any author
                // email that contains "desk" with the same letter case.
                return _values.Any(x => issueAuthorEmail.Contains(x));
            }
            else if (_operator.ToUpper() == "NOT IN")
            {
                // An issue whose author has no email counts as not being in the list.
                if (String.IsNullOrEmpty(issueAuthorEmail)) return true;

                return !_values.Any(x => issueAuthorEmail.Contains(x));
            }

            return false;
        }

        public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
        {
            // Values are upper-cased here, and each column is upper-cased inside the query, so the
            // database filter ignores letter case, unlike CheckConditionAsync.
            var _values = this.AuthorEmails.Split(';', StringSplitOptions.RemoveEmptyEntries).Select(x => x.ToUpper()).ToList();

            if (_operator.ToUpper() == "IN")
            {
                // With no values, the query is returned unfiltered.
                if (_values.Count > 0)
                {
                    // The first fragment seeds the query, and each remaining fragment is added
                    // with Union, which gives an OR across fragments. An issue matches through its
                    // own AuthorEmail or through any contact email of its author, even when
                    // AuthorEmail is set.
                    string firstEmail = _values.FirstOrDefault();

                    var matching = q.Where(x => (!String.IsNullOrEmpty(x.AuthorEmail)
                                        && x.AuthorEmail.ToUpper().Contains(firstEmail))
                                     || (x.AuthorId.HasValue && x.Author.ContactRelation.Any(cr => cr.Contact != null
                                                                && cr.Contact.EmailAddress.ToUpper().Contains(firstEmail))));

                    _values.Remove(firstEmail);
                    foreach (string email in _values)
                    {
                        matching = matching.Union(q.Where(x => (!String.IsNullOrEmpty(x.AuthorEmail) 
                                                    && x.AuthorEmail.ToUpper().Contains(email))
                                                    || (x.AuthorId.HasValue && x.Author.ContactRelation.Any(cr => cr.Contact != null 
                                                                                && cr.Contact.EmailAddress.ToUpper().Contains(email)))));

                    }

                    q = matching;
                }
            }
            else if (_operator.ToUpper() == "NOT IN")
            {
                // Selects issues with no usable email at all: no AuthorEmail and either no author
                // or an author without any non-empty contact email.
                var noMail = q.Where(x => (String.IsNullOrEmpty(x.AuthorEmail)
                                            && !x.AuthorId.HasValue)
                                             || (String.IsNullOrEmpty(x.AuthorEmail) 
                                                  && x.AuthorId.HasValue 
                                                  && !x.Author.ContactRelation.Any(cr => cr.Contact != null && !String.IsNullOrEmpty(cr.Contact.EmailAddress))));

                var notEqualMail = q;
                // Each pass adds another Where, so an issue is kept only if it avoids every
                // fragment. Contact emails are checked only when AuthorEmail is empty.
                foreach (string email in _values)
                {
                    notEqualMail = notEqualMail.Where(x => (!String.IsNullOrEmpty(x.AuthorEmail) 
                                                                && !x.AuthorEmail.ToUpper().Contains(email))
                                                                || (String.IsNullOrEmpty(x.AuthorEmail) && x.AuthorId.HasValue && !x.Author.ContactRelation.Any(cr => cr.Contact != null 
                                                                                                                                  && cr.Contact.EmailAddress.ToUpper().Contains(email))));
                }

                // Union merges the no-email issues with those whose email avoids all fragments;
                // with no values, notEqualMail is the whole input query.
                q = noMail.Union(notEqualMail);
            }
            return q;
        }
        /// <summary>
        /// Mirrors GetDataQueryOnTrue with the operators swapped: "IN" being false uses the "NOT
        /// IN" true set, and "NOT IN" being false uses the "IN" true set.
        /// </summary>
        public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
        {
            var _values = this.AuthorEmails.Split(';', StringSplitOptions.RemoveEmptyEntries).Select(x => x.ToUpper()).ToList();
            if (_operator.ToUpper() == "IN")
            {
                var noMail = q.Where(x => (String.IsNullOrEmpty(x.AuthorEmail)
                                             && !x.AuthorId.HasValue)
                                            || (String.IsNullOrEmpty(x.AuthorEmail) 
                                                 && x.AuthorId.HasValue 
                                                 && !x.Author.ContactRelation.Any(cr => cr.Contact != null && !String.IsNullOrEmpty(cr.Contact.EmailAddress))));

                var notEqualMail = q;
                foreach (string email in _values)
                {
                    notEqualMail = notEqualMail.Where(x => (!String.IsNullOrEmpty(x.AuthorEmail) 
                                                              && !x.AuthorEmail.ToUpper().Contains(email))
                                                              || (String.IsNullOrEmpty(x.AuthorEmail) && x.AuthorId.HasValue && !x.Author.ContactRelation.Any(cr => cr.Contact != null 
                                                                                                                            && cr.Contact.EmailAddress.ToUpper().Contains(email))));
                }

                q = noMail.Union(notEqualMail);
            }
            else if (_operator.ToUpper() == "NOT IN")
            {
                // As on the true side, an empty list leaves the query unfiltered.
                if (_values.Count > 0)
                {
                    string firstEmail = _values.FirstOrDefault();

                    var matching = q.Where(x => (!String.IsNullOrEmpty(x.AuthorEmail) 
                                && x.AuthorEmail.ToUpper().Contains(firstEmail))
                                || (x.AuthorId.HasValue && x.Author.ContactRelation.Any(cr => cr.Contact != null 
                                                                                               && cr.Contact.EmailAddress.ToUpper().Contains(firstEmail))));

                    _values.Remove(firstEmail);
                    foreach (string email in _values)
                    {
                        matching = matching.Union(q.Where(x => (!String.IsNullOrEmpty(x.AuthorEmail) 
                                                     && x.AuthorEmail.ToUpper().Contains(email))
                                                     || (x.AuthorId.HasValue 
                                                        && x.Author.ContactRelation.Any(cr => cr.Contact != null 
                                                                                              && cr.Contact.EmailAddress.ToUpper().Contains(email)))));

                    }

                    q = matching;
                }
            }
            return q;
        }
    }
}
