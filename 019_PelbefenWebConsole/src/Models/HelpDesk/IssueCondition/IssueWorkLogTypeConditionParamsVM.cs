/*
 * Recovers the selected work-log type ids from a form-attribute condition's JSON right operand.
 * This class carries no validation attributes and builds no commands, so a null list is not caught
 * by model validation.
 */
using Pelbefen.Web.DTO.Core.FormAttributeCondition;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
    public class IssueWorkLogTypeConditionParamsVM : BaseConditionParamsVM
    {
        public IssueWorkLogTypeConditionParamsVM(FormAttributeConditionDto condition) : base(condition)
        {
            WorkLogTypeIds = JsonConvert.DeserializeObject<IssueWorkLogTypeConditionParamsVM>(condition.RightOperandValue).WorkLogTypeIds;
        }

        public IssueWorkLogTypeConditionParamsVM() : base() { }

        public override int ConditionType => 97;

        public List<Guid> WorkLogTypeIds { get; set; }
    }
}
