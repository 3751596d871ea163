/*
 * Decides whether every checklist item tied to an issue has been completed, both for a single
 * issue and as a filter on issue queries. The params object reads a boolean Value from the JSON in
 * RightOperandValue, and the condition stores it along with the operator. CheckConditionAsync
 * loads the issue's checklist items with a default DataQuery and is true when each one has a
 * CompletedDate. The query methods instead test the tasks reached through IssueRelationIssue.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Utilities.DataQueries;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueAllTaskTemplatesDoneConditionParams : ConditionParams
    {
        public bool Value { get; set; }

        public IssueAllTaskTemplatesDoneConditionParams()
        {
        }

        public IssueAllTaskTemplatesDoneConditionParams(ConditionParams c) : base(c)
        {
            var thisObject = Newtonsoft.Json.JsonConvert.DeserializeObject<IssueAllTaskTemplatesDoneConditionParams>(c.RightOperandValue);
            Value = thisObject.Value;
        }
    }

    public class IssueAllTaskTemplatesDoneCondition : IssueCondition, ISubjectCondition
    {
        private readonly DAOContext context;

        public bool value { get; private set; }
        public string operator_ { get;private set; }

        public IssueAllTaskTemplatesDoneCondition(Issue issue,
           IssueAllTaskTemplatesDoneConditionParams _params,
            DAOContext context
          ) : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            this.context = context;

            value = _params.Value;
            operator_ = _params.Operator;
        }

        public bool CheckCondition()
        {
            return CheckConditionAsync().GetAwaiter().GetResult();
        }

        public async Task<bool> CheckConditionAsync()
        {
            var relations = await context.IssueChecklistItemRepository.GetAllAssociatedWithIssue(issue.Id, new DataQuery());

           // All returns true on an empty set, so an issue with no checklist items satisfies the
           // condition.
           return relations.Data.All(x => x.CompletedDate.HasValue);
        }


        public override IQueryable<DataAccess.Entities.Models.IssueEF> GetDataQueryOnTrue(IQueryable<DataAccess.Entities.Models.IssueEF> q)
        {
            // Relations without a Task are ignored, so an issue whose relations carry no tasks
            // also passes.
            q = q.Where(x => x.IssueRelationIssue != null && 
            x.IssueRelationIssue.All(r => r.Task == null || r.Task.CompletedDate.HasValue));
            return q;

        }

        public override IQueryable<DataAccess.Entities.Models.IssueEF> GetDataQueryOnFalse(IQueryable<DataAccess.Entities.Models.IssueEF> q)
        {
            // Keeps issues in which every relation has a task and none of those tasks is
            // completed. An issue with both finished and open tasks matches neither query.
            q = q.Where(x => x.IssueRelationIssue != null &&
             x.IssueRelationIssue.All(r => r.Task != null && !r.Task.CompletedDate.HasValue));
            return q;

        }
    }
}
