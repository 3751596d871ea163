/*
 * Compares a boolean attribute value on a rule subject with an expected Value. The params parse
 * Value from the JSON in RightOperandValue, and the constructor copies it together with the
 * attribute id. CheckConditionAsync handles Issue, IssueRelation, CIRelation and Document subjects
 * by finding the attribute value whose AttributeId matches. For an Issue with a non-empty Id that
 * has no matching loaded value, the bit is read from the repository instead. The operator is never
 * consulted, and a missing attribute id or any other subject type gives false.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;

#region
#endregion

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class BooleanConditionParams : ConditionParams
    {
        public BooleanConditionParams()
        {
        }

        public BooleanConditionParams(ConditionParams c) : base(c)
        {
            // RightOperandValue is read as JSON of this class, for example {"Value":true}, and
            // only Value is kept.
            Value = JsonConvert.DeserializeObject<BooleanConditionParams>(c.RightOperandValue).Value;
        }

        public bool Value { get; set; }
    }

    public class BooleanCondition : SubjectCondition, ISubjectCondition
    {
        private readonly DAOContext context;
        /// <summary>
        /// This is the attribute whose bit value is compared; when it is null, every check returns
        /// false.
        /// </summary>
        private Guid? leftOperandAttriuteId;

        public BooleanCondition(BaseModel subject, BooleanConditionParams _params, DAOContext context) : base(subject,
            _params.Operator, _params.LeftOperandValue)
        {
            value = _params.Value;
            leftOperandAttriuteId = _params.LeftOperandAttriuteId;
            this.context = context;
        }

        public bool value { get; private set; }

        public bool CheckCondition()
        {
            return CheckConditionAsync().GetAwaiter().GetResult();
        }

        public async Task<bool> CheckConditionAsync()
        {
            // Without an attribute id there is nothing to compare, so control falls through to the
            // final return false.
            if (leftOperandAttriuteId.HasValue)
                if (subject is Issue a)
                {
                    var issueId = a.Id;

                    // An issue with an empty Id cannot be looked up, so only its in-memory
                    // attribute values are searched.
                    if (issueId == Guid.Empty)
                    {
                        var val = a.AttributeValues.FirstOrDefault(a => a.AttributeId == leftOperandAttriuteId)
                            ?.BitValue;
                        // The value is nullable: a missing attribute or a null bit gives null,
                        // which equals neither true nor false, so the result is false.
                        return val == value;
                    }

                    // When no loaded entry matches, including when AttributeValues is null, the
                    // stored bit is requested from the repository.
                    var x = a.AttributeValues?.FirstOrDefault(x => x.AttributeId == leftOperandAttriuteId.Value);

                    if (x is not null)
                    {
                        var val = x.BitValue;
                        return val == value;
                    }
                    else
                    {
                        var val = await context.IssueRepository.GetBitAttributeValue(issueId, leftOperandAttriuteId.Value);
                        return val == value;
                    }
                }
                else if (subject is IssueRelation b)
                {
                    // Issue relations, CI relations and documents are checked only against their
                    // loaded attribute values, with the same rule that null never matches.
                    var val = b.AttributeValues.FirstOrDefault(a => a.AttributeId == leftOperandAttriuteId)?.BitValue;
                    return val == value;
                }
                else if (subject is CIRelation d)
                {
                    var val = d.AttributeValues.FirstOrDefault(a => a.AttributeId == leftOperandAttriuteId)?.BitValue;
                    return val == value;
                }
                else if (subject is Document e)
                {
                    var val = e.AttributeValues.FirstOrDefault(a => a.AttributeId == leftOperandAttriuteId)?.BitValue;
                    return val == value;
                }

            return false;
        }
    }
}
