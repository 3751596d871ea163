/*
 * Abstract base for rule conditions on configuration item relations. Subclasses must supply both
 * filters, for rows where the condition holds and for rows where it does not, against the relation
 * entity query.
 */
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Users;
using System.Linq;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common
{
    public abstract class CIRelationCondition : SubjectCondition
    {
        /// <summary>
        /// Should narrow q to the relations for which the condition is true.
        /// </summary>
        public abstract IQueryable<ConfigurationItemRelationEF> GetDataQueryOnTrue(IQueryable<ConfigurationItemRelationEF> q);

		/// <summary>
		/// Counterpart of the true filter, for relations where the condition is false.
		/// </summary>
		public abstract IQueryable<ConfigurationItemRelationEF> GetDataQueryOnFalse(IQueryable<ConfigurationItemRelationEF> q);

		/// <summary>
		/// Null unless the subject is a CIRelation.
		/// </summary>
		protected CIRelation? relation => subject as CIRelation;

        public CIRelationCondition(
            BaseModel subject,
            string _operator,
            string leftOperandValue) : base(subject, _operator, leftOperandValue)
        {
        }
    }
}
