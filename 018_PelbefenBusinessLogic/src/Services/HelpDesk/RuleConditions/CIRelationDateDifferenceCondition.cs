/*
 * Decides whether the difference between two dates on a CI relation meets a threshold in days,
 * hours or minutes, using the comparison operator from the params. Each side of the subtraction is
 * either a stored datetime attribute of the relation, read through the context's repository, or
 * the current UTC time. CheckConditionAsync evaluates one relation in memory. GetDataQueryOnTrue
 * and GetDataQueryOnFalse instead narrow a relation query by handing the resolved attribute
 * definitions to per-operator query builders, and the false side maps each operator to its
 * complement. CheckCondition blocks on the async evaluation.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Params;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public partial class CIRelationDateDifferenceCondition : CIRelationCondition, ISubjectCondition
    {
        /// <summary>
        /// Used only by CheckConditionAsync, to read the relation's datetime attribute values.
        /// </summary>
        DAOContext context;
        public DateDifferenceConditionParams _params;

        /// <summary>
        /// Definitions searched by id in the two query methods; when this is null, both methods
        /// return the query unfiltered.
        /// </summary>
        private readonly List<AttributeDefinition> attributes;

        /// <summary>
        /// The operator and LeftOperandValue go to the base condition; the relation held by the
        /// base supplies the id used for attribute lookups.
        /// </summary>
        public CIRelationDateDifferenceCondition(CIRelation relation, List<AttributeDefinition> attributes, DateDifferenceConditionParams _params, DAOContext context)
            : base(relation, _params.Operator, _params.LeftOperandValue)
        {
            this.context = context;
            this._params = _params;
            this.attributes = attributes;
        }

        public bool CheckCondition()
        {
            // Blocks the calling thread until the repository reads inside the async evaluation
            // finish.
            return CheckConditionAsync().GetAwaiter().GetResult();
        }

        public async Task<bool> CheckConditionAsync()
        {
            // Each side of the subtraction needs either an attribute id or the "now" flag; without
            // one, the condition is false before anything is read.
            if (_params.LeftArgument.LeftSubstractionAttributeId == null && _params.LeftArgument.LeftSubstractionAttributeDateTimeNow == false)
            {
                return false;
            }

            if (_params.LeftArgument.RightSubstractionAttributeId == null && _params.LeftArgument.RightSubstractionAttributeDateTimeNow == false)
            {
                return false;
            }

            // These stay null if the repository finds no value, which makes the condition false
            // further down.
            DateTime? leftArgumentValue = null;
            DateTime? rightArgumentValue = null;
            int thresholdValue = _params.RightArgument.ThresholdValue;

            // An attribute id takes precedence over the "now" flag when both are set.
            if (_params.LeftArgument.LeftSubstractionAttributeId != null)
            {
                leftArgumentValue = await context.CIRelationRepository.GetDateTimeAttributeValue(relation.Id, _params.LeftArgument.LeftSubstractionAttributeId.Value);
            }
            else if (_params.LeftArgument.LeftSubstractionAttributeDateTimeNow)
            {
                leftArgumentValue = DateTime.UtcNow;
            }

            if (_params.LeftArgument.RightSubstractionAttributeId != null)
            {
                rightArgumentValue = await context.CIRelationRepository.GetDateTimeAttributeValue(relation.Id, _params.LeftArgument.RightSubstractionAttributeId.Value);
            }
            else if (_params.LeftArgument.RightSubstractionAttributeDateTimeNow)
            {
                rightArgumentValue = DateTime.UtcNow;
            }

            if (leftArgumentValue == null || rightArgumentValue == null)
            {
                return false;
            }

            // Both values are cut to midnight, so only calendar days count. For example, 23:00 on
            // one day minus 01:00 two days earlier gives TotalDays 2.0, so ">" with threshold 1 is
            // true, but "=" with threshold 1 is false.
            if (_params.RightArgument.TimeUnit == "day")
            {
                leftArgumentValue = leftArgumentValue.Value.Date;
                rightArgumentValue = rightArgumentValue.Value.Date;

                // Both values are non-null here, so TotalDays always has a value; an operator
                // outside the six listed makes the condition false.
                return _params.Operator switch
                {
                    ">" => (leftArgumentValue - rightArgumentValue)?.TotalDays > thresholdValue,
                    "<" => (leftArgumentValue - rightArgumentValue)?.TotalDays < thresholdValue,
                    ">=" => (leftArgumentValue - rightArgumentValue)?.TotalDays >= thresholdValue,
                    "<=" => (leftArgumentValue - rightArgumentValue)?.TotalDays <= thresholdValue,
                    "=" => (leftArgumentValue - rightArgumentValue)?.TotalDays == thresholdValue,
                    "!=" => (leftArgumentValue - rightArgumentValue)?.TotalDays != thresholdValue,
                    _ => false
                };
            }
            else if (_params.RightArgument.TimeUnit == "hour")
            {
                // The ordering operators compare left against right shifted by the threshold in
                // hours, at full precision. "=" and "!=" first truncate both sides to the whole
                // hour. For example, left 14:45 and right 12:10 with threshold 2 gives 14:00 ==
                // 14:00, so "=" is true, and ">" is also true because 14:45 > 14:10.
                return _params.Operator switch
                {
                    ">" => leftArgumentValue.Value > rightArgumentValue.Value.AddHours(thresholdValue),
                    "<" => leftArgumentValue.Value < rightArgumentValue.Value.AddHours(thresholdValue),
                    ">=" => leftArgumentValue.Value >= rightArgumentValue.Value.AddHours(thresholdValue),
                    "<=" => leftArgumentValue.Value <= rightArgumentValue.Value.AddHours(thresholdValue),
                    "=" => leftArgumentValue.Value.Date.AddHours(leftArgumentValue.Value.Hour) == rightArgumentValue.Value.Date.AddHours(rightArgumentValue.Value.Hour).AddHours(thresholdValue),
                    "!=" => leftArgumentValue.Value.Date.AddHours(leftArgumentValue.Value.Hour) != rightArgumentValue.Value.Date.AddHours(rightArgumentValue.Value.Hour).AddHours(thresholdValue),
                    _ => false
                };
            }

            // Any TimeUnit other than "day" or "hour" lands here and is treated as minutes. For
            // "=" and "!=", seconds are dropped first. For example, left 10:05:50 and right
            // 10:02:10 with threshold 3 compare 10:05 with 10:05, so "=" is true.
            return _params.Operator switch
            {
                ">" => leftArgumentValue.Value > rightArgumentValue.Value.AddMinutes(thresholdValue),
                "<" => leftArgumentValue.Value < rightArgumentValue.Value.AddMinutes(thresholdValue),
                ">=" => leftArgumentValue.Value >= rightArgumentValue.Value.AddMinutes(thresholdValue),
                "<=" => leftArgumentValue.Value <= rightArgumentValue.Value.AddMinutes(thresholdValue),
                "=" => leftArgumentValue.Value.Date.AddHours(leftArgumentValue.Value.Hour).AddMinutes(leftArgumentValue.Value.Minute) == rightArgumentValue.Value.Date.AddHours(rightArgumentValue.Value.Hour).AddMinutes(rightArgumentValue.Value.Minute).AddMinutes(thresholdValue),
                "!=" => leftArgumentValue.Value.Date.AddHours(leftArgumentValue.Value.Hour).AddMinutes(leftArgumentValue.Value.Minute) != rightArgumentValue.Value.Date.AddHours(rightArgumentValue.Value.Hour).AddMinutes(rightArgumentValue.Value.Minute).AddMinutes(thresholdValue),
                _ => false
            };
        }

        /// <summary>
        /// Produces a query filter that keeps the relations for which the condition holds, rather
        /// than evaluating one relation in memory.
        /// </summary>
        public override IQueryable<ConfigurationItemRelationEF> GetDataQueryOnTrue(IQueryable<ConfigurationItemRelationEF> q)
        {
            if (attributes == null)
                return q;

            // The definition stays null when the "now" flag is used instead of an id, or when the
            // id is not in the list; the builders receive that null as is.
            AttributeDefinition? leftArgumentAttribute = null;
            if (_params.LeftArgument.LeftSubstractionAttributeId != null)
                leftArgumentAttribute = attributes.FirstOrDefault(x => x.Id == _params.LeftArgument.LeftSubstractionAttributeId.Value);

            AttributeDefinition? rightArgumentAttribute = null;
            if (_params.LeftArgument.RightSubstractionAttributeId != null)
                rightArgumentAttribute = attributes.FirstOrDefault(x => x.Id == _params.LeftArgument.RightSubstractionAttributeId.Value);

            // An unrecognised operator leaves the query unfiltered.
            return _params.Operator switch
            {
                "=" => GetDateDifferenceEqualConditionQuery(q, _params, leftArgumentAttribute, rightArgumentAttribute),
                "!=" => GetDateDifferenceNotEqualConditionQuery(q, _params, leftArgumentAttribute, rightArgumentAttribute),
                "<" => GetDateDifferenceLessConditionQuery(q, _params, leftArgumentAttribute, rightArgumentAttribute),
                ">" => GetDateDifferenceGreaterConditionQuery(q, _params, leftArgumentAttribute, rightArgumentAttribute),
                "<=" => GetDateDifferenceLessOrEqualConditionQuery(q, _params, leftArgumentAttribute, rightArgumentAttribute),
                ">=" => GetDateDifferenceGreaterOrEqualConditionQuery(q, _params, leftArgumentAttribute, rightArgumentAttribute),
                _ => q,
            };
        }
        /// <summary>
        /// Each operator is replaced by its logical negation, so "&lt;" filters with "&gt;=" and
        /// "=" with "!=". An unrecognised operator leaves the query unfiltered, just as on the true
        /// side.
        /// </summary>
        public override IQueryable<ConfigurationItemRelationEF> GetDataQueryOnFalse(IQueryable<ConfigurationItemRelationEF> q)
        {
            if (attributes == null)
                return q;

            AttributeDefinition? leftArgumentAttribute = null;
            if (_params.LeftArgument.LeftSubstractionAttributeId != null)
                leftArgumentAttribute = attributes.FirstOrDefault(x => x.Id == _params.LeftArgument.LeftSubstractionAttributeId.Value);

            AttributeDefinition? rightArgumentAttribute = null;
            if (_params.LeftArgument.RightSubstractionAttributeId != null)
                rightArgumentAttribute = attributes.FirstOrDefault(x => x.Id == _params.LeftArgument.RightSubstractionAttributeId.Value);

            return _params.Operator switch
            {
                "=" => GetDateDifferenceNotEqualConditionQuery(q, _params, leftArgumentAttribute, rightArgumentAttribute),
                "!=" => GetDateDifferenceEqualConditionQuery(q, _params, leftArgumentAttribute, rightArgumentAttribute),
                "<" => GetDateDifferenceGreaterOrEqualConditionQuery(q, _params, leftArgumentAttribute, rightArgumentAttribute),
                ">" => GetDateDifferenceLessOrEqualConditionQuery(q, _params, leftArgumentAttribute, rightArgumentAttribute),
                "<=" => GetDateDifferenceGreaterConditionQuery(q, _params, leftArgumentAttribute, rightArgumentAttribute),
                ">=" => GetDateDifferenceLessConditionQuery(q, _params, leftArgumentAttribute, rightArgumentAttribute),
                _ => q,
            };
        }
    }
}
