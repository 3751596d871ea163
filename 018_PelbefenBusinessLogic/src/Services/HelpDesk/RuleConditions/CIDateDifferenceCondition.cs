/*
 * Decides whether the difference between two dates of one configuration item meets a threshold,
 * and narrows item queries to those that pass or fail that check. CheckConditionAsync uses the
 * item as given, or its stored copy with attribute values when it has an id and a context. It then
 * hands DateDifferenceEvaluator a lookup that turns an attribute id into a date through GetDate.
 * The query methods pass every id in the query to SubjectIdsWithResult and keep the ids it
 * returns.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Params;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    /// <summary>
    /// Compares the difference between two dates of the configuration item (the deployment date, a
    /// date attribute or now) with a threshold. A saved item is read from the database.
    /// </summary>
    public class CIDateDifferenceCondition : ConfigurationItemCondition, ISubjectCondition
    {
        private readonly List<AttributeDefinition> attributes;
        private readonly DateDifferenceConditionParams _params;
        private readonly DAOContext context;

        public CIDateDifferenceCondition(ConfigurationItem configurationItem, List<AttributeDefinition> attributes, DateDifferenceConditionParams _params, DAOContext context)
            : base(configurationItem, _params.Operator, _params.LeftOperandValue)
        {
            // A null list becomes empty, so GetDate never fails on it and every id goes to the
            // attribute-value lookup.
            this.attributes = attributes ?? new List<AttributeDefinition>();
            this._params = _params;
            this.context = context;
        }

        public bool CheckCondition()
        {
            // Blocks until the async check completes; a repository exception surfaces here as
            // thrown.
            return CheckConditionAsync().GetAwaiter().GetResult();
        }

        public async Task<bool> CheckConditionAsync()
        {
            if (configurationItem == null)
            {
                return false;
            }

            ConfigurationItem item = configurationItem;
            // An empty id or a missing context keeps the in-memory item. Otherwise the stored copy
            // replaces it, so dates come from the database. If no record is found, the given item
            // stays in use.
            if (item.Id != Guid.Empty && context != null)
            {
                var stored = (await context.ConfigurationItemRepository.GetAsync(item.Id, new DataQuery().AddWith(nameof(ConfigurationItem.AttributeValues)))).Data?.FirstOrDefault();
                if (stored != null)
                {
                    item = stored;
                }
            }

            return DateDifferenceEvaluator.Evaluate(_params, attributeId => GetDate(item, attributeId));
        }

        private DateTime? GetDate(ConfigurationItem item, Guid attributeId)
        {
            // An id not in the list gives a null code and falls through to the stored attribute
            // values.
            var code = attributes.FirstOrDefault(x => x.Id == attributeId)?.SystemAttributeCode;
            if (code.HasValue && code == SystemAttributeCode.CIDeploymentDate)
            {
                return item.DeploymentDate;
            }

            // Null when the item has no values or none for this attribute; the evaluator then
            // returns false.
            return item.AttributeValues?.FirstOrDefault(x => x.AttributeId == attributeId)?.DateTimeValue;
        }

        public override IQueryable<ConfigurationItemEF> GetDataQueryOnTrue(IQueryable<ConfigurationItemEF> q)
        {
            // Loads all ids of the query into a list and passes them with a factory that builds an
            // item carrying only its id. The filter keeps the ids returned for a true result.
            var ids = SubjectIdsWithResult(q.Select(x => x.Id).ToList(), id => new ConfigurationItem { Id = id }, true);
            return q.Where(x => ids.Contains(x.Id));
        }

        public override IQueryable<ConfigurationItemEF> GetDataQueryOnFalse(IQueryable<ConfigurationItemEF> q)
        {
            // Mirrors the true case with false as the wanted result.
            var ids = SubjectIdsWithResult(q.Select(x => x.Id).ToList(), id => new ConfigurationItem { Id = id }, false);
            return q.Where(x => ids.Contains(x.Id));
        }
    }
}
