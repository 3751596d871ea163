/*
 * Matches an issue's priority against a configured list of priority ids with "IN" or "NOT IN", for
 * one issue and as filters over an issue query. The params class reads the id list from JSON in
 * the right operand. The condition then checks either the unsaved issue's own priority or the
 * stored one, while the query filters compare the IssuePriorityId column directly. An issue
 * without a priority matches neither operator.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssuePriorityConditionParams : ConditionParams
    {
        public List<Guid> IssuePriorityIds { get; set; }

        public IssuePriorityConditionParams()
        {
        }

        public IssuePriorityConditionParams(ConditionParams c) : base(c)
        {
            // RightOperandValue must hold JSON of this same shape, e.g. {"IssuePriorityIds":
            // [...]}; only that list is kept, and the other fields come from c through the base
            // constructor.
            IssuePriorityIds = JsonConvert.DeserializeObject<IssuePriorityConditionParams>(c.RightOperandValue).IssuePriorityIds;
        }
    }

    public class IssuePriorityCondition : IssueCondition, ISubjectCondition
    {
        public List<Guid> issuePriorityIds { get; private set; }

        private readonly DAOContext context;

        public IssuePriorityCondition(Issue issue, IssuePriorityConditionParams _params, DAOContext context) : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            this.context = context;
            issuePriorityIds = _params.IssuePriorityIds;
        }

        public bool CheckCondition()
        {
            return CheckConditionAsync().GetAwaiter().GetResult();
        }

        public async Task<bool> CheckConditionAsync()
        {

            Guid? priorityId = null;

            // An issue whose Id is still the empty Guid has no stored row yet, so its in-memory
            // priority is used; otherwise the priority is read from the repository.
            if (issue.Id == default(Guid))
            {
                priorityId = issue.IssuePriorityId;
            }
            else
            {
                priorityId = await context.IssueRepository.GetIssuePriorityId(issue.Id);
            }

            if (!priorityId.HasValue)
            {
                return false;
            }

            if (_operator.ToUpper() == "IN")
            {
                return issuePriorityIds.Contains(priorityId.Value);
            }
            else if (_operator.ToUpper() == "NOT IN")
            {
                return !issuePriorityIds.Contains(priorityId.Value);
            }

            return false;
        }

        public override IQueryable<DataAccess.Entities.Models.IssueEF> GetDataQueryOnTrue(IQueryable<DataAccess.Entities.Models.IssueEF> q)
        {
            // Any operator other than "IN" or "NOT IN" returns q unfiltered, here and in the false
            // filter.
            if (_operator.ToUpper() == "IN")
            {
                q = q.Where(x => x.IssuePriorityId.HasValue && issuePriorityIds.Contains(x.IssuePriorityId.Value));
            }
            else if (_operator.ToUpper() == "NOT IN")
            {
                q = q.Where(x => x.IssuePriorityId.HasValue && !issuePriorityIds.Contains(x.IssuePriorityId.Value));
            }

            return q;
        }

        public override IQueryable<DataAccess.Entities.Models.IssueEF> GetDataQueryOnFalse(IQueryable<DataAccess.Entities.Models.IssueEF> q)
        {
            if (_operator.ToUpper() == "IN")
            {
                q = q.Where(x => x.IssuePriorityId.HasValue && !issuePriorityIds.Contains(x.IssuePriorityId.Value));
            }
            else if (_operator.ToUpper() == "NOT IN")
            {
                q = q.Where(x => x.IssuePriorityId.HasValue && issuePriorityIds.Contains(x.IssuePriorityId.Value));
            }

            return q;
        }
    }
}
