/*
 * Checks whether the person who last changed an issue's category is in a configured set of people.
 * It does this both in memory for one issue and as a database filter over many issues. The
 * in-memory check asks the issue history repository for the last modifier of the category
 * attribute. The two query methods rebuild the same test over IssueHistory ordered by ModifiedAt.
 * When LastAuthorIsSystem is true, the test is instead whether that modifier's id is Guid.Empty,
 * and the operator and PersonIds are ignored.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueLastCategoryChangeAuthorCondition : IssueCondition, ISubjectCondition
    {
        private readonly DAOContext context;
        /// <summary>
        /// Kept whole so LastAuthorIsSystem can be read at evaluation time; PersonIds is copied
        /// from it with null turned into an empty list.
        /// </summary>
        private IssueLastCategoryChangeAuthorConditionParams _params;

        // obsolete
        private List<System.Guid> PersonIds { get; set; }

        /// <summary>
        /// The operator and left operand go to the base class. PersonIds is taken from the params,
        /// and a null list is replaced by an empty one.
        /// </summary>
        public IssueLastCategoryChangeAuthorCondition(Issue issue, IssueLastCategoryChangeAuthorConditionParams _params, DAOContext context)
            : base(issue, _params.Operator, _params.LeftOperandValue)
            => (this.context, this.PersonIds, this._params)
            = (context, _params.PersonIds ?? new List<System.Guid>(), _params);


        /// <summary>
        /// Blocks the calling thread on the async check, for callers that need a synchronous
        /// answer.
        /// </summary>
        public bool CheckCondition()
            => CheckConditionAsync().GetAwaiter().GetResult();
        public async System.Threading.Tasks.Task<bool> CheckConditionAsync()
        {
            // Resolves to null when the issue has no history entry for the category attribute,
            // which the next check treats as a failed condition.
            System.Guid? lastUserId = await this.context.IssueHistoryRepository
                .GetLastIssueHistoryEntryModifiedByPersonIdForSystemAttributeCode(issue.Id, SystemAttributeCode.IssueCategory);

            // no history entry found
            if (!lastUserId.HasValue)
            {
                return false;
            }
            // A null or false flag falls through to the PersonIds test; only true selects the
            // system check.
            if(this._params.LastAuthorIsSystem != null  && this._params.LastAuthorIsSystem == true)
            {
                // A Guid.Empty modifier id stands for the system, so an issue last recategorised
                // by any real person fails here.
                return lastUserId == System.Guid.Empty;
            }

            // BC with PersonIds
            if (this.PersonIds == null)
            {
                // Contains on a null list would throw; the constructor already substitutes an
                // empty list, so this only matters if PersonIds is set to null afterwards.
                this.PersonIds = new List<System.Guid>();
            }

            // The comparison is exact and case-sensitive, so any other operator text, including
            // "in", takes the NOT IN path. With an empty PersonIds, "IN" always yields false and
            // other operators yield true.
            if (this._operator == "IN")
            {
                return this.PersonIds.Contains(lastUserId.Value);
            }

            return !this.PersonIds.Contains(lastUserId.Value);
        }

        /// <summary>
        /// Both conditions in each filter require a non-null ModifiedBy on the latest category
        /// entry. Issues without such a modifier therefore match neither this query nor
        /// GetDataQueryOnFalse.
        /// </summary>
        public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
        {
            if (this._params.LastAuthorIsSystem != null && this._params.LastAuthorIsSystem == true)
            {
                q = q.Where(x =>
                x.IssueHistory
                    .Where(h => h.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueCategory)
                    .OrderBy(x => x.ModifiedAt)
                    .LastOrDefault().ModifiedBy != null
                    && x.IssueHistory
                        .Where(h => h.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueCategory)
                        .OrderBy(x => x.ModifiedAt)
                        .LastOrDefault().ModifiedBy.PersonId == System.Guid.Empty);
            }
            else if (this._operator == "IN")
            {
                // PersonIds is captured by the lambda, so its contents at query execution decide
                // the membership test.
                q = q.Where(x =>
                x.IssueHistory
                    .Where(h => h.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueCategory)
                    .OrderBy(x => x.ModifiedAt)
                    .LastOrDefault().ModifiedBy != null
                    && this.PersonIds.Contains(x.IssueHistory
                    .Where(h => h.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueCategory)
                    .OrderBy(x => x.ModifiedAt)
                    .LastOrDefault().ModifiedBy.PersonId));
            }
            else
            {
                q = q.Where(x =>
                x.IssueHistory
                    .Where(h => h.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueCategory)
                    .OrderBy(x => x.ModifiedAt)
                    .LastOrDefault().ModifiedBy != null
                    && !this.PersonIds.Contains(x.IssueHistory
                    .Where(h => h.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueCategory)
                    .OrderBy(x => x.ModifiedAt)
                    .LastOrDefault().ModifiedBy.PersonId));
            }

            return q;
        }

        /// <summary>
        /// Mirrors GetDataQueryOnTrue with each comparison inverted, so for every issue with a
        /// known last modifier exactly one of the two filters matches.
        /// </summary>
        public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
        {
            // The system branch keeps issues whose last category modifier is a real person, that
            // is, any id other than Guid.Empty.
            if (this._params.LastAuthorIsSystem != null && this._params.LastAuthorIsSystem == true)
            {
                q = q.Where(x =>
                x.IssueHistory
                    .Where(h => h.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueCategory)
                    .OrderBy(x => x.ModifiedAt)
                    .LastOrDefault().ModifiedBy != null
                    && x.IssueHistory
                        .Where(h => h.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueCategory)
                        .OrderBy(x => x.ModifiedAt)
                        .LastOrDefault().ModifiedBy.PersonId != System.Guid.Empty);
            }
            else if (this._operator == "IN")
            {
                // For "IN", a false result means the last modifier is outside PersonIds.
                q = q.Where(x =>
                x.IssueHistory
                    .Where(h => h.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueCategory)
                    .OrderBy(x => x.ModifiedAt)
                    .LastOrDefault().ModifiedBy != null
                    && !this.PersonIds.Contains(x.IssueHistory
                    .Where(h => h.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueCategory)
                    .OrderBy(x => x.ModifiedAt)
                    .LastOrDefault().ModifiedBy.PersonId));
            }
            else
            {
                // For any other operator, a false result means the last modifier is inside
                // PersonIds.
                q = q.Where(x =>
                x.IssueHistory
                    .Where(h => h.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueCategory)
                    .OrderBy(x => x.ModifiedAt)
                    .LastOrDefault().ModifiedBy != null
                    && this.PersonIds.Contains(x.IssueHistory
                    .Where(h => h.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueCategory)
                    .OrderBy(x => x.ModifiedAt)
                    .LastOrDefault().ModifiedBy.PersonId));
            }

            return q;
        }
    }
}
