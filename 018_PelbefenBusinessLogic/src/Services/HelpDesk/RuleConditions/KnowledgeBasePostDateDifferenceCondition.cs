/*
 * Decides whether a rule condition holds for a knowledge base post, by subtracting one date from
 * another and comparing the result with a threshold counted in days, hours or minutes. Each side
 * of the subtraction is either one of five post date attributes, found through the attribute's
 * system code, or the current UTC time. CheckConditionAsync resolves both sides for the single
 * post given to the base constructor and compares them in memory. GetDataQueryOnTrue and
 * GetDataQueryOnFalse turn the same rule into LINQ filters over KnowledgeBasePostEF, and the false
 * form reuses the builder for the opposite operator. The parameters, attribute definitions and
 * DAOContext set by the constructor are shared by all these paths.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Params;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;

/// <summary>
/// The accepted operators are exactly "&gt;", "&lt;", "&gt;=", "&lt;=", "=" and "!=", compared as
/// case-sensitive strings. Any other operator makes CheckConditionAsync return false, and makes
/// both query methods return their input query with no filter, so every post is kept on both the
/// true side and the false side.
/// </summary>
public class KnowledgeBasePostDateDifferenceCondition : KnowledgeBasePostCondition, ISubjectCondition
{
    /// <summary>
    /// Read at call time by the in-memory check and by the query methods, so a change to this
    /// public field after construction affects later calls. LeftArgument holds the two operands of
    /// the subtraction, each as an attribute id or a now flag. RightArgument holds the integer
    /// ThresholdValue and the TimeUnit string. The base class received Operator and
    /// LeftOperandValue once, at construction.
    /// </summary>
    public DateDifferenceConditionParams _params;
    /// <summary>
    /// Used only by the query methods, which look up each operand id here to learn its
    /// SystemAttributeCode. If it is null, both query methods return the query unchanged. The
    /// in-memory check never reads this list and asks the repository for the code instead.
    /// </summary>
    private List<AttributeDefinition> attributes;
    /// <summary>
    /// Used only by GetAttributeValue, which means only by the in-memory path. The query methods
    /// build expressions and never call the database themselves.
    /// </summary>
    private readonly DAOContext context;

    /// <summary>
    /// _params is dereferenced in the base constructor call before the body runs, so passing null
    /// throws NullReferenceException before any field is set. The post goes to the base class, and
    /// GetAttributeValue later reads its Id through this.post.
    /// </summary>
    public KnowledgeBasePostDateDifferenceCondition(KnowledgeBasePost post,
        List<AttributeDefinition> attributes,
        DateDifferenceConditionParams _params,
        DAOContext context)
        : base(post, _params.Operator, _params.LeftOperandValue)
    {
        // The parameter has the same name as the field, so the this. prefix is what stores it; a
        // bare assignment would only assign the parameter to itself.
        this._params = _params;
        this.context = context;
        this.attributes = attributes;
    }

    /// <summary>
    /// Synchronous entry point. It gives exactly the same answer as CheckConditionAsync because it
    /// only waits for that method to finish.
    /// </summary>
    public bool CheckCondition()
    {
        // GetAwaiter().GetResult() blocks the calling thread until up to four repository calls
        // complete. A failure is rethrown as the original exception, not wrapped in an
        // AggregateException.
        return CheckConditionAsync().GetAwaiter().GetResult();
    }

    /// <summary>
    /// Steps: reject a side that has no source, resolve the left operand and then the right one
    /// with sequential awaits, read the threshold, reject null values, then branch on the time unit
    /// and then on the operator. The quantity tested is always left minus right. For example, with
    /// left = expiration date, right = now, "&gt;" and 5 days, the check asks whether the post
    /// expires more than five days from today.
    /// </summary>
    public async Task<bool> CheckConditionAsync()
    {
        // Both guards run before any await. A side with neither an attribute id nor a now flag
        // therefore returns false without touching the database. If a side somehow remains unset
        // anyway, the null check further down still returns false.
        if (_params.LeftArgument.LeftSubstractionAttributeId == null && _params.LeftArgument.LeftSubstractionAttributeDateTimeNow == false) return false;
        // Same rule for the right operand. Both operands must have a source for the condition to
        // be true under any operator.
        if (_params.LeftArgument.RightSubstractionAttributeId == null && _params.LeftArgument.RightSubstractionAttributeDateTimeNow == false) return false;

        // Both start as null, and each is filled by one of two sources. A null that survives to
        // the check below means the post has no usable value for that side.
        DateTime? leftArgumentValue = null;
        DateTime? rightArgumentValue = null;

        // An attribute id takes precedence over the now flag. When both are set, the stored date
        // is used and the flag is ignored. The query builders choose branches in the same order,
        // so both paths pick the same source.
        if (_params.LeftArgument.LeftSubstractionAttributeId != null)
            leftArgumentValue = await GetAttributeValue(_params.LeftArgument.LeftSubstractionAttributeId.Value);
        else if (_params.LeftArgument.LeftSubstractionAttributeDateTimeNow == true)
            leftArgumentValue = DateTime.UtcNow;

        // The right operand is resolved only after the left one has finished, so their database
        // calls never overlap on the shared context.
        if (_params.LeftArgument.RightSubstractionAttributeId != null)
            rightArgumentValue = await GetAttributeValue(_params.LeftArgument.RightSubstractionAttributeId.Value);
        else if (_params.LeftArgument.RightSubstractionAttributeDateTimeNow == true)
            rightArgumentValue = DateTime.UtcNow;

        // The threshold is a signed int. A negative value reverses the direction. For example,
        // with unit "day", ">" and -2, a post matches when left is later than two days before
        // right.
        int operationVal = _params.RightArgument.ThresholdValue;

        // A null here comes from GetAttributeValue: either the post has no value for that date, or
        // the attribute's code is not one of the five post dates. Every operator then returns
        // false, including "!=", so a missing date never satisfies the rule.
        if (leftArgumentValue == null || rightArgumentValue == null) return false;

        // TimeUnit is compared case-sensitively with "day" and then "hour". Every other value,
        // including "minute", null or a misspelling, falls into the minute branch at the end.
        if (_params.RightArgument.TimeUnit == "day")
        {
            // Both values are truncated to midnight before subtracting, so only calendar days
            // count. For example, left 09:00 on day D+3 and right 22:00 on day D give exactly 3
            // days, although the raw gap is 2 days 11 hours. With ">" and a threshold of 2 this is
            // true, and with "=" and a threshold of 3 it is also true.
            leftArgumentValue = leftArgumentValue.Value.Date;
            rightArgumentValue = rightArgumentValue.Value.Date;
            // The subtraction is repeated in each case instead of stored once. A change to how the
            // difference is computed must be made in all six cases.
            switch (_params.Operator)
            {
                case ">":
                    // The ?. operator is needed only because both values are typed DateTime?.
                    // After the null check above, the difference always has a value, and the
                    // double from TotalDays is compared with the int threshold.
                    return (leftArgumentValue - rightArgumentValue)?.TotalDays > operationVal;
                case "<":
                    return (leftArgumentValue - rightArgumentValue)?.TotalDays < operationVal;
                case ">=":
                    return (leftArgumentValue - rightArgumentValue)?.TotalDays >= operationVal;
                case "<=":
                    return (leftArgumentValue - rightArgumentValue)?.TotalDays <= operationVal;
                case "=":
                    // Exact equality of a double is reliable here because two midnights always
                    // differ by a whole number of days. For example, 3.0 == 3 holds.
                    return (leftArgumentValue - rightArgumentValue)?.TotalDays == operationVal;
                case "!=":
                    return (leftArgumentValue - rightArgumentValue)?.TotalDays != operationVal;
                default:
                    // An unknown operator gives false, the same as a failed comparison, so the
                    // caller cannot tell the two apart.
                    return false;
            }
        }
        else if (_params.RightArgument.TimeUnit == "hour")
        {
            // For inequalities, minutes and seconds are kept, and left is compared with right
            // shifted forward by the threshold. For example, right 12:10, threshold 2 and left
            // 14:05: the target is 14:10, so "<" is true and ">=" is false.
            switch (_params.Operator)
            {
                case ">":
                    // Testing left > right + N is the same as testing left − right > N, and it
                    // avoids building a TimeSpan. Here the threshold is added as whole hours.
                    return leftArgumentValue > rightArgumentValue.Value.AddHours(operationVal);
                case "<":
                    return leftArgumentValue < rightArgumentValue.Value.AddHours(operationVal);
                case ">=":
                    return leftArgumentValue >= rightArgumentValue.Value.AddHours(operationVal);
                case "<=":
                    return leftArgumentValue <= rightArgumentValue.Value.AddHours(operationVal);
                case "=":
                    // For equality, both sides are first truncated to the hour: Date plus Hour
                    // drops minutes, seconds and fractions. For example, left 14:45, right 12:10
                    // and threshold 2 give 14:00 on the left and 12:00 + 2h = 14:00 on the right,
                    // so "=" is true.
                    return leftArgumentValue.Value.Date.AddHours(leftArgumentValue.Value.Hour) ==
                           rightArgumentValue.Value.Date.AddHours(rightArgumentValue.Value.Hour).AddHours(operationVal);
                // Uses the same hour truncation as "=", so "!=" is its exact negation for any pair
                // of values.
                case "!=":
                    return leftArgumentValue.Value.Date.AddHours(leftArgumentValue.Value.Hour) !=
                           rightArgumentValue.Value.Date.AddHours(rightArgumentValue.Value.Hour).AddHours(operationVal);
                default:
                    // Unknown operator: false, as in the other unit branches.
                    return false;
            }
        }
        else
        {
            // The minute branch follows the same pattern as the hour branch, one unit finer:
            // inequalities use full precision, while "=" and "!=" truncate both sides to the
            // minute.
            switch (_params.Operator)
            {
                case ">":
                    // For example, right 10:02:10, threshold 5 and left 10:07:50: the target is
                    // 10:07:10, so ">" is true because the extra 40 seconds count.
                    return leftArgumentValue > rightArgumentValue.Value.AddMinutes(operationVal);
                case "<":
                    return leftArgumentValue < rightArgumentValue.Value.AddMinutes(operationVal);
                case ">=":
                    return leftArgumentValue >= rightArgumentValue.Value.AddMinutes(operationVal);
                case "<=":
                    return leftArgumentValue <= rightArgumentValue.Value.AddMinutes(operationVal);
                case "=":
                    // Date plus Hour plus Minute rebuilds each value without seconds or fractions.
                    // For example, left 10:07:50, right 10:02:10 and threshold 5 give 10:07 ==
                    // 10:02 + 5 min = 10:07, so "=" is true.
                    return leftArgumentValue.Value.Date.AddHours(leftArgumentValue.Value.Hour).AddMinutes(leftArgumentValue.Value.Minute) ==
                           rightArgumentValue.Value.Date.AddHours(rightArgumentValue.Value.Hour).AddMinutes(rightArgumentValue.Value.Minute)
                               .AddMinutes(operationVal);
                // Same minute truncation as "=", so the two results are always opposite.
                case "!=":
                    return leftArgumentValue.Value.Date.AddHours(leftArgumentValue.Value.Hour).AddMinutes(leftArgumentValue.Value.Minute) !=
                           rightArgumentValue.Value.Date.AddHours(rightArgumentValue.Value.Hour).AddMinutes(rightArgumentValue.Value.Minute)
                               .AddMinutes(operationVal);
                default:
                    // Unknown operator: false.
                    return false;
            }
        }
    }

    /// <summary>
    /// Narrows a post query to posts for which the rule holds, computed in the database for every
    /// row instead of for this.post. Nothing runs here: the returned IQueryable is translated when
    /// the caller enumerates it, and any value taken from the current time is fixed when this
    /// method runs.
    /// </summary>
    public override IQueryable<KnowledgeBasePostEF> GetDataQueryOnTrue(IQueryable<KnowledgeBasePostEF> q)
    {
        // With no attribute definitions there is no way to map ids to columns, so the rule is not
        // applied and every post passes.
        if (attributes == null)
        {
            return q;
        }

        // The definition is looked up only when the side is an attribute. An id that is not in the
        // list leaves the definition null. A side that uses the now flag keeps null, and the
        // builders do not read it in that branch.
        AttributeDefinition leftAttribute = null;
        if (_params.LeftArgument.LeftSubstractionAttributeId != null)
        {
            leftAttribute = attributes.FirstOrDefault(x => x.Id == _params.LeftArgument.LeftSubstractionAttributeId.Value);
        }

        AttributeDefinition rightAttribute = null;
        // The right side is looked up independently, so a rule can mix an attribute on one side
        // with the current time on the other.
        if (_params.LeftArgument.RightSubstractionAttributeId != null)
        {
            rightAttribute = attributes.FirstOrDefault(x => x.Id == _params.LeftArgument.RightSubstractionAttributeId.Value);
        }

        // Each operator maps to its own builder. this._params is passed explicitly, and inside
        // each builder the parameter with the same name hides the field. An unknown operator
        // returns the query unfiltered.
        switch (_params.Operator)
        {
            case "=":
                return GetDateDifferenceEqualConditionQuery(q, this._params, leftAttribute, rightAttribute);
            case "!=":
                return GetDateDifferenceNotEqualConditionQuery(q, this._params, leftAttribute, rightAttribute);
            case "<":
                return GetDateDifferenceLessConditionQuery(q, this._params, leftAttribute, rightAttribute);
            case ">":
                return GetDateDifferenceGreaterConditionQuery(q, this._params, leftAttribute, rightAttribute);
            case "<=":
                return GetDateDifferenceLessOrEqualConditionQuery(q, this._params, leftAttribute, rightAttribute);
            case ">=":
                return GetDateDifferenceGreaterOrEqualConditionQuery(q, this._params, leftAttribute, rightAttribute);
            default:
                // No filter is added for an unknown operator, which matches neither the in-memory
                // false result nor a filter that removes every row.
                return q;
        }
    }

    /// <summary>
    /// Builds the complement of GetDataQueryOnTrue by choosing the opposite operator's builder,
    /// instead of wrapping the true predicate in a negation. Like the true side, it only composes
    /// the query, so execution is deferred to the caller.
    /// </summary>
    public override IQueryable<KnowledgeBasePostEF> GetDataQueryOnFalse(IQueryable<KnowledgeBasePostEF> q)
    {
        // The same early exit as the true side. With no definitions, both the true query and the
        // false query keep every post.
        if (attributes == null)
        {
            return q;
        }

        // The lookups repeat those in GetDataQueryOnTrue, so the two methods resolve the same
        // definitions from the same list and parameters.
        AttributeDefinition leftAttribute = null;
        if (_params.LeftArgument.LeftSubstractionAttributeId != null)
        {
            leftAttribute = attributes.FirstOrDefault(x => x.Id == _params.LeftArgument.LeftSubstractionAttributeId.Value);
        }

        AttributeDefinition rightAttribute = null;
        if (_params.LeftArgument.RightSubstractionAttributeId != null)
        {
            rightAttribute = attributes.FirstOrDefault(x => x.Id == _params.LeftArgument.RightSubstractionAttributeId.Value);
        }

        // Each operator is swapped for its logical opposite: = with !=, < with >=, > with <=. For
        // example, if the true query for "< 3 days" keeps posts with a difference below 3, this
        // one keeps 3 or more. The builders' guards on SystemAttributeCode apply on both sides, so
        // a definition without a code removes every row from both results.
        switch (_params.Operator)
        {
            case "=":
                return GetDateDifferenceNotEqualConditionQuery(q, this._params, leftAttribute, rightAttribute);
            case "!=":
                return GetDateDifferenceEqualConditionQuery(q, this._params, leftAttribute, rightAttribute);
            case "<":
                // "<" becomes ">=", not ">", so a post whose difference equals the threshold lands
                // on the false side.
                return GetDateDifferenceGreaterOrEqualConditionQuery(q, this._params, leftAttribute, rightAttribute);
            case ">":
                return GetDateDifferenceLessOrEqualConditionQuery(q, this._params, leftAttribute, rightAttribute);
            case "<=":
                return GetDateDifferenceGreaterConditionQuery(q, this._params, leftAttribute, rightAttribute);
            case ">=":
                return GetDateDifferenceLessConditionQuery(q, this._params, leftAttribute, rightAttribute);
            default:
                // For an unknown operator, the unfiltered query is returned here too, so true and
                // false both contain all posts.
                return q;
        }
    }

    /// <summary>
    /// Converts an attribute id into the matching date of this post in two steps. It first reads
    /// the attribute's system code, then calls the repository getter for that date with
    /// this.post.Id. Each step is awaited, so one operand costs up to two database calls.
    /// </summary>
    private async Task<DateTime?> GetAttributeValue(Guid id)
    {
        // If the lookup yields null, the systemCode.Value reads below throw
        // InvalidOperationException, and the error reaches CheckConditionAsync instead of becoming
        // a null date.
        Guid? systemCode = await context.AttributeDefinitionDAORepository.GetAttributeSystemCode(id);

        // The codes are tested in a fixed order and the first match returns. Each branch fetches
        // only the one column it needs for this post.
        if (systemCode.Value == SystemAttributeCode.KnowledgeBasePostPublishDate)
        {
            return await context.KnowledgeBasePostRepository.GetKnowledgeBasePostPublishDate(this.post.Id);
        }
        if (systemCode.Value == SystemAttributeCode.KnowledgeBasePostExpirationDate)
        {
            return await context.KnowledgeBasePostRepository.GetKnowledgeBasePostExpirationDate(this.post.Id);
        }
        if (systemCode.Value == SystemAttributeCode.KnowledgeBasePostLastReviewDate)
        {
            return await context.KnowledgeBasePostRepository.GetKnowledgeBasePostLastReviewDate(this.post.Id);
        }
        if (systemCode.Value == SystemAttributeCode.KnowledgeBasePostNextReviewDate)
        {
            return await context.KnowledgeBasePostRepository.GetKnowledgeBasePostNextReviewDate(this.post.Id);
        }
        // The updated date is the last of the five recognised codes. Any further post date would
        // need its own branch here and in every query expression.
        if (systemCode.Value == SystemAttributeCode.KnowledgeBasePostUpdatedDate)
        {
            return await context.KnowledgeBasePostRepository.GetKnowledgeBasePostUpdatedDate(this.post.Id);
        }

        // Any other code gives null, and CheckConditionAsync then returns false. Both outcomes are
        // the same as when the post has no value for the date.
        return null;
    }

    /// <summary>
    /// Moves a timestamp by a signed amount in the given unit. It truncates to midnight only for
    /// "day". Hours and minutes keep the full time. The query builders call it with the threshold,
    /// or with the negated threshold, to get a fixed comparison point.
    /// </summary>
    private DateTime RoundUpDateTimeAndAddValue(DateTime dateTime, string timeUnit, int value)
    {
        switch (timeUnit)
        {
            case "day":
                // For example, 15:40 with "day" and 2 gives midnight two days later. The same time
                // with -2 gives midnight two days earlier. This matches the .Date truncation
                // applied to the column side in the day branches.
                return dateTime.Date.AddDays(value);
            case "hour":
                // For example, 15:40 with "hour" and 2 gives 17:40, with seconds and fractions
                // kept, so an equality filter against this value must match it to the tick.
                return dateTime.AddHours(value);
            default:
                // Every unit other than "day" and "hour" is treated as minutes, which mirrors the
                // final else branch of CheckConditionAsync.
                return dateTime.AddMinutes(value);
        }
    }

    /// <summary>
    /// Keeps posts whose left minus right difference equals the threshold. It has three mutually
    /// exclusive branches, chosen by the operand sources: both attributes, attribute minus now, and
    /// now minus attribute. When no branch applies, for example when both sides are now, the input
    /// query is returned unchanged.
    /// </summary>
    private IQueryable<KnowledgeBasePostEF> GetDateDifferenceEqualConditionQuery(
        IQueryable<KnowledgeBasePostEF> query,
        DateDifferenceConditionParams _params,
        AttributeDefinition leftAttribute,
        AttributeDefinition rightAttribute)
    {
        // Both operands are columns of the same row, so each post is compared with its own dates
        // in the database. The leading SystemAttributeCode checks make every row fail when either
        // definition has no code.
        if (_params.LeftArgument.LeftSubstractionAttributeId != null && _params.LeftArgument.RightSubstractionAttributeId != null)
        {
            // Each side's column is chosen by the captured attribute's system code. A code that is
            // not one of the five post dates falls back to DateTime.Now inside the expression. For
            // "day" both sides are truncated with .Date before the threshold is added. For "hour"
            // and "minute" both sides keep their full time of day. Example: unit "hour" and N = 5
            // compare left with right plus five hours.
            query = query.Where(x => leftAttribute.SystemAttributeCode != null && rightAttribute.SystemAttributeCode != null &&
                (_params.RightArgument.TimeUnit == "day" ? (leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value.Date ==
                                                                            (rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value.Date.AddDays(_params.RightArgument.ThresholdValue) :
                _params.RightArgument.TimeUnit == "hour" ? (leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value ==
                                                                            (rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value.AddHours(_params.RightArgument.ThresholdValue) :
                                                                            (leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value ==
                                                                            (rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value.AddMinutes(_params.RightArgument.ThresholdValue)
                ));
        }
        else if (_params.LeftArgument.LeftSubstractionAttributeId != null && _params.LeftArgument.RightSubstractionAttributeDateTimeNow == true)
        {
            // Computed once, before the Where, and captured as a fixed value. It is the comparison
            // point for the whole query, however late the query is enumerated. For "day" it is UTC
            // midnight today plus N days. For the other units it is the exact UTC time plus N.
            DateTime nowPlusTimeShift = RoundUpDateTimeAndAddValue(DateTime.UtcNow, _params.RightArgument.TimeUnit, _params.RightArgument.ThresholdValue);
            // left − now = N is rewritten as left = now + N, so only the column side is computed
            // per row. The column is truncated with .Date only for "day", matching the midnight
            // produced above.
            query = query.Where(x => leftAttribute.SystemAttributeCode != null &&
                (_params.RightArgument.TimeUnit == "day" ? (leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value.Date : (leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value) == nowPlusTimeShift);
        }
        else if (_params.LeftArgument.LeftSubstractionAttributeDateTimeNow == true)
        {
            // This branch needs a right attribute. When both sides are now, nothing is added and
            // the query passes through unfiltered.
            if (_params.LeftArgument.RightSubstractionAttributeId != null)
            {
                // now − right = N is rewritten as right = now − N, hence the negated threshold.
                // For example, with "day" and N = 4, the point is UTC midnight four days ago, and
                // the filter keeps posts whose right date falls on that day.
                DateTime nowMinusTimeShift = RoundUpDateTimeAndAddValue(DateTime.UtcNow, _params.RightArgument.TimeUnit, -_params.RightArgument.ThresholdValue);
                // Equality is symmetric, so moving the right column to the left of the comparison
                // needs no change of operator. The inequality builders below must flip theirs.
                query = query.Where(x => rightAttribute.SystemAttributeCode != null &&
                    (_params.RightArgument.TimeUnit == "day" ? (rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value.Date : (rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value) == nowMinusTimeShift);
            }
        }
        // Returns either the filtered query or, when no branch matched, the input query unchanged.
        return query;
    }

    /// <summary>
    /// Mirrors the equality builder with != in every comparison. It is the complement used by
    /// GetDataQueryOnFalse for "=", and the primary builder for "!=".
    /// </summary>
    private IQueryable<KnowledgeBasePostEF> GetDateDifferenceNotEqualConditionQuery(
        IQueryable<KnowledgeBasePostEF> query,
        DateDifferenceConditionParams _params,
        AttributeDefinition leftAttribute,
        AttributeDefinition rightAttribute)
    {
        // Both-attribute case: a per-row comparison with the same column selection and unit
        // truncation as the equality builder.
        if (_params.LeftArgument.LeftSubstractionAttributeId != null && _params.LeftArgument.RightSubstractionAttributeId != null)
        {
            // For "hour" and minute units, the comparison is at full precision, so any difference
            // in seconds counts as not equal here.
            query = query.Where(x => leftAttribute.SystemAttributeCode != null && rightAttribute.SystemAttributeCode != null &&
                (_params.RightArgument.TimeUnit == "day" ? (leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value.Date !=
                                                                            (rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value.Date.AddDays(_params.RightArgument.ThresholdValue) :
                _params.RightArgument.TimeUnit == "hour" ? (leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value !=
                                                                            (rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value.AddHours(_params.RightArgument.ThresholdValue) :
                                                                            (leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value !=
                                                                            (rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value.AddMinutes(_params.RightArgument.ThresholdValue)
                ));
        }
        else if (_params.LeftArgument.LeftSubstractionAttributeId != null && _params.LeftArgument.RightSubstractionAttributeDateTimeNow == true)
        {
            // The same fixed comparison point as in the equality builder: UTC now moved forward by
            // N in the rule's unit.
            DateTime nowPlusTimeShift = RoundUpDateTimeAndAddValue(DateTime.UtcNow, _params.RightArgument.TimeUnit, _params.RightArgument.ThresholdValue);
            // left − now ≠ N becomes left ≠ now + N; the "day" truncation applies to the column
            // only.
            query = query.Where(x => leftAttribute.SystemAttributeCode != null &&
                (_params.RightArgument.TimeUnit == "day" ? (leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value.Date : (leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value) != nowPlusTimeShift);
        }
        else if (_params.LeftArgument.LeftSubstractionAttributeDateTimeNow == true)
        {
            // Without a right attribute, for example when both sides are now, no filter is added.
            if (_params.LeftArgument.RightSubstractionAttributeId != null)
            {
                // The threshold is negated because now − right ≠ N is the same as right ≠ now − N.
                DateTime nowMinusTimeShift = RoundUpDateTimeAndAddValue(DateTime.UtcNow, _params.RightArgument.TimeUnit, -_params.RightArgument.ThresholdValue);
                // Inequality is symmetric, so != stays as it is after the operands are swapped.
                query = query.Where(x => rightAttribute.SystemAttributeCode != null &&
                    (_params.RightArgument.TimeUnit == "day" ? (rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value.Date : (rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value) != nowMinusTimeShift);
            }
        }
        // Unchanged input when no branch applied.
        return query;
    }

    /// <summary>
    /// Keeps posts whose left minus right difference is below the threshold. It is the complement
    /// target for "&gt;=" in GetDataQueryOnFalse.
    /// </summary>
    private IQueryable<KnowledgeBasePostEF> GetDateDifferenceLessConditionQuery(
        IQueryable<KnowledgeBasePostEF> query,
        DateDifferenceConditionParams _params,
        AttributeDefinition leftAttribute,
        AttributeDefinition rightAttribute)
    {
        // Per-row case, using left < right + N in the rule's unit, with both sides truncated to
        // midnight for "day".
        if (_params.LeftArgument.LeftSubstractionAttributeId != null && _params.LeftArgument.RightSubstractionAttributeId != null)
        {
            // For example, with "day" and N = 7, a post matches when the left date's calendar day
            // is earlier than the right date's day plus seven.
            query = query.Where(x => leftAttribute.SystemAttributeCode != null && rightAttribute.SystemAttributeCode != null &&
                (_params.RightArgument.TimeUnit == "day" ? (leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value.Date <
                                                                            (rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value.Date.AddDays(_params.RightArgument.ThresholdValue) :
                _params.RightArgument.TimeUnit == "hour" ? (leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value <
                                                                            (rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value.AddHours(_params.RightArgument.ThresholdValue) :
                                                                            (leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value <
                                                                            (rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value.AddMinutes(_params.RightArgument.ThresholdValue)
                ));
        }
        else if (_params.LeftArgument.LeftSubstractionAttributeId != null && _params.LeftArgument.RightSubstractionAttributeDateTimeNow == true)
        {
            // For example, with "day" and N = 7, the point is UTC midnight seven days from today.
            // The filter keeps posts whose left date falls before that day, meaning less than
            // seven days ahead or already past.
            DateTime nowPlusTimeShift = RoundUpDateTimeAndAddValue(DateTime.UtcNow, _params.RightArgument.TimeUnit, _params.RightArgument.ThresholdValue);
            // left − now < N becomes left < now + N, so the operator stays "<".
            query = query.Where(x => leftAttribute.SystemAttributeCode != null &&
                (_params.RightArgument.TimeUnit == "day" ? (leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value.Date : (leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value) < nowPlusTimeShift);
        }
        else if (_params.LeftArgument.LeftSubstractionAttributeDateTimeNow == true)
        {
            // Only a right attribute can be filtered here. When both sides are now, nothing is
            // added.
            if (_params.LeftArgument.RightSubstractionAttributeId != null)
            {
                // now − right < N is the same as right > now − N, so the operator flips to ">".
                // For example, with "hour", N = 3 and now 10:00, the filter keeps posts whose
                // right date is after 07:00.
                DateTime nowMinusTimeShift = RoundUpDateTimeAndAddValue(DateTime.UtcNow, _params.RightArgument.TimeUnit, -_params.RightArgument.ThresholdValue);
                // The flip is required: keeping "<" here would select posts older than the
                // threshold instead of newer.
                query = query.Where(x => rightAttribute.SystemAttributeCode != null &&
                    (_params.RightArgument.TimeUnit == "day" ? (rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value.Date : (rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value) > nowMinusTimeShift);
            }
        }
        // Unchanged input when no branch applied.
        return query;
    }

    /// <summary>
    /// Keeps posts whose left minus right difference exceeds the threshold. It is the complement
    /// target for "&lt;=".
    /// </summary>
    private IQueryable<KnowledgeBasePostEF> GetDateDifferenceGreaterConditionQuery(
        IQueryable<KnowledgeBasePostEF> query,
        DateDifferenceConditionParams _params,
        AttributeDefinition leftAttribute,
        AttributeDefinition rightAttribute)
    {
        // Per-row case, using left > right + N, with the usual midnight truncation for "day" and
        // full precision otherwise.
        if (_params.LeftArgument.LeftSubstractionAttributeId != null && _params.LeftArgument.RightSubstractionAttributeId != null)
        {
            // For example, with "minute" and N = 30, a post matches when left is more than thirty
            // minutes after right, counting seconds.
            query = query.Where(x => leftAttribute.SystemAttributeCode != null && rightAttribute.SystemAttributeCode != null &&
                (_params.RightArgument.TimeUnit == "day" ? (leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value.Date >
                                                                            (rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value.Date.AddDays(_params.RightArgument.ThresholdValue) :
                _params.RightArgument.TimeUnit == "hour" ? (leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value >
                                                                            (rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value.AddHours(_params.RightArgument.ThresholdValue) :
                                                                            (leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value >
                                                                            (rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value.AddMinutes(_params.RightArgument.ThresholdValue)
                ));
        }
        else if (_params.LeftArgument.LeftSubstractionAttributeId != null && _params.LeftArgument.RightSubstractionAttributeDateTimeNow == true)
        {
            // The point is UTC now moved forward by N. left − now > N becomes left > now + N.
            DateTime nowPlusTimeShift = RoundUpDateTimeAndAddValue(DateTime.UtcNow, _params.RightArgument.TimeUnit, _params.RightArgument.ThresholdValue);
            // For example, with "day" and N = 5, the filter keeps posts whose left date's day is
            // later than five days from today.
            query = query.Where(x => leftAttribute.SystemAttributeCode != null &&
                (_params.RightArgument.TimeUnit == "day" ? (leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value.Date : (leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value) > nowPlusTimeShift);
        }
        else if (_params.LeftArgument.LeftSubstractionAttributeDateTimeNow == true)
        {
            // This branch requires a right attribute, otherwise it adds no filter.
            if (_params.LeftArgument.RightSubstractionAttributeId != null)
            {
                // now − right > N is the same as right < now − N, so the operator flips to "<".
                // For example, with "minute", N = 30 and now 10:00, the filter keeps posts whose
                // right date is before 09:30.
                DateTime nowMinusTimeShift = RoundUpDateTimeAndAddValue(DateTime.UtcNow, _params.RightArgument.TimeUnit, -_params.RightArgument.ThresholdValue);
                // The column is truncated with .Date only for "day", which matches the midnight
                // returned for the comparison point in that unit.
                query = query.Where(x => rightAttribute.SystemAttributeCode != null &&
                    (_params.RightArgument.TimeUnit == "day" ? (rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value.Date : (rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value) < nowMinusTimeShift);
            }
        }
        // Unchanged input when no branch applied.
        return query;
    }

    /// <summary>
    /// Keeps posts whose left minus right difference is at most the threshold. It is the complement
    /// target for "&gt;".
    /// </summary>
    private IQueryable<KnowledgeBasePostEF> GetDateDifferenceLessOrEqualConditionQuery(
        IQueryable<KnowledgeBasePostEF> query,
        DateDifferenceConditionParams _params,
        AttributeDefinition leftAttribute,
        AttributeDefinition rightAttribute)
    {
        // Per-row case, using left ≤ right + N in the rule's unit.
        if (_params.LeftArgument.LeftSubstractionAttributeId != null && _params.LeftArgument.RightSubstractionAttributeId != null)
        {
            // For example, with "day" and N = 0, a post matches when the left date falls on the
            // same calendar day as the right date or earlier.
            query = query.Where(x => leftAttribute.SystemAttributeCode != null && rightAttribute.SystemAttributeCode != null &&
                (_params.RightArgument.TimeUnit == "day" ? (leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value.Date <=
                                                                            (rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value.Date.AddDays(_params.RightArgument.ThresholdValue) :
                _params.RightArgument.TimeUnit == "hour" ? (leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value <=
                                                                            (rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value.AddHours(_params.RightArgument.ThresholdValue) :
                                                                            (leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value <=
                                                                            (rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value.AddMinutes(_params.RightArgument.ThresholdValue)
                ));
        }
        else if (_params.LeftArgument.LeftSubstractionAttributeId != null && _params.LeftArgument.RightSubstractionAttributeDateTimeNow == true)
        {
            // The point is UTC now plus N in the rule's unit. left − now ≤ N becomes left ≤ now +
            // N.
            DateTime nowPlusTimeShift = RoundUpDateTimeAndAddValue(DateTime.UtcNow, _params.RightArgument.TimeUnit, _params.RightArgument.ThresholdValue);
            // The operator is unchanged because the now side stays on the right of the comparison.
            query = query.Where(x => leftAttribute.SystemAttributeCode != null &&
                (_params.RightArgument.TimeUnit == "day" ? (leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value.Date : (leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value) <= nowPlusTimeShift);
        }
        else if (_params.LeftArgument.LeftSubstractionAttributeDateTimeNow == true)
        {
            // Requires a right attribute. When both sides are now, no filter is added.
            if (_params.LeftArgument.RightSubstractionAttributeId != null)
            {
                // now − right ≤ N is the same as right ≥ now − N, so the operator flips to ">=".
                // For example, with "day" and N = 1, the filter keeps posts whose right date is
                // yesterday, today or later.
                DateTime nowMinusTimeShift = RoundUpDateTimeAndAddValue(DateTime.UtcNow, _params.RightArgument.TimeUnit, -_params.RightArgument.ThresholdValue);
                // For "day", the column's midnight is compared with UTC midnight minus N days. For
                // other units the comparison is exact.
                query = query.Where(x => rightAttribute.SystemAttributeCode != null &&
                    (_params.RightArgument.TimeUnit == "day" ? (rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value.Date : (rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value) >= nowMinusTimeShift);
            }
        }
        // Unchanged input when no branch applied.
        return query;
    }

    /// <summary>
    /// Keeps posts whose left minus right difference is at least the threshold. It is the
    /// complement target for "&lt;".
    /// </summary>
    private IQueryable<KnowledgeBasePostEF> GetDateDifferenceGreaterOrEqualConditionQuery(
        IQueryable<KnowledgeBasePostEF> query,
        DateDifferenceConditionParams _params,
        AttributeDefinition leftAttribute,
        AttributeDefinition rightAttribute)
    {
        // Per-row case, using left ≥ right + N in the rule's unit.
        if (_params.LeftArgument.LeftSubstractionAttributeId != null && _params.LeftArgument.RightSubstractionAttributeId != null)
        {
            // For example, with "hour" and N = 24, a post matches when left is at least a full 24
            // hours after right, not merely one calendar day later.
            query = query.Where(x => leftAttribute.SystemAttributeCode != null && rightAttribute.SystemAttributeCode != null &&
                (_params.RightArgument.TimeUnit == "day" ? (leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value.Date >=
                                                                            (rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value.Date.AddDays(_params.RightArgument.ThresholdValue) :
                _params.RightArgument.TimeUnit == "hour" ? (leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value >=
                                                                            (rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value.AddHours(_params.RightArgument.ThresholdValue) :
                                                                            (leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value >=
                                                                            (rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value.AddMinutes(_params.RightArgument.ThresholdValue)
                ));
        }
        else if (_params.LeftArgument.LeftSubstractionAttributeId != null && _params.LeftArgument.RightSubstractionAttributeDateTimeNow == true)
        {
            // The point is UTC now plus N. left − now ≥ N becomes left ≥ now + N.
            DateTime nowPlusTimeShift = RoundUpDateTimeAndAddValue(DateTime.UtcNow, _params.RightArgument.TimeUnit, _params.RightArgument.ThresholdValue);
            // For example, with "day" and N = 10, the filter keeps posts whose left date falls ten
            // or more days from today.
            query = query.Where(x => leftAttribute.SystemAttributeCode != null &&
                (_params.RightArgument.TimeUnit == "day" ? (leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value.Date : (leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            leftAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value) >= nowPlusTimeShift);
        }
        else if (_params.LeftArgument.LeftSubstractionAttributeDateTimeNow == true)
        {
            // Requires a right attribute. Now minus now adds no filter.
            if (_params.LeftArgument.RightSubstractionAttributeId != null)
            {
                // now − right ≥ N is the same as right ≤ now − N, so the operator flips to "<=".
                // For example, with "day" and N = 30, the filter keeps posts whose right date
                // falls on or before the day thirty days ago.
                DateTime nowMinusTimeShift = RoundUpDateTimeAndAddValue(DateTime.UtcNow, _params.RightArgument.TimeUnit, -_params.RightArgument.ThresholdValue);
                // The flipped "<=" is the counterpart of the ">=" in the less-or-equal builder,
                // and the two are the true and false forms of each other through
                // GetDataQueryOnFalse.
                query = query.Where(x => rightAttribute.SystemAttributeCode != null &&
                    (_params.RightArgument.TimeUnit == "day" ? (rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value.Date : (rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostPublishDate ? x.PublishDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostExpirationDate ? x.ExpirationDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostLastReviewDate ? x.LastReviewDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostUpdatedDate ? x.UpdatedDate :
                                                                            rightAttribute.SystemAttributeCode == SystemAttributeCode.KnowledgeBasePostNextReviewDate ? x.NextReviewDate :
                                                                            (DateTime?)DateTime.Now).Value) <= nowMinusTimeShift);
            }
        }
        // Unchanged input when no branch applied.
        return query;
    }
}
