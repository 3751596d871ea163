/*
 * Decides whether the number of days between two dates meets an integer threshold, where each date
 * is either a document date attribute or the current time. CheckCondition answers this for one
 * loaded Document and reads each date through GetAttributeValue. GetDataQueryOnTrue and
 * GetDataQueryOnFalse turn the same test into Entity Framework Where filters over DocumentEF; the
 * false case reuses the builder of the opposite operator. All paths share the stored params and
 * the list of attribute definitions. That list separates system attributes, read from fixed
 * document columns, from custom attributes stored as attribute values.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Params;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    /// <summary>
    /// The left operand is a subtraction, first date minus second date, measured in days. The right
    /// operand is the threshold. The operator string selects one of six comparisons: "&gt;",
    /// "&lt;", "&gt;=", "&lt;=", "=" or "!=". Any other string makes CheckCondition return false
    /// and leaves both query methods' input unfiltered.
    /// </summary>
    public class DocumentDateDifferenceCondition : DocumentCondition, ISubjectCondition
    {
        /// <summary>
        /// Holds the operator, the two subtraction operands and the threshold. Each operand is an
        /// attribute id or a now flag. Every method reads it, and it is passed on to the query
        /// builders, whose parameter of the same name hides this field inside them.
        /// </summary>
        public DateDifferenceConditionParams _params;
        /// <summary>
        /// Definitions looked up by id to learn whether an operand is a system attribute with a
        /// fixed column or a custom attribute. When it is null, both query methods return their
        /// input query without any filter.
        /// </summary>
        private List<AttributeDefinition> attributes;

        /// <summary>
        /// The operator and left operand value from the same params object are also handed to the
        /// base DocumentCondition, so the base class and this class see one operator.
        /// </summary>
        public DocumentDateDifferenceCondition(Document document, List<AttributeDefinition> attributes, DateDifferenceConditionParams _params)
            : base(document, _params.Operator, _params.LeftOperandValue)
        {
            this._params = _params; 
            this.attributes = attributes;
        }

        /// <summary>
        /// Evaluates the rule against the in-memory document: first date minus second date, in
        /// days, compared with the threshold. It returns false when an operand is unconfigured or
        /// its date is missing, so a missing date satisfies neither "=" nor "!=".
        /// </summary>
        public bool CheckCondition()
        {
            // An operand needs either an attribute id or the now flag. With neither, the
            // subtraction has no first term, and the condition is false before any lookup.
            if(_params.LeftArgument.LeftSubstractionAttributeId == null && !_params.LeftArgument.LeftSubstractionAttributeDateTimeNow) return false;
            // The same requirement for the second term of the subtraction.
            if(_params.LeftArgument.RightSubstractionAttributeId == null && !_params.LeftArgument.RightSubstractionAttributeDateTimeNow) return false;

            // Nullable because an attribute lookup can find no value, or a null one.
            DateTime? firstDateTime = null;
            DateTime? secondDateTime = null;

            // The attribute id is checked before the now flag, so when both are set the attribute
            // value is used and the flag is ignored.
            if(_params.LeftArgument.LeftSubstractionAttributeId != null)
            {
                firstDateTime = GetAttributeValue(_params.LeftArgument.LeftSubstractionAttributeId.Value);
            }
            else if(_params.LeftArgument.LeftSubstractionAttributeDateTimeNow)
            {
                // Local clock with its time of day. The query builders instead use today's UTC
                // date at midnight.
                firstDateTime = DateTime.Now;
            }

            // Same precedence as the first operand: the attribute id wins over the now flag.
            if(_params.LeftArgument.RightSubstractionAttributeId != null)
            {
                secondDateTime = GetAttributeValue(_params.LeftArgument.RightSubstractionAttributeId.Value);
            }
            else if(_params.LeftArgument.RightSubstractionAttributeDateTimeNow)
            {
                secondDateTime = DateTime.Now;
            }

            // A document without a value for either attribute fails the condition here instead of
            // reaching the subtraction below.
            if(firstDateTime == null) return false;
            if(secondDateTime == null) return false;

            // A whole number of days. The four ordering operators compare it with a fractional day
            // count, and the two equality operators compare it with a whole-day count.
            int threshold = _params.RightArgument.ThresholdValue;

            // The branches are tested in order; only the first matching operator string is
            // applied.
            if(_params.Operator == ">")
            {
                // Full timestamps are subtracted, so the day count can be fractional. For example,
                // 10:00 minus 08:00 two days earlier is about 2.083 days, which passes "> 2" and
                // fails "> 3". The null-conditional never yields null here because both values
                // were checked above.
                return (firstDateTime - secondDateTime)?.TotalDays > threshold;
            }
            else if(_params.Operator == "<")
            {
                // Fractional as well: a span of 4 days and 23 hours is about 4.96 days, which
                // still counts as "< 5".
                return (firstDateTime - secondDateTime)?.TotalDays < threshold;
            }
            else if(_params.Operator == ">=")
            {
                // The boundary is inclusive on the fractional count. A span of exactly 48 hours
                // equals 2.0 and passes ">= 2", while 47 hours does not.
                return (firstDateTime - secondDateTime)?.TotalDays >= threshold;
            }
            else if(_params.Operator == "<=")
            {
                // Inclusive like ">=": a span of 3 days and 1 minute is just over 3.0 and fails
                // "<= 3".
                return (firstDateTime - secondDateTime)?.TotalDays <= threshold;
            }
            else if(_params.Operator == "=")
            {
                // The time of day is dropped before subtracting, so the difference is a whole
                // number of days. For example, 01:00 minus 23:00 on the previous day is only 2
                // hours apart but counts as 1 day. Without the truncation, a fractional count
                // would rarely equal the integer threshold.
                return ((firstDateTime.Value.Date) - (secondDateTime.Value.Date)).TotalDays == threshold;
            }
            else if(_params.Operator == "!=")
            {
                // Uses the same date truncation as "=", so once both dates exist, exactly one of
                // "=" and "!=" is true.
                return ((firstDateTime.Value.Date) - (secondDateTime.Value.Date)).TotalDays != threshold;
            }

            // An operator string matching none of the six branches.
            return false;
        }

        /// <summary>
        /// Narrows q to documents for which the condition holds. It resolves the two attribute
        /// definitions, then lets the operator choose a builder. Nothing runs against the database
        /// here; the filter is added to the IQueryable and is applied when the caller enumerates
        /// it.
        /// </summary>
        public override IQueryable<DocumentEF> GetDataQueryOnTrue(IQueryable<DocumentEF> q)
        {
            // Without definitions, the system-attribute tests cannot be written, so every document
            // passes unfiltered.
            if(attributes == null) return q;

            // Stays null when the first operand is the now flag. The builders then take a branch
            // that never reads it.
            AttributeDefinition leftAttribute = null;
            if(_params.LeftArgument.LeftSubstractionAttributeId != null)
            {
                // FirstOrDefault gives null when the id is not in the list. The first match is
                // taken if the list repeats an id.
                leftAttribute = attributes.FirstOrDefault(x => x.Id == _params.LeftArgument.LeftSubstractionAttributeId.Value);
            }
            // Stays null when the second operand is the now flag, mirroring the first operand.
            AttributeDefinition rightAttribute = null;
            if(_params.LeftArgument.RightSubstractionAttributeId != null)
            {
                rightAttribute = attributes.FirstOrDefault(x => x.Id == _params.LeftArgument.RightSubstractionAttributeId.Value);
            }

            // Each builder encodes the whole comparison, including the threshold, so the operator
            // alone chooses it.
            switch(_params.Operator)
            {
                case "=":
                    return GetDateDifferenceEqualConditionQuery(q, _params, leftAttribute, rightAttribute);
                case "!=":
                    return GetDateDifferenceNotEqualConditionQuery(q, _params, leftAttribute, rightAttribute);
                case "<":
                    return GetDateDifferenceLessConditionQuery(q, _params, leftAttribute, rightAttribute);
                case ">":
                    return GetDateDifferenceGreaterConditionQuery(q, _params, leftAttribute, rightAttribute);
                case "<=":
                    return GetDateDifferenceLessOrEqualConditionQuery(q, _params, leftAttribute, rightAttribute);
                case ">=":
                    return GetDateDifferenceGreaterOrEqualConditionQuery(q, _params, leftAttribute, rightAttribute);
            }

            // An unrecognised operator adds no filter here, whereas CheckCondition returns false
            // for it.
            return q;
        }

        /// <summary>
        /// Selects documents for which the condition is false by calling the builder of the negated
        /// operator: "=" and "!=" swap, "&lt;" becomes "&gt;=", "&gt;" becomes "&lt;=", "&lt;="
        /// becomes "&gt;" and "&gt;=" becomes "&lt;".
        /// </summary>
        public override IQueryable<DocumentEF> GetDataQueryOnFalse(IQueryable<DocumentEF> q)
        {
            // Same as the true case: without definitions, no filter is added.
            if(attributes == null) return q;

            // Definitions are resolved exactly as in GetDataQueryOnTrue, so both methods feed the
            // builders the same operands.
            AttributeDefinition leftAttribute = null;
            if(_params.LeftArgument.LeftSubstractionAttributeId != null)
            {
                leftAttribute = attributes.FirstOrDefault(x => x.Id == _params.LeftArgument.LeftSubstractionAttributeId.Value);
            }
            AttributeDefinition rightAttribute = null;
            if(_params.LeftArgument.RightSubstractionAttributeId != null)
            {
                rightAttribute = attributes.FirstOrDefault(x => x.Id == _params.LeftArgument.RightSubstractionAttributeId.Value);
            }

            switch(_params.Operator)
            {
                case "=":
                    return GetDateDifferenceNotEqualConditionQuery(q, _params, leftAttribute, rightAttribute);
                case "!=":
                    return GetDateDifferenceEqualConditionQuery(q, _params, leftAttribute, rightAttribute);
                case "<":
                    // With threshold 5, "not below 5 days" is "at least 5 days", so the ">="
                    // builder is used.
                    return GetDateDifferenceGreaterOrEqualConditionQuery(q, _params, leftAttribute, rightAttribute);
                case ">":
                    // With threshold 5, "not over 5 days" is "at most 5 days", so the "<=" builder
                    // is used.
                    return GetDateDifferenceLessOrEqualConditionQuery(q, _params, leftAttribute, rightAttribute);
                case "<=":
                    return GetDateDifferenceGreaterConditionQuery(q, _params, leftAttribute, rightAttribute);
                case ">=":
                    return GetDateDifferenceLessConditionQuery(q, _params, leftAttribute, rightAttribute);
            }

            // As in the true case, an unknown operator leaves the query unfiltered.
            return q;
        }

        /// <summary>
        /// Filters to documents whose first date minus second date equals the threshold in days. It
        /// handles three operand layouts: two attributes, attribute minus now, and now minus
        /// attribute. Any other layout, such as both operands set to now, returns the query
        /// unchanged. The other five builders follow the same three-branch shape.
        /// </summary>
        private IQueryable<DocumentEF> GetDateDifferenceEqualConditionQuery(IQueryable<DocumentEF> query, DateDifferenceConditionParams _params, AttributeDefinition leftAttribute, AttributeDefinition rightAttribute)
        {
            // Both operands come from the document, so both dates are read per row inside the
            // query.
            if(_params.LeftArgument.LeftSubstractionAttributeId != null && _params.LeftArgument.RightSubstractionAttributeId != null)
            {
                // Each operand must either exist as a custom attribute value on the row or be a
                // system attribute. The nested conditional maps nine system codes to their
                // DocumentEF columns; any other code falls back to the custom value's
                // DateTimeValue. The right date is cut to midnight and shifted by the threshold,
                // so the test is left == right date + threshold. For example, with threshold 3 and
                // a right value at 15:00, the left value must be exactly midnight three days after
                // the right value's date.
                query = query
                    .Where(x =>
                        ((x.AttributeValues.Any(y => y.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value) || leftAttribute.SystemAttributeCode != null)) &&
                        ((x.AttributeValues.Any(y => y.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value) || rightAttribute.SystemAttributeCode != null)) &&

                        ((
                        leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting ?
                        x.DateOfWriting : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate ?
                        x.PostedDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate ?
                        x.ReceivedDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidFrom ?
                        x.ValidFrom : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo ?
                        x.ValidTo : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo2 ?
                        x.ValidTo2 : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo3 ?
                        x.ValidTo3 : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo4 ?
                        x.ValidTo4 : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfSignature ?
                        x.DateOfSignature : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue
                        ) == (
                        rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting ?
                        x.DateOfWriting : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate ?
                        x.PostedDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate ?
                        x.ReceivedDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidFrom ?
                        x.ValidFrom : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo ?
                        x.ValidTo : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo2 ?
                        x.ValidTo2 : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo3 ?
                        x.ValidTo3 : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo4 ?
                        x.ValidTo4 : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfSignature ?
                        x.DateOfSignature : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value).DateTimeValue)
                        .Value.Date.AddDays(_params.RightArgument.ThresholdValue))
                        );
            }
            else if(_params.LeftArgument.LeftSubstractionAttributeId != null && _params.LeftArgument.RightSubstractionAttributeDateTimeNow)
            {
                // Rearranges left - now = threshold into left = now + threshold. The now side is
                // today's UTC date at midnight, so only left values stored at exactly that
                // midnight match.
                DateTime nowPlusTimeShift = DateTime.UtcNow.Date.AddDays(_params.RightArgument.ThresholdValue);

                // Presence is tested here by reading the first matching custom value and requiring
                // a non-null DateTimeValue. The two-attribute branch uses only Any on the id.
                query = query
                    .Where(x =>
                        ((x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue != null || leftAttribute.SystemAttributeCode != null)) &&
                        (
                        leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting ?
                        x.DateOfWriting : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate ?
                        x.PostedDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate ?
                        x.ReceivedDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidFrom ?
                        x.ValidFrom : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo ?
                        x.ValidTo : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo2 ?
                        x.ValidTo2 : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo3 ?
                        x.ValidTo3 : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo4 ?
                        x.ValidTo4 : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfSignature ?
                        x.DateOfSignature : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue)
                        == nowPlusTimeShift
                        );
            }
            else if(_params.LeftArgument.LeftSubstractionAttributeDateTimeNow)
            {
                // A left now flag paired with a right now flag, or with no right operand, adds no
                // filter.
                if(_params.LeftArgument.RightSubstractionAttributeId != null)
                {
                    // Rearranges now - right = threshold into right = now - threshold. With
                    // threshold 5, the right date must equal today's UTC midnight minus five days.
                    DateTime nowMinusTimeShift = DateTime.UtcNow.Date.AddDays(-_params.RightArgument.ThresholdValue);

                    // Only the second operand is read here, so leftAttribute being null does not
                    // matter in this branch.
                    query = query
                        .Where(x =>
                            ((x.AttributeValues.Any(y => y.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value) || rightAttribute.SystemAttributeCode != null)) &&
                            (
                            rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting ?
                            x.DateOfWriting : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate ?
                            x.PostedDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate ?
                            x.ReceivedDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidFrom ?
                            x.ValidFrom : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo ?
                            x.ValidTo : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo2 ?
                            x.ValidTo2 : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo3 ?
                            x.ValidTo3 : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo4 ?
                            x.ValidTo4 : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfSignature ?
                            x.DateOfSignature : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value).DateTimeValue)
                            == nowMinusTimeShift
                            );
                }
            }

            // The input query is returned as is when no branch matched.
            return query;
        }

        /// <summary>
        /// Same three layouts as the equal builder, with != in place of ==. It is reached directly
        /// for "!=" and through GetDataQueryOnFalse for "=".
        /// </summary>
        private IQueryable<DocumentEF> GetDateDifferenceNotEqualConditionQuery(IQueryable<DocumentEF> query, DateDifferenceConditionParams _params, AttributeDefinition leftAttribute, AttributeDefinition rightAttribute)
        {
            // Both operands are document dates, compared row by row.
            if(_params.LeftArgument.LeftSubstractionAttributeId != null && _params.LeftArgument.RightSubstractionAttributeId != null)
            {
                // The untruncated left date is compared with the right date at midnight plus the
                // threshold. With threshold 2 and a right date at 09:00, a left value at 10:00 two
                // days later is not equal to that midnight and so passes.
                query = query
                        .Where(x =>
                        ((x.AttributeValues.Any(y => y.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value) || leftAttribute.SystemAttributeCode != null)) &&
                        ((x.AttributeValues.Any(y => y.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value) || rightAttribute.SystemAttributeCode != null)) &&

                        ((

                        leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting ?
                        x.DateOfWriting : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate ?
                        x.PostedDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate ?
                        x.ReceivedDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidFrom ?
                        x.ValidFrom : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo ?
                        x.ValidTo : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo2 ?
                        x.ValidTo2 : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo3 ?
                        x.ValidTo3 : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo4 ?
                        x.ValidTo4 : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfSignature ?
                        x.DateOfSignature : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue

                        ) != (

                        rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting ?
                        x.DateOfWriting : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate ?
                        x.PostedDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate ?
                        x.ReceivedDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidFrom ?
                        x.ValidFrom : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo ?
                        x.ValidTo : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo2 ?
                        x.ValidTo2 : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo3 ?
                        x.ValidTo3 : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo4 ?
                        x.ValidTo4 : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfSignature ?
                        x.DateOfSignature : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value).DateTimeValue)
                        .Value.Date.AddDays(_params.RightArgument.ThresholdValue))
                        );
            }
            else if(_params.LeftArgument.LeftSubstractionAttributeId != null && _params.LeftArgument.RightSubstractionAttributeDateTimeNow)
            {
                // left - now != threshold becomes left != now + threshold, with now taken as
                // today's UTC midnight.
                DateTime nowPlusTimeShift = DateTime.UtcNow.Date.AddDays(_params.RightArgument.ThresholdValue);

                // Requires a non-null custom value or a system attribute before comparing, as in
                // the equal builder.
                query = query
                    .Where(x =>
                        ((x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue != null || leftAttribute.SystemAttributeCode != null)) &&
                        (
                        leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting ?
                        x.DateOfWriting : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate ?
                        x.PostedDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate ?
                        x.ReceivedDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidFrom ?
                        x.ValidFrom : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo ?
                        x.ValidTo : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo2 ?
                        x.ValidTo2 : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo3 ?
                        x.ValidTo3 : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo4 ?
                        x.ValidTo4 : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfSignature ?
                        x.DateOfSignature : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue)
                        != nowPlusTimeShift);
            }
            else if(_params.LeftArgument.LeftSubstractionAttributeDateTimeNow)
            {
                // Only the now-minus-attribute layout is handled under a left now flag. Other
                // pairings add no filter.
                if(_params.LeftArgument.RightSubstractionAttributeId != null)
                {
                    // now - right != threshold becomes right != now - threshold.
                    DateTime nowMinusTimeShift = DateTime.UtcNow.Date.AddDays(-_params.RightArgument.ThresholdValue);

                    // leftAttribute is not read in this branch.
                    query = query
                        .Where(x =>
                            ((x.AttributeValues.Any(y => y.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value) || rightAttribute.SystemAttributeCode != null)) &&
                            (
                            rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting ?
                            x.DateOfWriting : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate ?
                            x.PostedDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate ?
                            x.ReceivedDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidFrom ?
                            x.ValidFrom : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo ?
                            x.ValidTo : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo2 ?
                            x.ValidTo2 : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo3 ?
                            x.ValidTo3 : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo4 ?
                            x.ValidTo4 : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfSignature ?
                            x.DateOfSignature : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value).DateTimeValue)
                            != nowMinusTimeShift
                            );
                }
            }

            // Unmatched layouts return the query without a filter.
            return query;
        }

        /// <summary>
        /// Filters to documents whose first date minus second date is below the threshold, and
        /// serves "&gt;=" in GetDataQueryOnFalse.
        /// </summary>
        private IQueryable<DocumentEF> GetDateDifferenceLessConditionQuery(IQueryable<DocumentEF> query, DateDifferenceConditionParams _params, AttributeDefinition leftAttribute, AttributeDefinition rightAttribute)
        {
            // Two document dates compared per row.
            if(_params.LeftArgument.LeftSubstractionAttributeId != null && _params.LeftArgument.RightSubstractionAttributeId != null)
            {
                // Tests left < right date + threshold, measured from midnight of the right value's
                // date. For example, with threshold 2 and a right value at 18:00, a left value at
                // 23:00 the next day passes, because it is before midnight two days after the
                // right value's date.
                query = query
                    .Where(x =>
                    ((x.AttributeValues.Any(y => y.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value) || leftAttribute.SystemAttributeCode != null)) &&
                    ((x.AttributeValues.Any(y => y.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value) || rightAttribute.SystemAttributeCode != null)) &&

                    ((

                    leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting ?
                    x.DateOfWriting : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate ?
                    x.PostedDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate ?
                    x.ReceivedDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidFrom ?
                    x.ValidFrom : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo ?
                    x.ValidTo : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo2 ?
                    x.ValidTo2 : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo3 ?
                    x.ValidTo3 : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo4 ?
                    x.ValidTo4 : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfSignature ?
                    x.DateOfSignature : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue

                    ) < (

                    rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting ?
                    x.DateOfWriting : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate ?
                    x.PostedDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate ?
                    x.ReceivedDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidFrom ?
                    x.ValidFrom : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo ?
                    x.ValidTo : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo2 ?
                    x.ValidTo2 : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo3 ?
                    x.ValidTo3 : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo4 ?
                    x.ValidTo4 : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfSignature ?
                    x.DateOfSignature : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value).DateTimeValue)
                    .Value.Date.AddDays(_params.RightArgument.ThresholdValue))
                    );
            }
            else if(_params.LeftArgument.LeftSubstractionAttributeId != null && _params.LeftArgument.RightSubstractionAttributeDateTimeNow)
            {
                // left - now < threshold becomes left < now + threshold. With threshold 7,
                // documents whose left date is before today's UTC midnight plus seven days are
                // kept.
                DateTime nowPlusTimeShift = DateTime.UtcNow.Date.AddDays(_params.RightArgument.ThresholdValue);

                // The non-null test on the custom value drops documents that lack the date before
                // the comparison runs.
                query = query
                    .Where(x =>
                        ((x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue != null || leftAttribute.SystemAttributeCode != null)) &&
                        (
                        leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting ?
                        x.DateOfWriting : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate ?
                        x.PostedDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate ?
                        x.ReceivedDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidFrom ?
                        x.ValidFrom : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo ?
                        x.ValidTo : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo2 ?
                        x.ValidTo2 : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo3 ?
                        x.ValidTo3 : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo4 ?
                        x.ValidTo4 : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfSignature ?
                        x.DateOfSignature : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue)
                        < nowPlusTimeShift);
            }
            else if(_params.LeftArgument.LeftSubstractionAttributeDateTimeNow)
            {
                // Only the now-minus-attribute layout follows. A left now flag with a right now
                // flag adds no filter.
                if(_params.LeftArgument.RightSubstractionAttributeId != null)
                {
                    // now - right < threshold rearranges to right > now - threshold, so the
                    // comparison below is flipped to >. With threshold 5, right dates after
                    // today's UTC midnight minus five days are kept.
                    DateTime nowMinusTimeShift = DateTime.UtcNow.Date.AddDays(-_params.RightArgument.ThresholdValue);

                    // Operand presence is tested with Any, then the selected column or custom
                    // value is compared.
                    query = query
                        .Where(x =>
                            ((x.AttributeValues.Any(y => y.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value) || rightAttribute.SystemAttributeCode != null)) &&
                            (
                            rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting ?
                            x.DateOfWriting : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate ?
                            x.PostedDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate ?
                            x.ReceivedDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidFrom ?
                            x.ValidFrom : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo ?
                            x.ValidTo : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo2 ?
                            x.ValidTo2 : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo3 ?
                            x.ValidTo3 : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo4 ?
                            x.ValidTo4 : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfSignature ?
                            x.DateOfSignature : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value).DateTimeValue)
                            > nowMinusTimeShift
                            );
                }
            }

            // The query is returned unchanged when no layout matched.
            return query;
        }

        /// <summary>
        /// Filters to documents whose first date minus second date exceeds the threshold, and
        /// serves "&lt;=" in GetDataQueryOnFalse.
        /// </summary>
        private IQueryable<DocumentEF> GetDateDifferenceGreaterConditionQuery(IQueryable<DocumentEF> query, DateDifferenceConditionParams _params, AttributeDefinition leftAttribute, AttributeDefinition rightAttribute)
        {
            // Two document dates compared per row.
            if(_params.LeftArgument.LeftSubstractionAttributeId != null && _params.LeftArgument.RightSubstractionAttributeId != null)
            {
                // Tests left > right date + threshold. With threshold 1 and a right value at
                // 20:00, a left value at 00:01 two days later passes, since it is after midnight
                // one day past the right value's date.
                query = query
                    .Where(x =>
                    ((x.AttributeValues.Any(y => y.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value) || leftAttribute.SystemAttributeCode != null)) &&
                    ((x.AttributeValues.Any(y => y.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value) || rightAttribute.SystemAttributeCode != null)) &&

                    ((

                    leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting ?
                    x.DateOfWriting : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate ?
                    x.PostedDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate ?
                    x.ReceivedDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidFrom ?
                    x.ValidFrom : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo ?
                    x.ValidTo : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo2 ?
                    x.ValidTo2 : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo3 ?
                    x.ValidTo3 : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo4 ?
                    x.ValidTo4 : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfSignature ?
                    x.DateOfSignature : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue

                    ) > (

                    rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting ?
                    x.DateOfWriting : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate ?
                    x.PostedDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate ?
                    x.ReceivedDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidFrom ?
                    x.ValidFrom : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo ?
                    x.ValidTo : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo2 ?
                    x.ValidTo2 : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo3 ?
                    x.ValidTo3 : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo4 ?
                    x.ValidTo4 : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfSignature ?
                    x.DateOfSignature : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value).DateTimeValue)
                    .Value.Date.AddDays(_params.RightArgument.ThresholdValue))
                    );
            }
            else if(_params.LeftArgument.LeftSubstractionAttributeId != null && _params.LeftArgument.RightSubstractionAttributeDateTimeNow)
            {
                // left - now > threshold becomes left > now + threshold, with now as today's UTC
                // midnight.
                DateTime nowPlusTimeShift = DateTime.UtcNow.Date.AddDays(_params.RightArgument.ThresholdValue);

                // A non-null custom value or a system attribute is required before the comparison
                // is made.
                query = query
                    .Where(x =>
                        ((x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue != null || leftAttribute.SystemAttributeCode != null)) &&
                        (
                        leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting ?
                        x.DateOfWriting : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate ?
                        x.PostedDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate ?
                        x.ReceivedDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidFrom ?
                        x.ValidFrom : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo ?
                        x.ValidTo : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo2 ?
                        x.ValidTo2 : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo3 ?
                        x.ValidTo3 : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo4 ?
                        x.ValidTo4 : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfSignature ?
                        x.DateOfSignature : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue)
                        > nowPlusTimeShift);
            }
            else if(_params.LeftArgument.LeftSubstractionAttributeDateTimeNow)
            {
                // Handles only the now-minus-attribute layout for a left now flag.
                if(_params.LeftArgument.RightSubstractionAttributeId != null)
                {
                    // now - right > threshold rearranges to right < now - threshold, so the
                    // comparison below is flipped to <. With threshold 30, right dates earlier
                    // than today's UTC midnight minus thirty days are kept.
                    DateTime nowMinusTimeShift = DateTime.UtcNow.Date.AddDays(-_params.RightArgument.ThresholdValue);

                    // Only the second operand is read, so leftAttribute is not used here.
                    query = query
                        .Where(x =>
                            ((x.AttributeValues.Any(y => y.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value) || rightAttribute.SystemAttributeCode != null)) &&
                            (
                            rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting ?
                            x.DateOfWriting : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate ?
                            x.PostedDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate ?
                            x.ReceivedDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidFrom ?
                            x.ValidFrom : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo ?
                            x.ValidTo : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo2 ?
                            x.ValidTo2 : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo3 ?
                            x.ValidTo3 : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo4 ?
                            x.ValidTo4 : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfSignature ?
                            x.DateOfSignature : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value).DateTimeValue)
                            < nowMinusTimeShift
                            );
                }
            }

            // The input query is returned when no layout matched.
            return query;
        }

        /// <summary>
        /// Filters to documents whose first date minus second date is at most the threshold, and
        /// serves "&gt;" in GetDataQueryOnFalse.
        /// </summary>
        private IQueryable<DocumentEF> GetDateDifferenceLessOrEqualConditionQuery(IQueryable<DocumentEF> query, DateDifferenceConditionParams _params, AttributeDefinition leftAttribute, AttributeDefinition rightAttribute)
        {
            // Two document dates compared per row.
            if(_params.LeftArgument.LeftSubstractionAttributeId != null && _params.LeftArgument.RightSubstractionAttributeId != null)
            {
                // Tests left <= right date + threshold. A left value at exactly midnight,
                // threshold days after the right value's date, is the last instant that passes.
                query = query
                    .Where(x =>
                    ((x.AttributeValues.Any(y => y.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value) || leftAttribute.SystemAttributeCode != null)) &&
                    ((x.AttributeValues.Any(y => y.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value) || rightAttribute.SystemAttributeCode != null)) &&

                    ((

                    leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting ?
                    x.DateOfWriting : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate ?
                    x.PostedDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate ?
                    x.ReceivedDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidFrom ?
                    x.ValidFrom : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo ?
                    x.ValidTo : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo2 ?
                    x.ValidTo2 : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo3 ?
                    x.ValidTo3 : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo4 ?
                    x.ValidTo4 : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfSignature ?
                    x.DateOfSignature : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue

                    ) <= (

                    rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting ?
                    x.DateOfWriting : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate ?
                    x.PostedDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate ?
                    x.ReceivedDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidFrom ?
                    x.ValidFrom : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo ?
                    x.ValidTo : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo2 ?
                    x.ValidTo2 : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo3 ?
                    x.ValidTo3 : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo4 ?
                    x.ValidTo4 : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfSignature ?
                    x.DateOfSignature : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value).DateTimeValue)
                    .Value.Date.AddDays(_params.RightArgument.ThresholdValue))
                    );
            }
            else if(_params.LeftArgument.LeftSubstractionAttributeId != null && _params.LeftArgument.RightSubstractionAttributeDateTimeNow)
            {
                // left - now <= threshold becomes left <= now + threshold, with now as today's UTC
                // midnight.
                DateTime nowPlusTimeShift = DateTime.UtcNow.Date.AddDays(_params.RightArgument.ThresholdValue);

                // As in the other attribute-minus-now branches, presence is tested through a
                // non-null DateTimeValue.
                query = query
                    .Where(x =>
                        ((x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue != null || leftAttribute.SystemAttributeCode != null)) &&
                        (
                        leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting ?
                        x.DateOfWriting : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate ?
                        x.PostedDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate ?
                        x.ReceivedDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidFrom ?
                        x.ValidFrom : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo ?
                        x.ValidTo : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo2 ?
                        x.ValidTo2 : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo3 ?
                        x.ValidTo3 : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo4 ?
                        x.ValidTo4 : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfSignature ?
                        x.DateOfSignature : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue)
                        <= nowPlusTimeShift);
            }
            else if(_params.LeftArgument.LeftSubstractionAttributeDateTimeNow)
            {
                // Handles only the now-minus-attribute layout for a left now flag.
                if(_params.LeftArgument.RightSubstractionAttributeId != null)
                {
                    // now - right <= threshold rearranges to right >= now - threshold, so the
                    // comparison below is flipped to >=. With threshold 0, right dates from
                    // today's UTC midnight onward are kept.
                    DateTime nowMinusTimeShift = DateTime.UtcNow.Date.AddDays(-_params.RightArgument.ThresholdValue);

                    // Only the second operand is read in this branch.
                    query = query
                        .Where(x =>
                            ((x.AttributeValues.Any(y => y.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value) || rightAttribute.SystemAttributeCode != null)) &&
                            (
                            rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting ?
                            x.DateOfWriting : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate ?
                            x.PostedDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate ?
                            x.ReceivedDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidFrom ?
                            x.ValidFrom : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo ?
                            x.ValidTo : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo2 ?
                            x.ValidTo2 : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo3 ?
                            x.ValidTo3 : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo4 ?
                            x.ValidTo4 : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfSignature ?
                            x.DateOfSignature : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value).DateTimeValue)
                            >= nowMinusTimeShift
                            );
                }
            }

            // Unmatched layouts leave the query without a filter.
            return query;
        }

        /// <summary>
        /// Filters to documents whose first date minus second date is at least the threshold, and
        /// serves "&lt;" in GetDataQueryOnFalse.
        /// </summary>
        private IQueryable<DocumentEF> GetDateDifferenceGreaterOrEqualConditionQuery(IQueryable<DocumentEF> query, DateDifferenceConditionParams _params, AttributeDefinition leftAttribute, AttributeDefinition rightAttribute)
        {
            // Two document dates compared per row.
            if(_params.LeftArgument.LeftSubstractionAttributeId != null && _params.LeftArgument.RightSubstractionAttributeId != null)
            {
                // Tests left >= right date + threshold. A left value at exactly midnight,
                // threshold days after the right value's date, is the first instant that passes.
                query = query
                    .Where(x =>
                    ((x.AttributeValues.Any(y => y.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value) || leftAttribute.SystemAttributeCode != null)) &&
                    ((x.AttributeValues.Any(y => y.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value) || rightAttribute.SystemAttributeCode != null)) &&

                    ((

                    leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting ?
                    x.DateOfWriting : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate ?
                    x.PostedDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate ?
                    x.ReceivedDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidFrom ?
                    x.ValidFrom : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo ?
                    x.ValidTo : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo2 ?
                    x.ValidTo2 : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo3 ?
                    x.ValidTo3 : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo4 ?
                    x.ValidTo4 : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfSignature ?
                    x.DateOfSignature : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue

                    ) >= (

                    rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting ?
                    x.DateOfWriting : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate ?
                    x.PostedDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate ?
                    x.ReceivedDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidFrom ?
                    x.ValidFrom : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo ?
                    x.ValidTo : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo2 ?
                    x.ValidTo2 : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo3 ?
                    x.ValidTo3 : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo4 ?
                    x.ValidTo4 : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfSignature ?
                    x.DateOfSignature : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value).DateTimeValue)
                    .Value.Date.AddDays(_params.RightArgument.ThresholdValue))
                    );
            }
            else if(_params.LeftArgument.LeftSubstractionAttributeId != null && _params.LeftArgument.RightSubstractionAttributeDateTimeNow)
            {
                // left - now >= threshold becomes left >= now + threshold, with now as today's UTC
                // midnight.
                DateTime nowPlusTimeShift = DateTime.UtcNow.Date.AddDays(_params.RightArgument.ThresholdValue);

                // A non-null custom value or a system attribute is required before comparing.
                query = query
                    .Where(x =>
                        ((x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue != null || leftAttribute.SystemAttributeCode != null)) &&
                        (
                        leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting ?
                        x.DateOfWriting : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate ?
                        x.PostedDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate ?
                        x.ReceivedDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidFrom ?
                        x.ValidFrom : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo ?
                        x.ValidTo : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo2 ?
                        x.ValidTo2 : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo3 ?
                        x.ValidTo3 : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo4 ?
                        x.ValidTo4 : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfSignature ?
                        x.DateOfSignature : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue)
                        >= nowPlusTimeShift);
            }
            else if(_params.LeftArgument.LeftSubstractionAttributeDateTimeNow)
            {
                // Handles only the now-minus-attribute layout for a left now flag.
                if(_params.LeftArgument.RightSubstractionAttributeId != null)
                {
                    // now - right >= threshold rearranges to right <= now - threshold, so the
                    // comparison below is flipped to <=. With threshold 10, right dates up to
                    // today's UTC midnight minus ten days are kept.
                    DateTime nowMinusTimeShift = DateTime.UtcNow.Date.AddDays(-_params.RightArgument.ThresholdValue);

                    // leftAttribute is not read here.
                    query = query
                        .Where(x =>
                            ((x.AttributeValues.Any(y => y.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value) || rightAttribute.SystemAttributeCode != null)) &&
                            (
                            rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting ?
                            x.DateOfWriting : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate ?
                            x.PostedDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate ?
                            x.ReceivedDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidFrom ?
                            x.ValidFrom : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo ?
                            x.ValidTo : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo2 ?
                            x.ValidTo2 : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo3 ?
                            x.ValidTo3 : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo4 ?
                            x.ValidTo4 : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfSignature ?
                            x.DateOfSignature : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value).DateTimeValue)
                            <= nowMinusTimeShift
                            );
                }
            }

            // The input query is returned when no layout matched.
            return query;
        }

        /// <summary>
        /// Reads one operand's date from the loaded document for CheckCondition. A definition
        /// without a system code is a custom attribute and is looked up among the document's
        /// attribute values. A system code selects the matching document property instead.
        /// </summary>
        private DateTime? GetAttributeValue(Guid id)
        {
            // The id is expected to be in the attributes list, since the result is read on the
            // next line without a null check.
            AttributeDefinition attribute = attributes.Where(x => x.Id == id).FirstOrDefault();

            // No system code means the date is stored as a custom attribute value rather than in a
            // fixed property.
            if(attribute.SystemAttributeCode == null)
            {
                // Matched by AttributeId on the in-memory document, whereas the query builders
                // match DefinitionId on DocumentEF values. The first value wins if several share
                // the id.
                AttributeValue value = document.AttributeValues.Where(x => x.AttributeId == id).FirstOrDefault();
                // A missing value and a null DateTimeValue both give null, which CheckCondition
                // turns into false.
                return value?.DateTimeValue;
            }

            // Each case compares the code with ==. The same nine codes appear, in a different
            // order, in the query builders' conditional chains.
            switch(attribute.SystemAttributeCode.Value)
            {
                // Each case returns the document property that the query builders read as the
                // matching DocumentEF column.
                case var code when code == SystemAttributeCode.DocumentValidFrom:
                    return document.ValidFrom;
                case var code when code == SystemAttributeCode.DocumentDateOfSignature:
                    return document.DateOfSignature;
                case var code when code == SystemAttributeCode.DocumentDateOfWriting:
                    return document.DateOfWriting;
                case var code when code == SystemAttributeCode.DocumentPostedDate:
                    return document.PostedDate;
                case var code when code == SystemAttributeCode.DocumentReceivedDate:
                    return document.ReceivedDate;
                case var code when code == SystemAttributeCode.DocumentValidTo:
                    return document.ValidTo;
                case var code when code == SystemAttributeCode.DocumentValidTo2:
                    return document.ValidTo2;
                case var code when code == SystemAttributeCode.DocumentValidTo3:
                    return document.ValidTo3;
                case var code when code == SystemAttributeCode.DocumentValidTo4:
                    return document.ValidTo4;
                // A system code outside these nine yields null, so CheckCondition is false. For
                // such a code the query builders instead fall back to the custom attribute value.
                default:
                    return null;
            }
        }
    }
}
