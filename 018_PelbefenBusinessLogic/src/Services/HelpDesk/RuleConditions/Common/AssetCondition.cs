/*
 * Abstract base for rule conditions on assets. By default it filters an asset query by evaluating
 * the condition for each asset id.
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
    public abstract class AssetCondition : SubjectCondition
    {
        /// <summary>
        /// Loads every id in q into memory with ToList. It then asks SubjectIdsWithResult for the
        /// ids whose result is true, using a factory that builds an Asset carrying only its Id, and
        /// narrows q to those ids. The subquery therefore runs once before the filtered query.
        /// </summary>
        public virtual IQueryable<AssetEF> GetDataQueryOnTrue(IQueryable<AssetEF> q) { var ids = SubjectIdsWithResult(q.Select(x => x.Id).ToList(), id => new Asset { Id = id }, true); return q.Where(x => ids.Contains(x.Id)); }

		/// <summary>
		/// Same steps as the true variant, but keeps the ids whose result is false.
		/// </summary>
		public virtual IQueryable<AssetEF> GetDataQueryOnFalse(IQueryable<AssetEF> q) { var ids = SubjectIdsWithResult(q.Select(x => x.Id).ToList(), id => new Asset { Id = id }, false); return q.Where(x => ids.Contains(x.Id)); }

		/// <summary>
		/// Null unless the subject is an Asset.
		/// </summary>
		protected Asset? asset => subject as Asset;

        public AssetCondition(
            BaseModel subject,
            string _operator,
            string leftOperandValue) : base(subject, _operator, leftOperandValue)
        {
        }
    }
}
