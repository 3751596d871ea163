/*
 * Carries an issue-created-week-day condition (field name, operator and a list of day numbers)
 * from a stored rule condition DTO into rule create and update commands. The DTO constructor reads
 * the operator and field name directly and the day list from the RightOperandValue JSON.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Mvc.Rendering;
using Newtonsoft.Json;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
    public class IssueCreatedWeekDayParamsVM : BaseConditionParamsVM
    {
        public string FieldName { get; set; }

        /// <summary>
        /// Required rejects only a null list, so an empty list still passes model validation.
        /// </summary>
        [Required(ErrorMessage = "Week days are required!")]
        public List<int> WeekDays { get; set; }

        public override int ConditionType => (int)RuleConditionType.IssueCreatedWeekDay;
        public IssueCreatedWeekDayParamsVM() : base()
        {
            FieldName = "CreatedWeekDay";
        }

        public IssueCreatedWeekDayParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            Operator = condition.Operator;
            FieldName = condition.LeftOperandValue;
            // JSON such as {"WeekDays":[1,5]} gives a list holding 1 and 5, while a payload
            // without WeekDays leaves the list null.
            WeekDays = JsonConvert.DeserializeObject<IssueCreatedWeekDayParamsVM>(condition.RightOperandValue).WeekDays;
        }

        /// <summary>
        /// RuleId.Value throws if RuleId is null, so this builder needs the rule id set first.
        /// </summary>
        public CreateIssueCreatedWeekDayRuleConditionCommand GetCreateRuleConditionCommand()
        {
            return new CreateIssueCreatedWeekDayRuleConditionCommand()
            {
                FieldName = FieldName,
                Operator = Operator,
                WeekDays = WeekDays,
                RuleId = RuleId.Value
            };
        }

        public UpdateIssueCreatedWeekDayConditionCommand GetUpdateRuleConditionCommand()
        {
            return new UpdateIssueCreatedWeekDayConditionCommand()
            {
                FieldName = FieldName,
                Operator = Operator,
                WeekDays = WeekDays
            };
        }
    }
}
