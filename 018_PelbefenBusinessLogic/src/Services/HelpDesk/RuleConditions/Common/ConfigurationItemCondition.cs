/*
 * Abstract base for rule conditions on configuration items. It adds a typed view of the subject
 * and two abstract filters that let the condition run as a query over the configuration item
 * entity set.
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
    public abstract class ConfigurationItemCondition : SubjectCondition
    {
        /// <summary>
        /// Should narrow q to the configuration items for which the condition is true.
        /// </summary>
        public abstract IQueryable<ConfigurationItemEF> GetDataQueryOnTrue(IQueryable<ConfigurationItemEF> q);

		/// <summary>
		/// Counterpart of the true filter, for items where the condition is false.
		/// </summary>
		public abstract IQueryable<ConfigurationItemEF> GetDataQueryOnFalse(IQueryable<ConfigurationItemEF> q);

		/// <summary>
		/// Null unless the subject is a ConfigurationItem.
		/// </summary>
		protected ConfigurationItem? configurationItem => subject as ConfigurationItem;

        public ConfigurationItemCondition(
            BaseModel subject,
            string _operator,
            string leftOperandValue) : base(subject, _operator, leftOperandValue)
        {
        }
    }
}
