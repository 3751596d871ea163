/*
 * Decides whether the newest comment on a help-desk issue was written by a person in a given role,
 * either for one loaded issue or as a filter over a query of issues. CheckConditionAsync answers
 * for the single issue held by the base class. It calls repositories on the shared DAOContext to
 * find the comment's author, tests the role, and then can also require the comment text to contain
 * a searched phrase. GetDataQueryOnTrue and GetDataQueryOnFalse state the same tests as LINQ
 * predicates over IssueEF, so the query provider selects the matching issues in one query. Both
 * query methods read and set the ignoreOperator flag to swap roles for a "FALSE" operator, so
 * which of them is called first on an instance changes what the later calls return.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    /// <summary>
    /// Picks one author test by the text of leftOperandValue and one polarity by _operator. Both
    /// come from the parameter object through the base IssueCondition. Operators are compared after
    /// upper-casing, so "true" and "True" act like "TRUE". In CheckConditionAsync an operator other
    /// than "TRUE" or "FALSE" leaves the result false. In the query methods such an operator falls
    /// through to the positive branch chain.
    /// </summary>
    public class IssueLastCommentCondition : IssueCondition, ISubjectCondition
    {
        /// <summary>
        /// Used only by CheckConditionAsync. The two query methods work only on the IQueryable they
        /// receive and never touch the database through this context.
        /// </summary>
        private readonly DAOContext context;
        /// <summary>
        /// Kept beside the operator and operand that went to the base class, because SearchedPhrase
        /// and ValuesSeparatedSemicolons are read only from here.
        /// </summary>
        public IssueLastCommentConditionParams _params { get; private set; }
        /// <summary>
        /// Set by the first call of GetDataQueryOnTrue or GetDataQueryOnFalse that sees a "FALSE"
        /// operator. This makes the nested call into the other method build its own filter instead
        /// of handing the call back again, which would recurse without end. Nothing clears the
        /// flag. So later calls on the same instance build the filter named by the method, with no
        /// swap.
        /// </summary>
        private bool ignoreOperator = false;

        /// <summary>
        /// _params is read in the base-constructor call, so a null argument throws before the body
        /// runs. The context is stored for later repository calls and is not used here.
        /// </summary>
        public IssueLastCommentCondition(Issue issue, IssueLastCommentConditionParams _params, DAOContext context)
            : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            this.context = context;
            this._params = _params;
        }

        /// <summary>
        /// Blocks the calling thread until the async check finishes. GetAwaiter().GetResult()
        /// rethrows a repository exception as it is, not wrapped in an AggregateException.
        /// </summary>
        public bool CheckCondition()
        {
            return CheckConditionAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// The result starts false, and only the one branch chosen by leftOperandValue can set it.
        /// Each branch fetches the newest comment's author through IssueCommentRepository, keyed by
        /// issue.Id, then asks another repository about that author. Most branches follow the same
        /// rule when the author has no person or identity: "TRUE" gives false and "FALSE" gives
        /// true. The phrase check at the end can only turn a true result back to false.
        /// </summary>
        public async Task<bool> CheckConditionAsync()
        {
            var result = false;
            // Only whether a value comes back matters here. If the issue has no comment at all,
            // the method returns false at once for both "TRUE" and "FALSE" and never reaches the
            // phrase check.
            var lastCommentAuthorId = await context.IssueCommentRepository.GetLastIssueCommentId(issue.Id);

            if (!lastCommentAuthorId.HasValue) return result;

            // This branch matches with Contains, so any operand text that includes this path takes
            // it. Several branches below need the exact string. The first match in the chain wins,
            // so moving a Contains branch above an equality branch can change which test runs.
            if (leftOperandValue.Contains("IssueComments.LastAdded.Author.IsIssueAssignablePerson"))
            {
                // The permission lookup takes a user-identity id, not a person id, so this branch
                // fetches the identity of the newest comment's author. A comment without an
                // identity counts as not assignable: "TRUE" gives false and "FALSE" gives true.
                var lastCommentAuthorIdentityId = await context.IssueCommentRepository.GetLastIssueCommentIdentityId(issue.Id);

                if (_operator.ToUpper() == "TRUE")
                {
                    if (!lastCommentAuthorIdentityId.HasValue) result = false;
                    else result = await context.UserIdentityRepository.HasPermission(lastCommentAuthorIdentityId.Value, (int)PermissionCode.IssueAssignablePerson);

                }
                else if (_operator.ToUpper() == "FALSE")
                {
                    if (!lastCommentAuthorIdentityId.HasValue) result = true;
                    else result = !(await context.UserIdentityRepository.HasPermission(lastCommentAuthorIdentityId.Value, (int)PermissionCode.IssueAssignablePerson));
                }
            }
            else if (leftOperandValue == "IssueComments.LastAdded.Author.IsIssueAssigneePerson")
            {
                // The person behind the newest comment's user identity. If there is no such
                // person, no relation lookup is done and the operator alone sets the result.
                var personId = await context.IssueCommentRepository.GetLastIssueCommentIdentityPersonId(issue.Id);

                if (!personId.HasValue)
                {
                    if (_operator.ToUpper() == "TRUE") result = false;
                    else if (_operator.ToUpper() == "FALSE") result = true;
                }
                else
                {
                    // The Assignee relation context is found by its system code on every call.
                    // Then a person relation with that context id is checked for this issue and
                    // person.
                    var issueRelationContextId = await context.IssueRelationContextRepository.GetRelationContextIdBySystemCode(IssuePersonRelationContextCode.Assignee);
                    // ExistsIssuePersonRelation is called without await and its value is used
                    // directly as a bool. Both operators share this one lookup.
                    var exists = context.IssueRelationRepository.ExistsIssuePersonRelation(issue.Id, personId.Value, issueRelationContextId);

                    if (_operator.ToUpper() == "TRUE") result = exists;
                    else if (_operator.ToUpper() == "FALSE") result = !exists;
                }
            }
            else if (leftOperandValue == "IssueComments.LastAdded.Author.IsMemberOfIssueAssigneeGroup")
            {
                // Membership in the issue's assignee group is decided by
                // IssueRepository.IsPersonIsMemberOfIssueAssigneeGroup, given the author's person
                // id.
                var lastCommentAuthorPersonId = await context.IssueCommentRepository.GetLastIssueCommentIdentityPersonId(issue.Id);


                if (_operator.ToUpper() == "TRUE")
                {
                    if (!lastCommentAuthorPersonId.HasValue) result = false;
                    else result = await context.IssueRepository.IsPersonIsMemberOfIssueAssigneeGroup(issue.Id, lastCommentAuthorPersonId.Value);
                }
                else if (_operator.ToUpper() == "FALSE")
                {
                    if (!lastCommentAuthorPersonId.HasValue) result = true;
                    else result = !(await context.IssueRepository.IsPersonIsMemberOfIssueAssigneeGroup(issue.Id, lastCommentAuthorPersonId.Value));
                }
            }
            else if (leftOperandValue == "IssueComments.LastAdded.Author.IsIssueAssigneePersonOrMemberOfAssigneeGroup")
            {
                // This combined operand delegates to IssueRepository.IsPersonIsIssueAssignee with
                // the same defaults for a missing person as the branch above. What that repository
                // method counts as an assignee is decided there.
                var lastCommentAuthorPersonId = await context.IssueCommentRepository.GetLastIssueCommentIdentityPersonId(issue.Id);


                if (_operator.ToUpper() == "TRUE")
                {
                    if (!lastCommentAuthorPersonId.HasValue) result = false;
                    else result = await context.IssueRepository.IsPersonIsIssueAssignee(issue.Id, lastCommentAuthorPersonId.Value);
                }
                else if (_operator.ToUpper() == "FALSE")
                {
                    if (!lastCommentAuthorPersonId.HasValue) result = true;
                    else result = !(await context.IssueRepository.IsPersonIsIssueAssignee(issue.Id, lastCommentAuthorPersonId.Value));
                }
            }
            else if (leftOperandValue.Contains("IssueComments.LastAdded.Author.IsAgent"))
            {
                // Agent status comes from UserIdentityRepository.HasAgentServiceDeskRole for the
                // identity id. The query methods express agent status in a different way: through
                // the identity's roles, and through the default role of the assignee group. Keep
                // both sides in step when changing either one.
                var lastCommentAuthorIdentityId = await context.IssueCommentRepository.GetLastIssueCommentIdentityId(issue.Id);

                if (_operator.ToUpper() == "TRUE")
                {
                    if (!lastCommentAuthorIdentityId.HasValue) result = false;
                    else result = await context.UserIdentityRepository.HasAgentServiceDeskRole(lastCommentAuthorIdentityId.Value);
                }
                else if (_operator.ToUpper() == "FALSE")
                {
                    if (!lastCommentAuthorIdentityId.HasValue) result = true;
                    else result = !(await context.UserIdentityRepository.HasAgentServiceDeskRole(lastCommentAuthorIdentityId.Value));
                }
            }
            else if (leftOperandValue.Contains("IssueComments.LastAdded.Author.IsIssueReporter"))
            {
                // An author with a person is matched by person id against the id that
                // GetIssueReporterId returns. An author without a person falls back to comparing
                // the comment's author email with the reporter email.
                var lastCommentAuthorPersonId = await context.IssueCommentRepository.GetLastIssueCommentIdentityPersonId(issue.Id);

                if (_operator.ToUpper() == "TRUE")
                {
                    if (lastCommentAuthorPersonId.HasValue) result = lastCommentAuthorPersonId.Value == await context.IssueRepository.GetIssueReporterId(issue.Id);
                    else
                    {
                        var lastCommentAuthorEmail = await context.IssueCommentRepository.GetLastIssueCommentAuthorEmail(issue.Id);
                        // Both sides are upper-cased, and a null email on either side is read as
                        // an empty string. Example: if the comment email and the reporter email
                        // are both null, "" equals "", so "TRUE" returns true here and "FALSE"
                        // returns false.
                        result = (lastCommentAuthorEmail ?? "").ToUpper() == (await context.IssueRepository.GetIssueReporterEmail(issue.Id) ?? "").ToUpper();
                    }
                }
                else if (_operator.ToUpper() == "FALSE")
                {
                    if (lastCommentAuthorPersonId.HasValue) result = lastCommentAuthorPersonId.Value != await context.IssueRepository.GetIssueReporterId(issue.Id);
                    else
                    {
                        var lastCommentAuthorEmail = await context.IssueCommentRepository.GetLastIssueCommentAuthorEmail(issue.Id);
                        result = (lastCommentAuthorEmail ?? "").ToUpper() != (await context.IssueRepository.GetIssueReporterEmail(issue.Id) ?? "").ToUpper();
                    }
                }
            }
            else if (leftOperandValue.Contains("IssueComments.LastAdded.Author.IsIssueServiceRecipient"))
            {
                // Same shape as the reporter branch. The person id is compared with
                // GetIssueServiceRecipientId, and the email fallback compares with the value from
                // GetIssueAuthorEmail.
                var lastCommentAuthorPersonId = await context.IssueCommentRepository.GetLastIssueCommentIdentityPersonId(issue.Id);

                // The case guards compare against bool.ToString() upper-cased, which gives "TRUE"
                // and "FALSE". So this switch accepts the same operator texts as the if-chains
                // elsewhere, and any other operator leaves the result false.
                switch (_operator.ToUpper())
                {
                    case var op when op == true.ToString().ToUpper():
                        if (lastCommentAuthorPersonId.HasValue) result = lastCommentAuthorPersonId.Value == await context.IssueRepository.GetIssueServiceRecipientId(issue.Id);
                        else
                        {
                            var lastCommentAuthorEmail = await context.IssueCommentRepository.GetLastIssueCommentAuthorEmail(issue.Id);
                            // Uses the same null-as-empty, upper-cased comparison as the reporter
                            // fallback, so two missing emails count as a match for "TRUE".
                            result = (lastCommentAuthorEmail ?? "").ToUpper() == (await context.IssueRepository.GetIssueAuthorEmail(issue.Id) ?? "").ToUpper();
                        }
                        break;

                    case var op when op == false.ToString().ToUpper():
                        if (lastCommentAuthorPersonId.HasValue) result = lastCommentAuthorPersonId.Value != await context.IssueRepository.GetIssueServiceRecipientId(issue.Id);
                        else
                        {
                            var lastCommentAuthorEmail = await context.IssueCommentRepository.GetLastIssueCommentAuthorEmail(issue.Id);
                            result = (lastCommentAuthorEmail ?? "").ToUpper() != (await context.IssueRepository.GetIssueAuthorEmail(issue.Id) ?? "").ToUpper();
                        }
                        break;
                }
            }
            else if (leftOperandValue.Contains("IssueComments.LastAdded.Author.IsIssueAuthor"))
            {
                // Same shape as the reporter branch. The person id is compared with
                // GetIssueAuthorId, and the email fallback compares with GetIssueAuthorEmail.
                var lastCommentAuthorPersonId = await context.IssueCommentRepository.GetLastIssueCommentIdentityPersonId(issue.Id);

                if (_operator.ToUpper() == "TRUE")
                {
                    if (lastCommentAuthorPersonId.HasValue) result = lastCommentAuthorPersonId.Value == await context.IssueRepository.GetIssueAuthorId(issue.Id);
                    else
                    {
                        var lastCommentAuthorEmail = await context.IssueCommentRepository.GetLastIssueCommentAuthorEmail(issue.Id);
                        result = (lastCommentAuthorEmail ?? "").ToUpper() == (await context.IssueRepository.GetIssueAuthorEmail(issue.Id) ?? "").ToUpper();
                    }
                }
                else if (_operator.ToUpper() == "FALSE")
                {
                    if (lastCommentAuthorPersonId.HasValue) result = lastCommentAuthorPersonId.Value != await context.IssueRepository.GetIssueAuthorId(issue.Id);
                    else
                    {
                        var lastCommentAuthorEmail = await context.IssueCommentRepository.GetLastIssueCommentAuthorEmail(issue.Id);
                        result = (lastCommentAuthorEmail ?? "").ToUpper() != (await context.IssueRepository.GetIssueAuthorEmail(issue.Id) ?? "").ToUpper();
                    }
                }
            }
            else if (leftOperandValue == "IssueComments.LastAdded.Author.IsIssueObserver")
            {
                // Mirrors the assignee-person branch, but uses the Observer relation context code
                // in place of Assignee.
                var personId = await context.IssueCommentRepository.GetLastIssueCommentIdentityPersonId(issue.Id);

                if (!personId.HasValue)
                {
                    if (_operator.ToUpper() == "TRUE") result = false;
                    else if (_operator.ToUpper() == "FALSE") result = true;
                }
                else
                {
                    // The Observer context id is looked up fresh on each evaluation, just as the
                    // Assignee id is in the assignee-person branch.
                    var issueRelationContextId = await context.IssueRelationContextRepository.GetRelationContextIdBySystemCode(IssuePersonRelationContextCode.Observer);
                    var exists = context.IssueRelationRepository.ExistsIssuePersonRelation(issue.Id, personId.Value, issueRelationContextId);

                    if (_operator.ToUpper() == "TRUE") result = exists;
                    else if (_operator.ToUpper() == "FALSE") result = !exists;
                }
            }
            else if (leftOperandValue == "IssueComments.LastAdded.Author.MemberOfIssueObserverGroup")
            {
                // Membership in the observer group is delegated to
                // IssueRepository.IsPersonIsMemberOfIssueObserverGroup. A missing person gives
                // false for "TRUE" and true for "FALSE".
                var lastCommentAuthorPersonId = await context.IssueCommentRepository.GetLastIssueCommentIdentityPersonId(issue.Id);


                if (_operator.ToUpper() == "TRUE")
                {
                    if (!lastCommentAuthorPersonId.HasValue) result = false;
                    else result = await context.IssueRepository.IsPersonIsMemberOfIssueObserverGroup(issue.Id, lastCommentAuthorPersonId.Value);
                }
                else if (_operator.ToUpper() == "FALSE")
                {
                    if (!lastCommentAuthorPersonId.HasValue) result = true;
                    else result = !(await context.IssueRepository.IsPersonIsMemberOfIssueObserverGroup(issue.Id, lastCommentAuthorPersonId.Value));
                }
            }
            else if (leftOperandValue == "IssueComments.LastAdded.Author.IssueObserverOrMemberOfObserverGroup")
            {
                // This combined operand delegates to IssueRepository.IsPersonIsIssueObserver, with
                // the same defaults for a missing person.
                var lastCommentAuthorPersonId = await context.IssueCommentRepository.GetLastIssueCommentIdentityPersonId(issue.Id);


                if (_operator.ToUpper() == "TRUE")
                {
                    if (!lastCommentAuthorPersonId.HasValue) result = false;
                    else result = await context.IssueRepository.IsPersonIsIssueObserver(issue.Id, lastCommentAuthorPersonId.Value);
                }
                else if (_operator.ToUpper() == "FALSE")
                {
                    if (!lastCommentAuthorPersonId.HasValue) result = true;
                    else result = !(await context.IssueRepository.IsPersonIsIssueObserver(issue.Id, lastCommentAuthorPersonId.Value));
                }
            }
            else if (leftOperandValue == "IssueComments.LastAdded.Author.IsMemberOfServiceCompanies")
            {
                var masks = (await context.OrganizationsRepository.GetAllAssociatedServiceCompaniesWithIssue(issue.Id))
                .Data.Where(x => x != null)
                .SelectMany(x => x.MemberEmailMask?.Split(";", StringSplitOptions.RemoveEmptyEntries) ?? Array.Empty<string>());

                // The email defaults to empty. Masks are never empty after the split, so an author
                // with no email matches no mask: Any then gives false for "TRUE" and All gives
                // true for "FALSE".
                string lastCommentAuthorEmail = "";
                // Holds the value from GetLastIssueCommentIdentityPersonId, which is passed on as
                // a person id. With no person, the comment's stored author email is used.
                // Otherwise the person's contacts supply it.
                var lastCommentAuthorIdentityId = await context.IssueCommentRepository.GetLastIssueCommentIdentityPersonId(issue.Id);

                if (!lastCommentAuthorIdentityId.HasValue) { lastCommentAuthorEmail = await context.IssueCommentRepository.GetLastIssueCommentAuthorEmail(issue.Id) ?? ""; }
                else
                {
                    var contacts = await context.ContactRepository.GetAllForPersonAsNoTrackingAsync(lastCommentAuthorIdentityId.Value);
                    // Only the first contact returned is used. If that contact has no address, the
                    // email stays empty even when a later contact has one.
                    lastCommentAuthorEmail = contacts.Data.FirstOrDefault()?.EmailAddress ?? "";
                }


                if (_operator.ToUpper() == "TRUE")
                {
                    result = masks.Any(mask =>
                    {
                        if (mask.StartsWith("*@", StringComparison.Ordinal))
                        {
                            var domain = mask.Substring(1);
                            return lastCommentAuthorEmail.EndsWith(domain, StringComparison.OrdinalIgnoreCase);
                        }
                        else return string.Equals(lastCommentAuthorEmail, mask, StringComparison.OrdinalIgnoreCase);
                    });

                }
                else if (_operator.ToUpper() == "FALSE")
                {
                    // This is the exact negation of the "TRUE" test, because All over the negated
                    // per-mask test equals !Any. With no masks at all, All returns true, so an
                    // issue with no service-company masks passes "FALSE".
                    result = masks.All(mask =>
                    {
                        if (mask.StartsWith("*@", StringComparison.Ordinal))
                        {
                            var domain = mask.Substring(1);
                            return !lastCommentAuthorEmail.EndsWith(domain, StringComparison.OrdinalIgnoreCase);
                        }
                        else return !string.Equals(lastCommentAuthorEmail, mask, StringComparison.OrdinalIgnoreCase);
                    });

                }
            }
            else if (leftOperandValue == "IssueComments.LastAdded.Author.IsMemberOfReporterOrganization")
            {
                var lastCommentAuthorIdentityId = await context.IssueCommentRepository.GetLastIssueCommentIdentityPersonId(issue.Id);

                if (_operator.ToUpper() == "TRUE")
                {
                    if (!lastCommentAuthorIdentityId.HasValue) result = false;
                    else result = await context.IssueRepository.IsPersonIsMemberOfReporterOrganization(issue.Id, lastCommentAuthorIdentityId.Value);
                }
                else if (_operator.ToUpper() == "FALSE")
                {
                    if (!lastCommentAuthorIdentityId.HasValue) result = true;
                    else result = !(await context.IssueRepository.IsPersonIsMemberOfReporterOrganization(issue.Id, lastCommentAuthorIdentityId.Value));
                }
            }


            // The phrase only narrows a result that is already true, for either operator. A
            // "FALSE" condition therefore needs both a non-matching author and a matching phrase.
            // The text comes from GetLastIssueCommentContent.
            if (!string.IsNullOrEmpty(_params.SearchedPhrase) && result == true)
            {
                var values = new List<string>();
                // With ValuesSeparatedSemicolons, each piece split on ';' is a separate
                // alternative. Pieces are not trimmed and empty pieces are kept. Example:
                // "refund;urgent" gives "refund" and "urgent". Content "Please REFUND now" matches
                // because both sides are upper-cased. An empty piece, such as the one after a
                // trailing ';', is contained in any text.
                if (_params.ValuesSeparatedSemicolons) values = _params.SearchedPhrase.Split(';').ToList();
                else values = new List<string>() { _params.SearchedPhrase };

                var lastCommentContent = await context.IssueCommentRepository.GetLastIssueCommentContent(issue.Id);

                // The result is reset so it becomes true only when at least one value is found.
                // The loop keeps going after a hit, but that does not change the outcome.
                result = false;
                foreach (var val in values)
                {
                    if (lastCommentContent.ToUpper().Contains(val.ToUpper()))
                    {
                        result = true;
                    }
                }


            }


            return result;
        }


        /// <summary>
        /// Narrows q to the issues for which the condition holds, as predicates inside the query.
        /// Each branch finds the newest comment by CreatedDate descending, then Id descending. So
        /// two comments with the same timestamp resolve to the one with the higher Id. Some
        /// branches search all comments, and others only comments that have a user identity. An
        /// operand that matches no branch leaves q untouched, apart from the phrase filter at the
        /// end.
        /// </summary>
        public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
        {
            // For "FALSE", the issues where the condition holds are those where the author test
            // fails, and GetDataQueryOnFalse builds that filter. Setting ignoreOperator first
            // stops that method from handing the call back. The phrase filter at the end of this
            // method still applies after the swap, because it sits outside the branch chain.
            if (_operator.ToUpper() == "FALSE" && !ignoreOperator)
            {
                ignoreOperator = true;
                q = GetDataQueryOnFalse(q);
            }
            else if (leftOperandValue.Contains("IssueComments.LastAdded.Author.IsIssueAssignablePerson"))
            {
                q = q.Where(i =>
                i.IssueComment
                    .OrderByDescending(c => c.CreatedDate)
                    .ThenByDescending(c => c.Id)
                    .Select(c => c.UserIdentityId)
                    .First() != null);
            }
            else if (leftOperandValue == "IssueComments.LastAdded.Author.IsIssueAssigneePerson")
            {
                // Here the newest comment is the newest one with a user identity. Its person must
                // be a non-empty Guid and must appear in one of the issue's relations whose
                // context system code is Assignee. The Any repeats the same newest-author subquery
                // rather than sharing one value.
                q = q.Where(i =>
                i.IssueComment
                    .Where(c => c.UserIdentityId != null)
                    .OrderByDescending(c => c.CreatedDate)
                    .ThenByDescending(c => c.Id)
                    .Select(c => c.UserIdentity.PersonId).First() != Guid.Empty
                    && i.IssueRelationIssue.Any(rel => rel.PersonId == i.IssueComment.Where(c => c.UserIdentityId != null).OrderByDescending(c => c.CreatedDate).ThenByDescending(c => c.Id).Select(c => c.UserIdentity.PersonId).First() && rel.IssueRelationContextId != null && rel.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee)
                );
            }
            else if (leftOperandValue == "IssueComments.LastAdded.Author.IsIssueAssigneePersonOrMemberOfAssigneeGroup")
            {
                // True when the newest identified author is an Assignee person relation, or, if
                // the issue has an assignee group, is a member of that group. The first clause,
                // requiring a non-empty person id, guards both alternatives.
                q = q.Where(i =>
                    i.IssueComment
                        .Where(c => c.UserIdentityId != null)
                        .OrderByDescending(c => c.CreatedDate)
                        .ThenByDescending(c => c.Id)
                        .Select(c => c.UserIdentity.PersonId)
                        .First() != Guid.Empty
                    && (i.IssueRelationIssue.Any(rel =>
                        rel.PersonId == i.IssueComment
                            .Where(c => c.UserIdentityId != null)
                            .OrderByDescending(c => c.CreatedDate)
                            .ThenByDescending(c => c.Id)
                            .Select(c => c.UserIdentity.PersonId)
                            .First()
                        && rel.IssueRelationContextId != null
                        && rel.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee)
                    ||
                        (i.AssigneeGroupId != null &&
                            i.AssigneeGroup.UserGroupMember.Any(ugm =>
                                ugm.PersonId == i.IssueComment
                                    .Where(c => c.UserIdentityId != null)
                                    .OrderByDescending(c => c.CreatedDate)
                                    .ThenByDescending(c => c.Id)
                                    .Select(c => c.UserIdentity.PersonId)
                                    .First()
                            )
                        )
                    )
                );
            }
            else if (leftOperandValue.Contains("IssueComments.LastAdded.Author.IsAgent"))
            {
                // The first clause looks at the newest comment over all comments and requires it
                // to have a user identity. The author then counts as an agent in either case: one
                // of that identity's roles has IsAgentServiceDesk set, or the newest identified
                // author belongs to the assignee group and that group's default role has
                // IsAgentServiceDesk set.
                q = q.Where(i =>
                    i.IssueComment
                        .OrderByDescending(c => c.CreatedDate)
                        .ThenByDescending(c => c.Id)
                        .Select(c => c.UserIdentityId)
                        .First() != null

                    &&

                    (
                        i.IssueComment
                            .OrderByDescending(c => c.CreatedDate)
                            .ThenByDescending(c => c.Id)
                            .First()
                            .UserIdentity.UserIdentityRole.Any(x => x.Role.IsAgentServiceDesk)

                        ||

                        (i.AssigneeGroup.UserGroupMember.Any(ugm =>
                                ugm.PersonId == i.IssueComment
                                    .Where(c => c.UserIdentityId != null)
                                    .OrderByDescending(c => c.CreatedDate)
                                    .ThenByDescending(c => c.Id)
                                    .Select(c => c.UserIdentity.PersonId)
                                    .First()
                            )
                            &&
                            i.AssigneeGroup.DefaultRoleId != null && i.AssigneeGroup.DefaultRole.IsAgentServiceDesk
                        )
                    )


                );
            }
            else if (leftOperandValue.Contains("IssueComments.LastAdded.Author.IsIssueReporter"))
            {
                // Two alternatives. First: the newest identified author's person id is non-empty
                // and equals ReporterId. Second: that subquery yields Guid.Empty and the newest
                // comment's AuthorEmail equals ReporterEmail. The second comparison ignores case
                // and reads nulls as empty strings, like the single-issue fallback.
                q = q.Where(i =>
                    (i.IssueComment
                        .Where(c => c.UserIdentityId != null)
                        .OrderByDescending(c => c.CreatedDate)
                        .ThenByDescending(c => c.Id)
                        .Select(c => c.UserIdentity.PersonId)
                        .First() != Guid.Empty
                    &&
                    i.ReporterId == i.IssueComment
                        .Where(c => c.UserIdentityId != null)
                        .OrderByDescending(c => c.CreatedDate)
                        .ThenByDescending(c => c.Id)
                        .Select(c => c.UserIdentity.PersonId)
                        .First()

                    ) ||

                    (i.IssueComment
                        .Where(c => c.UserIdentityId != null)
                        .OrderByDescending(c => c.CreatedDate)
                        .ThenByDescending(c => c.Id)
                        .Select(c => c.UserIdentity.PersonId)
                        .First() == Guid.Empty

                    &&
                    (
                        i.IssueComment
                            .OrderByDescending(c => c.CreatedDate)
                            .ThenByDescending(c => c.Id)
                            .Select(c => c.AuthorEmail)
                            .First() ?? "")
                                .ToUpper() == (i.ReporterEmail ?? "")
                                    .ToUpper()
                    )

                );
            }
            else if (leftOperandValue.Contains("IssueComments.LastAdded.Author.IsIssueServiceRecipient"))
            {
                // Same two alternatives as the reporter branch. The person is compared with
                // ServiceRecipientId, and the email fallback compares the newest comment's
                // AuthorEmail with the issue's AuthorEmail.
                q = q.Where(i =>
                    (
                        i.IssueComment
                            .Where(c => c.UserIdentityId != null)
                            .OrderByDescending(c => c.CreatedDate)
                            .ThenByDescending(c => c.Id)
                            .Select(c => c.UserIdentity.PersonId)
                            .First() != Guid.Empty &&
                        i.IssueComment
                            .Where(c => c.UserIdentityId != null)
                            .OrderByDescending(c => c.CreatedDate)
                            .ThenByDescending(c => c.Id)
                            .Select(c => c.UserIdentity.PersonId)
                            .First() == i.ServiceRecipientId
                    )
                    ||
                    (
                        i.IssueComment
                            .Where(c => c.UserIdentityId != null)
                            .OrderByDescending(c => c.CreatedDate)
                            .ThenByDescending(c => c.Id)
                            .Select(c => c.UserIdentity.PersonId)
                            .First() == Guid.Empty &&
                        i.IssueComment
                            .OrderByDescending(c => c.CreatedDate)
                            .ThenByDescending(c => c.Id)
                            .Select(c => c.AuthorEmail)
                            .First()
                            .ToUpper() == (i.AuthorEmail ?? "")
                                .ToUpper()
                    )
                );
            }
            else if (leftOperandValue.Contains("IssueComments.LastAdded.Author.IsIssueAuthor"))
            {
                // Same two alternatives as the reporter branch, compared with the issue's AuthorId
                // and, in the email fallback, with its AuthorEmail.
                q = q.Where(i =>
                    (
                        i.IssueComment
                            .Where(c => c.UserIdentityId != null)
                            .OrderByDescending(c => c.CreatedDate)
                            .ThenByDescending(c => c.Id)
                            .Select(c => c.UserIdentity.PersonId)
                            .First() != Guid.Empty &&
                        i.IssueComment
                            .Where(c => c.UserIdentityId != null)
                            .OrderByDescending(c => c.CreatedDate)
                            .ThenByDescending(c => c.Id)
                            .Select(c => c.UserIdentity.PersonId)
                            .First() == i.AuthorId
                    )
                    ||
                    (
                        i.IssueComment
                            .Where(c => c.UserIdentityId != null)
                            .OrderByDescending(c => c.CreatedDate)
                            .ThenByDescending(c => c.Id)
                            .Select(c => c.UserIdentity.PersonId)
                            .First() == Guid.Empty &&
                        i.IssueComment
                            .OrderByDescending(c => c.CreatedDate)
                            .ThenByDescending(c => c.Id)
                            .Select(c => c.AuthorEmail)
                            .First()
                            .ToUpper() == (i.AuthorEmail ?? "")
                                .ToUpper()
                    )
                );
            }
            else if (leftOperandValue == "IssueComments.LastAdded.Author.IsIssueObserver")
            {
                // Mirrors the assignee-person filter, but requires a relation whose context system
                // code is Observer.
                q = q.Where(i =>
                i.IssueComment
                    .Where(c => c.UserIdentityId != null)
                    .OrderByDescending(c => c.CreatedDate)
                    .ThenByDescending(c => c.Id)
                    .Select(c => c.UserIdentity.PersonId)
                    .First() != Guid.Empty
                    && i.IssueRelationIssue.Any(rel =>
                        rel.PersonId == i.IssueComment
                            .Where(c => c.UserIdentityId != null)
                            .OrderByDescending(c => c.CreatedDate)
                            .ThenByDescending(c => c.Id)
                            .Select(c => c.UserIdentity.PersonId)
                            .First()
                        && rel.IssueRelationContextId != null
                        && rel.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Observer)
                );
            }
            else if (leftOperandValue == "IssueComments.LastAdded.Author.IssueObserverOrMemberOfObserverGroup")
            {
                // The author qualifies in either of two ways: through an Observer person relation,
                // or through membership in the user group of any relation whose context system
                // code is ObserverGroup. The person context uses IssuePersonRelationContextCode
                // and the group context uses IssueUserGroupRelationContextCode.
                q = q.Where(i =>
                i.IssueComment.Where(c => c.UserIdentityId != null)
                    .OrderByDescending(c => c.CreatedDate)
                    .ThenByDescending(c => c.Id)
                    .Select(c => c.UserIdentity.PersonId)
                    .First() != Guid.Empty
                    &&
                        (
                            i.IssueRelationIssue.Any(rel =>
                                rel.PersonId == i.IssueComment
                                    .Where(c => c.UserIdentityId != null)
                                    .OrderByDescending(c => c.CreatedDate)
                                    .ThenByDescending(c => c.Id)
                                    .Select(c => c.UserIdentity.PersonId)
                                    .First()
                                && rel.IssueRelationContextId != null
                                && rel.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Observer)
                            ||
                            i.IssueRelationIssue.Any(rel =>
                                rel.IssueRelationContextId != null
                                && rel.IssueRelationContext.SystemCode == IssueUserGroupRelationContextCode.ObserverGroup
                                && rel.UserGroup.UserGroupMember.Any(x =>
                                    x.PersonId == i.IssueComment
                                        .Where(c => c.UserIdentityId != null)
                                        .OrderByDescending(c => c.CreatedDate)
                                        .ThenByDescending(c => c.Id)
                                        .Select(c => c.UserIdentity.PersonId)
                                        .First()))));
            }
            else if (leftOperandValue == "IssueComments.LastAdded.Author.MemberOfIssueObserverGroup")
            {
                // The guard only asks that some comment has a user identity. The newest identified
                // author is then taken with FirstOrDefault and looked up in the user groups of
                // relations with the ObserverGroup context.
                q = q.Where(i =>
                    i.IssueComment.Any(c => c.UserIdentityId != null) &&
                    i.IssueRelationIssue.Any(rel =>
                        rel.IssueRelationContextId != null &&
                        rel.IssueRelationContext.SystemCode == IssueUserGroupRelationContextCode.ObserverGroup &&
                        rel.UserGroup.UserGroupMember.Any(ugm => ugm.PersonId == i.IssueComment
                            .Where(c => c.UserIdentityId != null)
                            .OrderByDescending(c => c.CreatedDate)
                            .ThenByDescending(c => c.Id)
                            .Select(c => c.UserIdentity.PersonId)
                            .FirstOrDefault())));
            }
            else if (leftOperandValue == "IssueComments.LastAdded.Author.IsMemberOfIssueAssigneeGroup")
            {
                // Requires an identified comment, an assigned group, and the newest identified
                // author among that group's UserGroupMember rows.
                q = q.Where(i =>
                    i.IssueComment.Any(c => c.UserIdentityId != null) &&
                    i.AssigneeGroupId != null &&
                    i.AssigneeGroup.UserGroupMember.Any(ugm => ugm.PersonId == i.IssueComment.Where(c => c.UserIdentityId != null).OrderByDescending(c => c.CreatedDate).ThenByDescending(c => c.Id).Select(c => c.UserIdentity.PersonId).First()));
            }
            else if (leftOperandValue == "IssueComments.LastAdded.Author.IsMemberOfServiceCompanies")
            {
                q = q.Select(i => new
                {
                    Issue = i,
                    LastAuthorEmail = i.IssueComment.OrderByDescending(c => c.CreatedDate).ThenByDescending(c => c.Id).Select(c => (c.UserIdentityId != null) ? c.UserIdentity.Person.ContactRelation.Select(cr => cr.Contact).Select(ct => ct.EmailAddress).FirstOrDefault() : c.AuthorEmail).FirstOrDefault()
                })
                .Where(x => x.LastAuthorEmail != null &&
                            x.LastAuthorEmail.Contains("@") && x.Issue.IssueRelationIssue.Where(ir =>
                                    ir.OrganizationId != null &&
                                    ir.Organization.OrganizationType.SystemCode == OrganizationTypeCode.Subcontractor &&
                                    ir.Organization.MemberEmailMask != null)
                                .Any(ir => ir.Organization.MemberEmailMask.ToUpper()
                                    .Contains(x.LastAuthorEmail
                                        .Substring(x.LastAuthorEmail.IndexOf("@"))
                                        .ToUpper())))
                .Select(x => x.Issue);
            }
            else if (leftOperandValue == "IssueComments.LastAdded.Author.IsMemberOfReporterOrganization")
            {
                // Requires an identified comment, a reporter organization, and the newest
                // identified author among that organization's OrganizationPerson rows.
                q = q.Where(i =>
                    i.IssueComment.Any(c => c.UserIdentityId != null) &&
                    i.ReporterOrganizationId != null &&
                    i.ReporterOrganization.OrganizationPerson.Any(ugm => ugm.PersonId == i.IssueComment.Where(c => c.UserIdentityId != null).OrderByDescending(c => c.CreatedDate).ThenByDescending(c => c.Id).Select(c => c.UserIdentity.PersonId).First()));
            }



            // Runs after whichever branch applied, including the "FALSE" hand-over, so the phrase
            // narrows whatever the author test kept. It uses the same split rules as
            // CheckConditionAsync.
            if (!string.IsNullOrEmpty(_params.SearchedPhrase))
            {
                var values = new List<string>();
                if (_params.ValuesSeparatedSemicolons) values = _params.SearchedPhrase.Split(';').ToList();
                else values = new List<string>() { _params.SearchedPhrase };


                // Requires at least one identified comment and that the newest identified
                // comment's Content, upper-cased, contains one of the upper-cased values. The
                // values list is captured by the expression.
                q = q.Where(i => i.IssueComment.Any(c => c.UserIdentityId != null) && values.Any(v => (i.IssueComment.Where(c => c.UserIdentityId != null).OrderByDescending(c => c.CreatedDate).ThenByDescending(c => c.Id).Select(c => c.Content).First()).ToUpper().Contains(v.ToUpper())));
            }

            return q;
        }
        /// <summary>
        /// Keeps the issues for which the condition does not hold. For a "FALSE" operator that
        /// means the author test succeeds, so the call goes to GetDataQueryOnTrue, whose result
        /// also carries its phrase filter. Otherwise a branch negates the author test. Most
        /// branches also OR in a phrase clause, following NOT(author AND phrase) = NOT author OR
        /// NOT phrase. This mirrors how GetDataQueryOnTrue combines the two.
        /// </summary>
        public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
        {
            if (_operator.ToUpper() == "FALSE" && !ignoreOperator)
            {
                ignoreOperator = true;
                return GetDataQueryOnTrue(q);
            }

            // Built before the branches so every filter below can capture the same list. It stays
            // empty when no phrase is set, or for a "FALSE" operator whose phrase filter is added
            // by GetDataQueryOnTrue, which disables the phrase clauses.
            var values = new List<string>();

            if (!string.IsNullOrEmpty(_params.SearchedPhrase) && _operator.ToUpper() != "FALSE")
            {
                if (_params.ValuesSeparatedSemicolons)
                    values = _params.SearchedPhrase.Split(';').ToList();
                else
                    values = new List<string>() { _params.SearchedPhrase };


            }

            // An issue passes when the newest comment over all comments has no user identity, or
            // when the phrase clause holds. The phrase clause needs values to be non-empty, and
            // then either no identified comment exists or the newest identified comment's content,
            // with null read as empty, contains none of the values. Example: values {"refund"} and
            // content "thanks" make the phrase clause true, so the issue is kept even with an
            // identified author.
            if (leftOperandValue.Contains("IssueComments.LastAdded.Author.IsIssueAssignablePerson"))
            {
                q = q.Where(i =>
                    i.IssueComment
                        .OrderByDescending(c => c.CreatedDate)
                        .ThenByDescending(c => c.Id)
                        .Select(c => c.UserIdentityId)
                        .First() == null
                    ||
                    (values.Count > 0 && (
                        !i.IssueComment.Any(c => c.UserIdentityId != null) ||
                        !values.Any(v => (i.IssueComment
                            .Where(c => c.UserIdentityId != null)
                            .OrderByDescending(c => c.CreatedDate)
                            .ThenByDescending(c => c.Id)
                            .Select(c => c.Content)
                            .First() ?? "").ToUpper().Contains(v.ToUpper())))));
            }
            else if (leftOperandValue == "IssueComments.LastAdded.Author.IsIssueAssigneePerson")
            {
                // Negates the assignee-person filter. It keeps issues whose newest identified
                // author is Guid.Empty or has no Assignee relation, plus those passing the phrase
                // clause explained in the branch above.
                q = q.Where(i =>
                    i.IssueComment
                        .Where(c => c.UserIdentityId != null)
                        .OrderByDescending(c => c.CreatedDate)
                        .ThenByDescending(c => c.Id)
                        .Select(c => c.UserIdentity.PersonId).First() == Guid.Empty
                    ||
                    !i.IssueRelationIssue.Any(rel =>
                        rel.PersonId == i.IssueComment
                            .Where(c => c.UserIdentityId != null)
                            .OrderByDescending(c => c.CreatedDate)
                            .ThenByDescending(c => c.Id)
                            .Select(c => c.UserIdentity.PersonId)
                            .First()
                        &&
                        rel.IssueRelationContextId != null
                        &&
                        rel.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee)
                    ||
                    (values.Count > 0 && (!i.IssueComment.Any(c => c.UserIdentityId != null) || !values.Any(v => (i.IssueComment.Where(c => c.UserIdentityId != null).OrderByDescending(c => c.CreatedDate).ThenByDescending(c => c.Id).Select(c => c.Content).First() ?? "").ToUpper().Contains(v.ToUpper())))));
            }
            else if (leftOperandValue == "IssueComments.LastAdded.Author.IsIssueAssigneePersonOrMemberOfAssigneeGroup")
            {
                // Negates the combined filter. It keeps issues whose author is neither an Assignee
                // person relation nor a member of the assignee group, or who has no person, or
                // that pass the phrase clause.
                q = q.Where(i =>
                    i.IssueComment
                        .Where(c => c.UserIdentityId != null)
                        .OrderByDescending(c => c.CreatedDate)
                        .ThenByDescending(c => c.Id)
                        .Select(c => c.UserIdentity.PersonId)
                        .First() == Guid.Empty ||
                    !(
                        i.IssueRelationIssue.Any(rel =>
                            rel.PersonId == i.IssueComment
                                .Where(c => c.UserIdentityId != null)
                                .OrderByDescending(c => c.CreatedDate)
                                .ThenByDescending(c => c.Id)
                                .Select(c => c.UserIdentity.PersonId)
                                .First()
                            &&
                            rel.IssueRelationContextId != null
                            &&
                            rel.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee)
                        ||
                        (i.AssigneeGroupId != null &&
                            i.AssigneeGroup.UserGroupMember.Any(ugm =>
                                ugm.PersonId == i.IssueComment
                                    .Where(c => c.UserIdentityId != null)
                                    .OrderByDescending(c => c.CreatedDate)
                                    .ThenByDescending(c => c.Id)
                                    .Select(c => c.UserIdentity.PersonId)
                                    .First()
                            )
                        )
                    )
                    ||
                    (values.Count > 0 && (
                        !i.IssueComment.Any(c => c.UserIdentityId != null) ||
                        !values.Any(v => (i.IssueComment
                            .Where(c => c.UserIdentityId != null)
                            .OrderByDescending(c => c.CreatedDate)
                            .ThenByDescending(c => c.Id)
                            .Select(c => c.Content)
                            .First() ?? "").ToUpper().Contains(v.ToUpper())))));
            }
            else if (leftOperandValue.Contains("IssueComments.LastAdded.Author.IsAgent"))
            {
                // Negates the agent test. It keeps issues where the newest comment over all
                // comments has no identity, or where its identity has no agent role and the author
                // is not an assignee-group member with an agent default role. Issues passing the
                // phrase clause are also kept.
                q = q.Where(i =>
                    i.IssueComment
                        .OrderByDescending(c => c.CreatedDate)
                        .ThenByDescending(c => c.Id)
                        .Select(c => c.UserIdentityId)
                        .First() == null
                    ||
                    (
                        !i.IssueComment
                            .OrderByDescending(c => c.CreatedDate)
                            .ThenByDescending(c => c.Id)
                            .First()
                            .UserIdentity.UserIdentityRole.Any(x => x.Role.IsAgentServiceDesk)
                        &&
                        !(
                            i.AssigneeGroup.UserGroupMember.Any(ugm =>
                                ugm.PersonId == i.IssueComment
                                    .Where(c => c.UserIdentityId != null)
                                    .OrderByDescending(c => c.CreatedDate)
                                    .ThenByDescending(c => c.Id)
                                    .Select(c => c.UserIdentity.PersonId)
                                    .First()
                            )
                            &&
                            i.AssigneeGroup.DefaultRoleId != null && i.AssigneeGroup.DefaultRole.IsAgentServiceDesk
                        )
                    )
                    ||
                    (values.Count > 0 && (!i.IssueComment.Any(c => c.UserIdentityId != null) || !values.Any(v => (i.IssueComment.Where(c => c.UserIdentityId != null).OrderByDescending(c => c.CreatedDate).ThenByDescending(c => c.Id).Select(c => c.Content).First() ?? "").ToUpper().Contains(v.ToUpper())))));
            }
            else if (leftOperandValue.Contains("IssueComments.LastAdded.Author.IsIssueReporter"))
            {
                // Because && binds tighter than ||, this groups as (not the identified-reporter
                // case AND not the email-reporter case) OR the phrase clause. So an issue is kept
                // when neither reporter alternative from GetDataQueryOnTrue matches, or when the
                // phrase is missing from the content.
                q = q.Where(i =>
                    !(
                        i.IssueComment
                            .Where(c => c.UserIdentityId != null)
                            .OrderByDescending(c => c.CreatedDate)
                            .ThenByDescending(c => c.Id)
                            .Select(c => c.UserIdentity.PersonId)
                            .First() != Guid.Empty
                        &&
                        i.ReporterId == i.IssueComment
                            .Where(c => c.UserIdentityId != null)
                            .OrderByDescending(c => c.CreatedDate)
                            .ThenByDescending(c => c.Id)
                            .Select(c => c.UserIdentity.PersonId)
                            .First()

                    ) &&

                    !(

                        i.IssueComment
                            .Where(c => c.UserIdentityId != null)
                            .OrderByDescending(c => c.CreatedDate)
                            .ThenByDescending(c => c.Id)
                            .Select(c => c.UserIdentity.PersonId)
                            .First() == Guid.Empty

                        &&
                        (
                            i.IssueComment
                                .OrderByDescending(c => c.CreatedDate)
                                .ThenByDescending(c => c.Id)
                                .Select(c => c.AuthorEmail)
                                .First() ?? "")
                                    .ToUpper() == (i.ReporterEmail ?? "")
                                        .ToUpper()
                    )
                    ||
                    (values.Count > 0 && (!i.IssueComment.Any(c => c.UserIdentityId != null) || !values.Any(v => (i.IssueComment.Where(c => c.UserIdentityId != null).OrderByDescending(c => c.CreatedDate).ThenByDescending(c => c.Id).Select(c => c.Content).First() ?? "").ToUpper().Contains(v.ToUpper()))))
                );
            }
            else if (leftOperandValue.Contains("IssueComments.LastAdded.Author.IsIssueServiceRecipient"))
            {
                // Same grouping as the reporter branch, built from the ServiceRecipientId and
                // AuthorEmail alternatives of GetDataQueryOnTrue.
                q = q.Where(i =>
                    !(
                        i.IssueComment
                            .Where(c => c.UserIdentityId != null)
                            .OrderByDescending(c => c.CreatedDate)
                            .ThenByDescending(c => c.Id)
                            .Select(c => c.UserIdentity.PersonId)
                            .First() != Guid.Empty &&
                        i.IssueComment
                            .Where(c => c.UserIdentityId != null)
                            .OrderByDescending(c => c.CreatedDate)
                            .ThenByDescending(c => c.Id)
                            .Select(c => c.UserIdentity.PersonId)
                            .First() == i.ServiceRecipientId
                    )
                    &&
                    !(
                        i.IssueComment
                            .Where(c => c.UserIdentityId != null)
                            .OrderByDescending(c => c.CreatedDate)
                            .ThenByDescending(c => c.Id)
                            .Select(c => c.UserIdentity.PersonId)
                            .First() == Guid.Empty &&
                        i.IssueComment
                            .OrderByDescending(c => c.CreatedDate)
                            .ThenByDescending(c => c.Id)
                            .Select(c => c.AuthorEmail)
                            .First()
                            .ToUpper() == (i.AuthorEmail ?? "")
                                .ToUpper()
                    )
                    ||
                    (values.Count > 0 && (!i.IssueComment.Any(c => c.UserIdentityId != null) || !values.Any(v => (i.IssueComment.Where(c => c.UserIdentityId != null).OrderByDescending(c => c.CreatedDate).ThenByDescending(c => c.Id).Select(c => c.Content).First() ?? "").ToUpper().Contains(v.ToUpper()))))
                );
            }
            else if (leftOperandValue.Contains("IssueComments.LastAdded.Author.IsIssueAuthor"))
            {
                // Same grouping as the reporter branch, built from the AuthorId and AuthorEmail
                // alternatives of GetDataQueryOnTrue.
                q = q.Where(i =>
                    !(
                        i.IssueComment
                            .Where(c => c.UserIdentityId != null)
                            .OrderByDescending(c => c.CreatedDate)
                            .ThenByDescending(c => c.Id)
                            .Select(c => c.UserIdentity.PersonId)
                            .First() != Guid.Empty &&
                        i.IssueComment
                            .Where(c => c.UserIdentityId != null)
                            .OrderByDescending(c => c.CreatedDate)
                            .ThenByDescending(c => c.Id)
                            .Select(c => c.UserIdentity.PersonId)
                            .First() == i.AuthorId
                    )
                    &&
                    !(
                        i.IssueComment
                            .Where(c => c.UserIdentityId != null)
                            .OrderByDescending(c => c.CreatedDate)
                            .ThenByDescending(c => c.Id)
                            .Select(c => c.UserIdentity.PersonId)
                            .First() == Guid.Empty &&
                        i.IssueComment
                            .OrderByDescending(c => c.CreatedDate)
                            .ThenByDescending(c => c.Id)
                            .Select(c => c.AuthorEmail)
                            .First()
                            .ToUpper() == (i.AuthorEmail ?? "")
                                .ToUpper()
                    )
                    ||
                    (values.Count > 0 && (!i.IssueComment.Any(c => c.UserIdentityId != null) || !values.Any(v => (i.IssueComment.Where(c => c.UserIdentityId != null).OrderByDescending(c => c.CreatedDate).ThenByDescending(c => c.Id).Select(c => c.Content).First() ?? "").ToUpper().Contains(v.ToUpper()))))
                );
            }
            else if (leftOperandValue == "IssueComments.LastAdded.Author.IsIssueObserver")
            {
                // Negates the observer filter. It keeps issues whose newest identified author is
                // Guid.Empty or has no Observer relation, or that pass the phrase clause.
                q = q.Where(i =>
                    i.IssueComment
                        .Where(c => c.UserIdentityId != null)
                        .OrderByDescending(c => c.CreatedDate)
                        .ThenByDescending(c => c.Id)
                        .Select(c => c.UserIdentity.PersonId)
                        .First() == Guid.Empty
                    ||
                    !i.IssueRelationIssue.Any(rel =>
                        rel.PersonId == i.IssueComment
                            .Where(c => c.UserIdentityId != null)
                            .OrderByDescending(c => c.CreatedDate)
                            .ThenByDescending(c => c.Id)
                            .Select(c => c.UserIdentity.PersonId)
                            .First()
                        && rel.IssueRelationContextId != null
                        && rel.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Observer)
                    ||
                    (values.Count > 0 && (!i.IssueComment.Any(c => c.UserIdentityId != null) || !values.Any(v => (i.IssueComment.Where(c => c.UserIdentityId != null).OrderByDescending(c => c.CreatedDate).ThenByDescending(c => c.Id).Select(c => c.Content).First() ?? "").ToUpper().Contains(v.ToUpper())))));
            }
            else if (leftOperandValue == "IssueComments.LastAdded.Author.IssueObserverOrMemberOfObserverGroup")
            {
                // Negates the combined observer filter. The author must be neither an Observer
                // person relation nor a member of any ObserverGroup relation's user group.
                // Otherwise the issue is kept only through an empty person id or the phrase
                // clause.
                q = q.Where(i =>
                    i.IssueComment
                        .Where(c => c.UserIdentityId != null)
                        .OrderByDescending(c => c.CreatedDate)
                        .ThenByDescending(c => c.Id)
                        .Select(c => c.UserIdentity.PersonId).First() == Guid.Empty
                    || !(
                        i.IssueRelationIssue.Any(rel =>
                            rel.PersonId == i.IssueComment
                                .Where(c => c.UserIdentityId != null)
                                .OrderByDescending(c => c.CreatedDate)
                                .ThenByDescending(c => c.Id)
                                .Select(c => c.UserIdentity.PersonId)
                                .First()
                            && rel.IssueRelationContextId != null
                            && rel.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Observer)
                        ||
                        i.IssueRelationIssue.Any(rel =>
                            rel.IssueRelationContextId != null
                            && rel.IssueRelationContext.SystemCode == IssueUserGroupRelationContextCode.ObserverGroup
                            && rel.UserGroup.UserGroupMember.Any(x =>
                                x.PersonId == i.IssueComment
                                    .Where(c => c.UserIdentityId != null)
                                    .OrderByDescending(c => c.CreatedDate)
                                    .ThenByDescending(c => c.Id)
                                    .Select(c => c.UserIdentity.PersonId)
                                    .First()))
                    )
                    ||
                    (values.Count > 0 && (!i.IssueComment.Any(c => c.UserIdentityId != null) || !values.Any(v => (i.IssueComment.Where(c => c.UserIdentityId != null).OrderByDescending(c => c.CreatedDate).ThenByDescending(c => c.Id).Select(c => c.Content).First() ?? "").ToUpper().Contains(v.ToUpper())))));
            }
            else if (leftOperandValue == "IssueComments.LastAdded.Author.MemberOfIssueObserverGroup")
            {
                // Issues with no identified comment always pass. Otherwise the newest identified
                // author, taken with FirstOrDefault as in the positive filter, must be in no
                // ObserverGroup relation's user group, unless the phrase clause already keeps the
                // issue.
                q = q.Where(i =>
                    !i.IssueComment.Any(c => c.UserIdentityId != null) ||
                    !i.IssueRelationIssue.Any(rel =>
                        rel.IssueRelationContextId != null &&
                        rel.IssueRelationContext.SystemCode == IssueUserGroupRelationContextCode.ObserverGroup &&
                        rel.UserGroup.UserGroupMember.Any(ugm => ugm.PersonId == i.IssueComment
                            .Where(c => c.UserIdentityId != null)
                            .OrderByDescending(c => c.CreatedDate)
                            .ThenByDescending(c => c.Id)
                            .Select(c => c.UserIdentity.PersonId)
                            .FirstOrDefault())
                    )
                    ||
                    (values.Count > 0 &&
                    (
                        !i.IssueComment.Any(c => c.UserIdentityId != null)
                        ||
                        !values.Any(v => (i.IssueComment
                            .Where(c => c.UserIdentityId != null)
                            .OrderByDescending(c => c.CreatedDate)
                            .ThenByDescending(c => c.Id)
                            .Select(c => c.Content)
                            .First() ?? "")
                                .ToUpper()
                                .Contains(v.ToUpper())))));
            }
            else if (leftOperandValue == "IssueComments.LastAdded.Author.IsMemberOfIssueAssigneeGroup")
            {
                // Keeps issues with no identified comment, with no assignee group, or whose newest
                // identified author is not among that group's members. The phrase clause can also
                // keep an issue.
                q = q.Where(i =>
                !i.IssueComment.Any(c => c.UserIdentityId != null) ||
                i.AssigneeGroupId == null ||
                !i.AssigneeGroup.UserGroupMember.Any(ugm => ugm.PersonId == i.IssueComment.Where(c => c.UserIdentityId != null).OrderByDescending(c => c.CreatedDate).ThenByDescending(c => c.Id).Select(c => c.UserIdentity.PersonId).First())
                ||
                (values.Count > 0 && (!i.IssueComment.Any(c => c.UserIdentityId != null) || !values.Any(v => (i.IssueComment.Where(c => c.UserIdentityId != null).OrderByDescending(c => c.CreatedDate).ThenByDescending(c => c.Id).Select(c => c.Content).First() ?? "").ToUpper().Contains(v.ToUpper()))))
                );
            }
            else if (leftOperandValue == "IssueComments.LastAdded.Author.IsMemberOfServiceCompanies")
            {
                // Uses the same email projection as the positive filter. It keeps issues whose
                // email is null, lacks "@", or has a domain found in none of the related
                // Subcontractor masks. All returns true when there is no such organization, so
                // those issues are kept.
                q = q.Select(i => new
                {
                    Issue = i,
                    LastAuthorEmail = i.IssueComment.OrderByDescending(c => c.CreatedDate).ThenByDescending(c => c.Id).Select(c => (c.UserIdentityId != null) ? c.UserIdentity.Person.ContactRelation.Select(cr => cr.Contact).Select(ct => ct.EmailAddress).FirstOrDefault() : c.AuthorEmail).FirstOrDefault()
                })
                .Where(x => x.LastAuthorEmail == null ||
                            !x.LastAuthorEmail.Contains("@") ||
                            x.Issue.IssueRelationIssue.Where(ir =>
                                    ir.OrganizationId != null &&
                                    ir.Organization.OrganizationType.SystemCode == OrganizationTypeCode.Subcontractor &&
                                    ir.Organization.MemberEmailMask != null)
                                .All(ir => !ir.Organization.MemberEmailMask.ToUpper()
                                    .Contains(x.LastAuthorEmail
                                        .Substring(x.LastAuthorEmail.IndexOf("@"))
                                        .ToUpper())))
                .Select(x => x.Issue);
            }
            else if (leftOperandValue == "IssueComments.LastAdded.Author.IsMemberOfReporterOrganization")
            {
                // Keeps issues with no identified comment, with no reporter organization, or whose
                // newest identified author is not among its OrganizationPerson rows. The phrase
                // clause can also keep an issue.
                q = q.Where(i =>
                !i.IssueComment.Any(c => c.UserIdentityId != null) ||
                i.ReporterOrganizationId == null ||
                !i.ReporterOrganization.OrganizationPerson.Any(ugm => ugm.PersonId == i.IssueComment.Where(c => c.UserIdentityId != null).OrderByDescending(c => c.CreatedDate).ThenByDescending(c => c.Id).Select(c => c.UserIdentity.PersonId).First())
                ||
                (values.Count > 0 && (!i.IssueComment.Any(c => c.UserIdentityId != null) || !values.Any(v => (i.IssueComment.Where(c => c.UserIdentityId != null).OrderByDescending(c => c.CreatedDate).ThenByDescending(c => c.Id).Select(c => c.Content).First() ?? "").ToUpper().Contains(v.ToUpper()))))
                );
            }


            return q;
        }
    }
}
