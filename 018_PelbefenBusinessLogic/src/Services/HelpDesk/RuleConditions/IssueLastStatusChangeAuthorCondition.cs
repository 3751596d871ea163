/*
 * Evaluates a help-desk rule condition about who made the most recent change to an issue's status,
 * either for one loaded issue or as a filter on an issue query. The constructor hands the operator
 * and left operand to the base condition and keeps the person list. CheckConditionAsync asks the
 * history repository for the last status-change author, while the two query methods build the same
 * test and its opposite as LINQ predicates over IssueHistory. In all three, the LastAuthorIsSystem
 * flag is checked before the operator and overrides it.
 */
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using System.Linq;
using System.Linq.Expressions;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueLastStatusChangeAuthorCondition : Common.IssueCondition, Common.ISubjectCondition
    {
        private readonly DAOContext context;
        private IssueLastStatusChangeAuthorConditionParams _params;

        private List<Guid>? PersonIds { get; set; }

        public IssueLastStatusChangeAuthorCondition(Issue issue, IssueLastStatusChangeAuthorConditionParams _params, DAOContext context) : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            this.context = context;
            // A missing list becomes empty, so "IN" then matches nobody and any other operator
            // matches every recorded author.
            this.PersonIds = _params.PersonIds ?? new List<Guid>();
            this._params = _params;
        }

        public bool CheckCondition()
        {
            // Blocks the calling thread until the async check finishes.
            return CheckConditionAsync().GetAwaiter().GetResult();
        }

        public async Task<bool> CheckConditionAsync()
        {
            var personId = await context.IssueHistoryRepository.GetLastIssueHistoryEntryModifiedByPersonIdForSystemAttributeCode(issue.Id, SystemAttributeCode.IssueStatus);
            // An issue with no status history yields false for every operator, so exclusion rules
            // do not match issues whose status was never changed.
            if (personId == null)
            {
                return false;
            }

            if (_params.LastAuthorIsSystem == true)
            {
                // Here a system change is recognised by the repository returning Guid.Empty as the
                // author id.
                return personId == Guid.Empty;
            }

            if (PersonIds == null)
            {
                PersonIds = new List<Guid>();
            }

            // Any operator other than "IN" acts as exclusion. Example: with PersonIds {A, B} and
            // last author C, "IN" gives false and any other operator gives true.
            if (_operator == "IN")
            {
                return PersonIds.Contains(personId.Value);
            }
            else
            {
                return !PersonIds.Contains(personId.Value);
            }
        }

        public override IQueryable<IssueEF?> GetDataQueryOnTrue(IQueryable<IssueEF?> q)
        {
            if (_params.LastAuthorIsSystem == true)
            {
                // The latest status entry is taken by ordering on ModifiedAt and taking the last
                // one. The null test drops issues without such an entry, and in this query a
                // system change means ModifiedBy is null.
                q = q.Where(x => x.IssueHistory.Where(h => h.AttributeDefinition.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.IssueStatus)
                 .OrderBy(x => x.ModifiedAt)
                 .LastOrDefault() != null && x.IssueHistory.Where(h => h.AttributeDefinition.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.IssueStatus)
                 .OrderBy(x => x.ModifiedAt)
                 .LastOrDefault()!
                 .ModifiedBy == null);
            }
            else if (_operator == "IN")
            {
                // Keeps issues whose latest status entry was made by a listed person.
                q = q.Where(x => x.IssueHistory.Where(h => h.AttributeDefinition.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.IssueStatus)
                 .OrderBy(x => x.ModifiedAt)
                 .LastOrDefault() != null && PersonIds.Contains(x.IssueHistory.Where(h => h.AttributeDefinition.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.IssueStatus)
                  .OrderBy(x => x.ModifiedAt)
                  .LastOrDefault()!
                  .ModifiedBy!.PersonId));
            }
            else
            {
                // Keeps issues whose latest status author is not in the list.
                q = q.Where(x => x.IssueHistory.Where(h => h.AttributeDefinition.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.IssueStatus)
                 .OrderBy(x => x.ModifiedAt)
                 .LastOrDefault() != null && !PersonIds.Contains(x.IssueHistory.Where(h => h.AttributeDefinition.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.IssueStatus)
                 .OrderBy(x => x.ModifiedAt)
                 .LastOrDefault()!
                 .ModifiedBy!.PersonId));
            }
            return q;
        }

        public override IQueryable<IssueEF?> GetDataQueryOnFalse(IQueryable<IssueEF?> q)
        {
            if (_params.LastAuthorIsSystem == true)
            {
                // The false query also requires a status entry, so issues with no status history
                // match neither this query nor GetDataQueryOnTrue.
                q = q.Where(x => x.IssueHistory.Where(h => h.AttributeDefinition.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.IssueStatus)
                 .OrderBy(x => x.ModifiedAt)
                 .LastOrDefault() != null && x.IssueHistory.Where(h => h.AttributeDefinition.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.IssueStatus)
                 .OrderBy(x => x.ModifiedAt)
                 .LastOrDefault()!
                 .ModifiedBy != null);
            }
            else if (_operator == "IN")
            {
                // The same predicates as the true query, with the Contains test negated for "IN"
                // and left plain for the other operator.
                q = q.Where(x => x.IssueHistory.Where(h => h.AttributeDefinition.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.IssueStatus)
                 .OrderBy(x => x.ModifiedAt)
                 .LastOrDefault() != null && !PersonIds.Contains(x.IssueHistory.Where(h => h.AttributeDefinition.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.IssueStatus)
                 .OrderBy(x => x.ModifiedAt)
                 .LastOrDefault()!
                 .ModifiedBy!.PersonId));
            }
            else
            {
                q = q.Where(x => x.IssueHistory.Where(h => h.AttributeDefinition.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.IssueStatus)
                 .OrderBy(x => x.ModifiedAt)
                 .LastOrDefault() != null && PersonIds.Contains(x.IssueHistory.Where(h => h.AttributeDefinition.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.IssueStatus)
                 .OrderBy(x => x.ModifiedAt)
                 .LastOrDefault()!
                 .ModifiedBy!.PersonId));
            }
            return q;
        }
    }
}
