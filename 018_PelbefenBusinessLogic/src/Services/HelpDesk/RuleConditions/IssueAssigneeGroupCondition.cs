/*
 * Evaluates a rule condition on the group a ticket is assigned to. The params type reads the group
 * ids and two flags from the JSON in RightOperandValue. The condition combines these with the
 * calling user's group ids, which the caller supplies. CheckConditionAsync answers for one ticket,
 * taking the group from the object if the ticket is unsaved and from the repository otherwise. The
 * two query methods narrow an IssueEF query on AssigneeGroupId.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueAssigneeGroupConditionParams : ConditionParams
    {
        public List<Guid> UserAssigneeGroupIds { get; set; }
        public bool MyAssigneeGroup { get; set; }
        public bool IsNotAssigned { get; set; }

        public IssueAssigneeGroupConditionParams()
        {
        }
        public IssueAssigneeGroupConditionParams(ConditionParams c) : base(c)
        {
            // Each line deserializes RightOperandValue again and keeps a single field; the
            // operator and the operand come from the base copy of c.
            UserAssigneeGroupIds = Newtonsoft.Json.JsonConvert.DeserializeObject<IssueAssigneeGroupConditionParams>(c.RightOperandValue).UserAssigneeGroupIds;
            MyAssigneeGroup = Newtonsoft.Json.JsonConvert.DeserializeObject<IssueAssigneeGroupConditionParams>(c.RightOperandValue).MyAssigneeGroup;
            IsNotAssigned = Newtonsoft.Json.JsonConvert.DeserializeObject<IssueAssigneeGroupConditionParams>(c.RightOperandValue).IsNotAssigned;
        }
    }


    public class IssueAssigneeGroupCondition : IssueCondition, ISubjectCondition
    {
        private readonly DAOContext context;

        public List<Guid> UserAssigneeGroupIds { get; set; }
        public bool MyAssigneeGroup { get; set; }
        public bool IsNotAssigned { get; set; }
        /// <summary>
        /// Group ids of the calling user, fixed at construction and read only by the
        /// MyAssigneeGroup branch.
        /// </summary>
        public List<Guid> CallingUserGroupIds { get; }

        public IssueAssigneeGroupCondition(Issue issue, IssueAssigneeGroupConditionParams _params, List<Guid> callingUserGroupIds, DAOContext context)
            : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            UserAssigneeGroupIds = _params.UserAssigneeGroupIds;
            MyAssigneeGroup = _params.MyAssigneeGroup;
            IsNotAssigned = _params.IsNotAssigned;
            CallingUserGroupIds = callingUserGroupIds;
            this.context = context;
        }

        public bool CheckCondition()
        {
            return CheckConditionAsync().GetAwaiter().GetResult();
        }

        public async Task<bool> CheckConditionAsync()
        {
            Guid? issueAssigneeGroupId = null;
            // An empty Id marks an unsaved ticket, so the group is taken from the object.
            if (issue.Id == Guid.Empty)
            {
                issueAssigneeGroupId = issue.AssigneeGroupId;
            }
            else
            {
                issueAssigneeGroupId = await context.IssueRepository.GetIssueAssigneeGroupId(issue.Id);
            }

            // IsNotAssigned overrides both operator and operand, and the result is simply whether
            // no group is set. Without that flag, an unassigned ticket is false under every form.
            if (IsNotAssigned)
            {
                return !issueAssigneeGroupId.HasValue;
            }
            else
            {
                if (issueAssigneeGroupId == null)
                {
                    return false;
                }
            }

            // Either operand spelling compares the single assigned group with the list. With group
            // G and list {G, H}, IN gives true and NOT IN gives false.
            if (leftOperandValue.Contains("IssueUserAssigneeGroups.Any.Id") || leftOperandValue.Contains("IssueAssigneeGroup.Id"))
            {
                if (_operator.ToUpper() == "IN")
                {
                    return UserAssigneeGroupIds.Any(x => x == issueAssigneeGroupId);
                }
                else if (_operator.ToUpper() == "NOT IN")
                {
                    return !UserAssigneeGroupIds.Any(x => x == issueAssigneeGroupId);
                }
            }
            else
            {
                // Any other operand counts only when MyAssigneeGroup is set and the operator is
                // IN; the ticket's group must then be among the caller's groups.
                if (MyAssigneeGroup && _operator.ToUpper() == "IN")
                {
                    return CallingUserGroupIds.Any(x => issueAssigneeGroupId == x);
                }
            }

            return false;
        }

        public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
        {
            // These filters read neither leftOperandValue nor MyAssigneeGroup; they match on
            // UserAssigneeGroupIds alone.
            if (IsNotAssigned)
            {
                q = q.Where(x => !x.AssigneeGroupId.HasValue);
            }
            else
            {
                if (_operator.ToUpper() == "IN")
                {
                    // HasValue guards the Value access and keeps unassigned tickets out of both
                    // true forms.
                    q = q.Where(c => c.AssigneeGroupId.HasValue && UserAssigneeGroupIds.Contains(c.AssigneeGroupId.Value));
                }
                else if (_operator.ToUpper() == "NOT IN")
                {
                    q = q.Where(c => c.AssigneeGroupId.HasValue && !UserAssigneeGroupIds.Contains(c.AssigneeGroupId.Value));
                }
            }

            return q;
        }

        /// <summary>
        /// Unassigned tickets are excluded from the true list filter and included in the false one,
        /// as the in-memory check gives false for them.
        /// </summary>
        public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
        {
            if (IsNotAssigned)
            {
                // The complement of the IsNotAssigned true filter: only tickets that have a group.
                q = q.Where(x => x.AssigneeGroupId.HasValue);
            }
            else
            {
                if (_operator.ToUpper() == "IN")
                {
                    // Unassigned tickets pass this filter under either operator.
                    q = q.Where(c => !c.AssigneeGroupId.HasValue || !UserAssigneeGroupIds.Contains(c.AssigneeGroupId.Value));
                }
                else if (_operator.ToUpper() == "NOT IN")
                {
                    q = q.Where(c => !c.AssigneeGroupId.HasValue || UserAssigneeGroupIds.Contains(c.AssigneeGroupId.Value));
                }
            }

            return q;
        }
    }
}
