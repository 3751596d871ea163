/*
 * Decides whether a help-desk issue's parent or child issues have statuses from a configured set
 * of ids. It does this both in memory for a single issue and as query filters over many issues.
 * The params class reads the status id list from the JSON in RightOperandValue, and the condition
 * takes that list with the operator. CheckConditionAsync loads the statuses of every parent and
 * child through the issue repository and tests them according to the operator. GetDataQueryOnTrue
 * and GetDataQueryOnFalse add matching Where clauses to an IssueEF query, each false branch
 * written as the complement of its true branch.
 */
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueStatusOfRelatedIssuesConditionParams : ConditionParams
    {
        public List<Guid> IssueStatusIds { get; set; }

        /// <summary>
        /// Lets JsonConvert create an instance while parsing RightOperandValue, instead of going
        /// through the copying constructor.
        /// </summary>
        public IssueStatusOfRelatedIssuesConditionParams()
        {
        }

        public IssueStatusOfRelatedIssuesConditionParams(ConditionParams c) : base(c)
        {
            // Parses the whole RightOperandValue into this same type and keeps only
            // IssueStatusIds; the other fields are set by base(c).
            this.IssueStatusIds = JsonConvert.DeserializeObject<IssueStatusOfRelatedIssuesConditionParams>(c.RightOperandValue).IssueStatusIds;
        }
    }
    public class IssueStatusOfRelatedIssuesCondition : IssueCondition, ISubjectCondition
    {
        private readonly DAOContext context;
        /// <summary>
        /// Set only in the constructor and read by all three checks.
        /// </summary>
        public List<Guid> issueStatusIds { get; private set; }

        public IssueStatusOfRelatedIssuesCondition(Issue issue, IssueStatusOfRelatedIssuesConditionParams _params, DAOContext context) : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            this.context = context;
            this.issueStatusIds = _params.IssueStatusIds;
        }

        public bool CheckCondition()
        {
            // Blocks the caller until the async check and its repository calls finish.
            return CheckConditionAsync().GetAwaiter().GetResult();
        }

        public async Task<bool> CheckConditionAsync()
        {
            // A null result or null Data becomes an empty list, so the later Any and All calls
            // have a list to work on.
            List<Guid?> parentIssueStatuses = (await context.IssueRepository.GetAllParentIssues(issue.Id))?.Data?.Select(x => x.IssueStatusId).ToList();
            if (parentIssueStatuses == null) parentIssueStatuses = new List<Guid?>();
            List<Guid?> childIssueStatuses = (await context.IssueRepository.GetAllChildIssues(issue.Id))?.Data?.Select(x => x.IssueStatusId)?.ToList();
            if (childIssueStatuses == null) childIssueStatuses = new List<Guid?>();
            // With no relations at all, every operator yields false.
            if (!parentIssueStatuses.Any() && !childIssueStatuses.Any())
            {
                return false;
            }
            // Operators are matched without regard to case; an unrecognised operator falls through
            // to false.
            if (_operator.ToUpper() == "ALL PARENTS")
            {
                if (!parentIssueStatuses.Any()) return false;
                // A null status becomes Guid.Empty, so it matches only if Guid.Empty is in the
                // list. For example, parent statuses {A, B} with the list {A} fail ALL PARENTS but
                // pass ANY PARENTS.
                return parentIssueStatuses.All(x => issueStatusIds.Contains(x.GetValueOrDefault()));
            }
            else if (_operator.ToUpper() == "ALL CHILDREN")
            {
                if (!childIssueStatuses.Any()) return false;
                return childIssueStatuses.All(x => issueStatusIds.Contains(x.GetValueOrDefault()));
            }
            else if (_operator.ToUpper() == "ANY PARENTS")
            {
                if (!parentIssueStatuses.Any()) return false;
                return parentIssueStatuses.Any(x => issueStatusIds.Contains(x.GetValueOrDefault()));
            }
            else if (_operator.ToUpper() == "ANY CHILDREN")
            {
                if (!childIssueStatuses.Any()) return false;
                return childIssueStatuses.Any(x => issueStatusIds.Contains(x.GetValueOrDefault()));
            }
            return false;
        }

        public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
        {
            if (_operator.ToUpper() == "ALL PARENTS")
            {
                // IssueRelationIssue is followed to ParentIssue, so it yields this issue's
                // parents. The Any() guard stops an issue with no parents from passing the All
                // test vacuously, and null status ids are dropped before the test.
                q = q.Where(x => x.IssueRelationIssue.Any() && x.IssueRelationIssue.Select(iri => iri.ParentIssue.IssueStatusId).Where(id => id.HasValue).Select(id => id.Value).All(y => issueStatusIds.Contains(y)));
            }
            else if (_operator.ToUpper() == "ALL CHILDREN")
            {
                // IssueRelationParentIssue is followed to Issue, so it yields this issue's
                // children.
                q = q.Where(x => x.IssueRelationParentIssue.Any() && x.IssueRelationParentIssue.Select(iri => iri.Issue.IssueStatusId).Where(id => id.HasValue).Select(id => id.Value).All(y => issueStatusIds.Contains(y)));
            }
            else if (_operator.ToUpper() == "ANY PARENTS")
            {
                // An issue without parents gives an empty sequence, so Any is false and the issue
                // is left out.
                q = q.Where(x=> x.IssueRelationIssue.Select(iri => iri.ParentIssue.IssueStatusId).Where(id => id.HasValue).Select(id => id.Value).Any(y => issueStatusIds.Contains(y)));
            }
            else if (_operator.ToUpper() == "ANY CHILDREN")
            {
                q = q.Where(x=>x.IssueRelationParentIssue.Select(iri => iri.Issue.IssueStatusId).Where(id => id.HasValue).Select(id => id.Value).Any(y => issueStatusIds.Contains(y)));
            }
            // For an unknown operator the query is returned unfiltered.
            return q;
        }
        public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
        {
            if (_operator.ToUpper() == "ALL PARENTS")
            {
                // A ticket without parents is kept here, since the true filter leaves it out and
                // the in-memory check returns false for it.
                q = q.Where(x => !x.IssueRelationIssue.Any() || x.IssueRelationIssue.Select(iri => iri.ParentIssue.IssueStatusId).Where(id => id.HasValue).Select(id => id.Value).Any(y => !issueStatusIds.Contains(y)));
            }
            else if (_operator.ToUpper() == "ALL CHILDREN")
            {
                // Mirrors the ALL PARENTS complement for children: an issue with no children, or
                // with any child status outside the list, is kept.
                q = q.Where(x => !x.IssueRelationParentIssue.Any() || x.IssueRelationParentIssue.Select(iri => iri.Issue.IssueStatusId).Where(id => id.HasValue).Select(id => id.Value).Any(y => !issueStatusIds.Contains(y)));
            }
            else if (_operator.ToUpper() == "ANY PARENTS")
            {
                // Negates the ANY PARENTS filter, so issues with no parents, or with only null
                // parent statuses, are kept.
                q = q.Where(x => !x.IssueRelationIssue.Select(iri => iri.ParentIssue.IssueStatusId).Where(id => id.HasValue).Select(id => id.Value).Any(y => issueStatusIds.Contains(y)));
            }
            else if (_operator.ToUpper() == "ANY CHILDREN")
            {
                q = q.Where(x => !x.IssueRelationParentIssue.Select(iri => iri.Issue.IssueStatusId).Where(id => id.HasValue).Select(id => id.Value).Any(y => issueStatusIds.Contains(y)));
            }
            return q;
        }
    }    
}
