/*
 * Decides whether an issue's single category is in a given list, either for one issue or as a
 * filter over an issue query. The list comes from _params.IssueCategoryIds. An issue without a
 * category never passes the check, and both query methods leave it out.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueCategoryCondition : IssueCondition, ISubjectCondition
    {
        private readonly DAOContext context;
        public List<Guid> issueCategoryIds { get; private set; }

        public IssueCategoryCondition(Issue issue, IssueCategoryConditionParams _params, DAOContext context) : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            this.context = context;
            this.issueCategoryIds = _params.IssueCategoryIds;
        }

        public bool CheckCondition()
        {
            return this.CheckConditionAsync().GetAwaiter().GetResult();
        }

        public async Task<bool> CheckConditionAsync()
        {
            Guid? issueCategoryId = null;
            // An unsaved issue, marked by an empty Id, supplies its own IssueCategoryId; a saved
            // issue's category is looked up in the repository.
            if (base.issue.Id == Guid.Empty) { issueCategoryId = issue.IssueCategoryId; }
            else { issueCategoryId = await context.IssueRepository.GetIssueCategoryId(this.issue.Id); }

            if (!issueCategoryId.HasValue)
                return false;

            switch (this._operator.ToUpper())
            {
                case "IN":
                    // Example: category C against list {C,D} makes IN true and NOT IN false; any
                    // other operator gives false.
                    return this.issueCategoryIds.Contains(issueCategoryId.Value);
                case "NOT IN":
                    return !this.issueCategoryIds.Contains(issueCategoryId.Value);
                default:
                    return false;
            }
        }

        public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
        {
            switch (this._operator.ToUpper())
            {
                case "IN":
                    // The HasValue test keeps uncategorized issues out of every filter, here and
                    // in GetDataQueryOnFalse.
                    q = q.Where(x => x.IssueCategoryId.HasValue && this.issueCategoryIds.Contains(x.IssueCategoryId.Value));
                    break;

                case "NOT IN":
                    q = q.Where(x => x.IssueCategoryId.HasValue && !this.issueCategoryIds.Contains(x.IssueCategoryId.Value));
                    break;
            }

            return q;
        }

        public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
        {
            switch (this._operator.ToUpper())
            {
                case "IN":
                    // Each false query swaps the IN and NOT IN filters of the true query and keeps
                    // the HasValue test.
                    q = q.Where(x => x.IssueCategoryId.HasValue && !this.issueCategoryIds.Contains(x.IssueCategoryId.Value));
                    break;

                case "NOT IN":
                    q = q.Where(x => x.IssueCategoryId.HasValue && this.issueCategoryIds.Contains(x.IssueCategoryId.Value));
                    break;
            }

            return q;
        }
    }
}
