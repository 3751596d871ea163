/*
 * Abstract base for rule conditions on issues. It supplies default filters that evaluate the
 * condition for each issue id and keep only the matching rows.
 */
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Users;
using System.Linq;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common
{
    public abstract class IssueCondition : SubjectCondition
    {
        /// <summary>
        /// Materializes all issue ids from q. It gets the ids whose result is true from
        /// SubjectIdsWithResult, using an Issue built with only its Id, then filters q by
        /// membership in that list.
        /// </summary>
        public virtual IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q) { var ids = SubjectIdsWithResult(q.Select(x => x.Id).ToList(), id => new Issue { Id = id }, true); return q.Where(x => ids.Contains(x.Id)); }

		/// <summary>
		/// Same steps as the true variant, but keeps the ids whose result is false.
		/// </summary>
		public virtual IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q) { var ids = SubjectIdsWithResult(q.Select(x => x.Id).ToList(), id => new Issue { Id = id }, false); return q.Where(x => ids.Contains(x.Id)); }

		protected Issue? issue => subject as Issue;

        /// <summary>
        /// Only an Issue is accepted, so the issue view is set whenever the argument is non-null.
        /// </summary>
        public IssueCondition(
            Issue issue, 
            string _operator, 
            string leftOperandValue) : base(issue, _operator, leftOperandValue)
        {
        }
    }
}
