/*
 * Rule condition on an issue's assignees, driven by JSON parameters that give a list of person ids
 * and an IsNotAssigned flag. CheckConditionAsync evaluates one issue, in memory or through the
 * repository, while GetDataQueryOnTrue and GetDataQueryOnFalse add filters to an issue query,
 * matching assignee relations by the assignee context system code. IsNotAssigned takes precedence
 * over the left operand and operator. Otherwise the left operand chooses between any assignee and
 * the last assigned one, and the operator, compared case-insensitively, chooses IN or NOT IN.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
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
    public class IssueAssigneePersonsConditionParams : ConditionParams
    {
        public List<Guid> PersonIds { get; set; }

        public bool IsNotAssigned { get; set; }

        public IssueAssigneePersonsConditionParams() { }

        /// <summary>
        /// Reads PersonIds and IsNotAssigned from the JSON in RightOperandValue; the string is
        /// parsed once per property, so both values must sit in the same JSON object.
        /// </summary>
        public IssueAssigneePersonsConditionParams(ConditionParams c) : base(c) 
        {
            PersonIds = JsonConvert.DeserializeObject<IssueAssigneePersonsConditionParams>(c.RightOperandValue).PersonIds;
            IsNotAssigned = JsonConvert.DeserializeObject<IssueAssigneePersonsConditionParams>(c.RightOperandValue).IsNotAssigned;
        }
    }

    public class IssueAssigneePersonsCondition : IssueCondition, ISubjectCondition
    {
        private readonly DAOContext context;
        public List<Guid>? personIds { get; set; }

        public bool IsNotAssigned { get; set; }

        /// <summary>
        /// Operator and left operand go to the base class; personIds stays null when the JSON has
        /// no PersonIds value.
        /// </summary>
        public IssueAssigneePersonsCondition(Issue issue, IssueAssigneePersonsConditionParams _params, DAOContext context) : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            personIds = _params.PersonIds;
            this.IsNotAssigned = _params.IsNotAssigned;
            this.context = context;
        }
           
        public bool CheckCondition()
        {
            return CheckConditionAsync().GetAwaiter().GetResult();
        }

        public async Task<bool> CheckConditionAsync()
        {
            List<Guid>? assigneePersonIds;

            if(issue.Id== default)
            {
                assigneePersonIds = issue.AssigneePersons?.Select(x=>x.Id).ToList(); // take the data from Issue as it's a new one
            }
            else
            {
                assigneePersonIds = await context.IssueRepository.GetAssigneePersonIds(issue.Id);
            }
            // With IsNotAssigned set, the person list is ignored: the result is true exactly when
            // no assignee ids were found, whether the list is null or empty.
            if (IsNotAssigned)
            {
                return assigneePersonIds == null || assigneePersonIds.Count == 0 ;
            }

            // An issue without assignees fails both IN and NOT IN, so NOT IN never matches an
            // unassigned issue; Last() below also needs a non-empty list.
            if (assigneePersonIds == null || assigneePersonIds.Count == 0 || personIds == null)
            {
                return false;
            }

            if (leftOperandValue.Contains("IssueAssigneePersons.Any.Id"))
            {
                // Example: personIds {A} and assignees [B, A]: IN is true because A is shared, and
                // NOT IN is false.
                if (_operator.ToUpper() == "IN")
                {
                    return assigneePersonIds.Any(x => personIds.Contains(x));
                }
                if (_operator.ToUpper() == "NOT IN")
                {
                    return !assigneePersonIds.Any(x => personIds.Contains(x));
                }
            }
            else if (leftOperandValue.Contains("IssueAssigneePersons.LastAssigned.Id"))
            {
                // Only the final entry of the assignee list counts: with personIds {A}, assignees
                // [B, A] give true for IN, while [A, B] give false.
                if (_operator.ToUpper() == "IN")
                {
                   return personIds.Contains(assigneePersonIds.Last());
                }
                if (_operator.ToUpper() == "NOT IN")
                {
                    return !personIds.Contains(assigneePersonIds.Last());
                }
            }

            // Any other left operand or operator yields false.
            return false;
        }

        public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
        {
            // A relation counts as an assignment only when it has a person and its context system
            // code equals this code.
            Guid assigneeContextCode = IssuePersonRelationContextCode.Assignee;

            if (IsNotAssigned)
            {
                // Keeps issues with no assignee relation at all, the query form of the
                // IsNotAssigned check.
                q = q.Where(x=>!(x.IssueRelationIssue.Any(x=>x.PersonId!=null && x.IssueRelationContext.SystemCode == assigneeContextCode )));
            }
            else if (leftOperandValue.Contains("IssueAssigneePersons.Any.Id"))
            {
                if (_operator.ToUpper() == "IN")
                {
                    // Keeps issues with at least one assignee relation whose person is in
                    // personIds, matching the in-memory IN result.
                    q = q.Where(x => x.IssueRelationIssue.Any(x => x.PersonId!=null && personIds.Contains(x.PersonId.Value) && x.IssueRelationContext.SystemCode == assigneeContextCode));
                }
                if (_operator.ToUpper() == "NOT IN")
                {
                    // This matches issues that have at least one assignee and no assignee in
                    // personIds, as CheckConditionAsync does.
                    q = q.Where(x => x.IssueRelationIssue.Any(x => x.PersonId!=null && x.IssueRelationContext.SystemCode == assigneeContextCode)
                        && !x.IssueRelationIssue.Any(x => x.PersonId!=null && personIds.Contains(x.PersonId.Value) && x.IssueRelationContext.SystemCode == assigneeContextCode));
                }
            }
            else if (leftOperandValue.Contains("IssueAssigneePersons.LastAssigned.Id"))
            {
                if (_operator.ToUpper() == "IN")
                {
                    throw new NotImplementedException();
                }
                if (_operator.ToUpper() == "NOT IN")
                {
                    throw new NotImplementedException();
                }
            }

            // An unrecognised left operand or operator leaves the query unfiltered.
            return q;
        }

        public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
        {
            Guid assigneeContextCode = IssuePersonRelationContextCode.Assignee;

            if (IsNotAssigned)
            {
                // The inverse of the IsNotAssigned filter: keeps issues that have at least one
                // assignee relation.
                q = q.Where(x => (x.IssueRelationIssue.Any(x => x.PersonId != null && x.IssueRelationContext.SystemCode == assigneeContextCode)));
            }
            else if (leftOperandValue.Contains("IssueAssigneePersons.Any.Id"))
            {
                if (_operator.ToUpper() == "IN")
                {
                    // Keeps issues where no assignee is in personIds, including unassigned ones,
                    // for which CheckConditionAsync also returns false.
                    q = q.Where(x => !x.IssueRelationIssue.Any(x => x.PersonId != null && personIds.Contains(x.PersonId.Value) && x.IssueRelationContext.SystemCode == assigneeContextCode));
                }
                if (_operator.ToUpper() == "NOT IN")
                {
                    q = q.Where(x => x.IssueRelationIssue.Any(x => x.PersonId != null && personIds.Contains(x.PersonId.Value) && x.IssueRelationContext.SystemCode == assigneeContextCode));
                }
            }
            else if (leftOperandValue.Contains("IssueAssigneePersons.LastAssigned.Id"))
            {
                if (_operator.ToUpper() == "IN")
                {
                    throw new NotImplementedException();
                }
                if (_operator.ToUpper() == "NOT IN")
                {
                    throw new NotImplementedException();
                }
            }

            return q;
        }
    }
}
