/*
 * Keeps the parameters of the IssueHttpRequestHistoryStatusCode condition: two status codes and a
 * second operator string, alongside the Operator inherited from the base class. Six constructors
 * accept six kinds of condition DTO: rule, SLA, workflow, form attribute, comment template and
 * form definition. Each one passes the DTO to the base constructor, then copies the three values
 * out of the JSON in RightOperandValue. Four builders copy the same values into create or update
 * commands for rules or workflows, and the create ones also carry the parent id.
 */
using Pelbefen.Web.DTO.Core.FormAttributeCondition;
using Pelbefen.Web.DTO.Core.FormDefinitionCondition;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
    public class IssueHttpRequestHistoryStatusCodeConditionParamsVM : BaseConditionParamsVM
    {
        public override int ConditionType => (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueHttpRequestHistoryStatusCode;

        /// <summary>
        /// Defaults to 200 for a new form. When stored JSON omits FirstValue, the parsed object
        /// keeps this 200 and it is copied over; for example, {"SecondValue":404} ends as
        /// FirstValue 200 and SecondValue 404.
        /// </summary>
        public int FirstValue { get; set; } = 200;

        public int SecondValue { get; set; } = 200;

        /// <summary>
        /// Has no default and no validation, so it stays null unless the form or the JSON supplies
        /// it. It is copied unchanged into every command.
        /// </summary>
        public string SecondOperator { get; set; }

        public IssueHttpRequestHistoryStatusCodeConditionParamsVM()
        {

        }

        public IssueHttpRequestHistoryStatusCodeConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            // The JSON is read into a throwaway instance of this class, so its keys match these
            // property names. Only FirstValue, SecondOperator and SecondValue are taken from it;
            // Operator is not set from the JSON here. A JSON null makes the call return null, and
            // the next line then throws.
            var valueObject = JsonConvert.DeserializeObject<IssueHttpRequestHistoryStatusCodeConditionParamsVM>(condition.RightOperandValue);
            FirstValue = valueObject.FirstValue;
            SecondOperator = valueObject.SecondOperator;
            SecondValue = valueObject.SecondValue;
        }

        /// <summary>
        /// This constructor and the four below repeat the rule constructor's parsing step for step,
        /// and only the DTO type given to the base differs. A change to the JSON shape must
        /// therefore be made in all six.
        /// </summary>
        public IssueHttpRequestHistoryStatusCodeConditionParamsVM(SLAConditionDto condition) : base(condition)
        {
            var valueObject = JsonConvert.DeserializeObject<IssueHttpRequestHistoryStatusCodeConditionParamsVM>(condition.RightOperandValue);
            FirstValue = valueObject.FirstValue;
            SecondOperator = valueObject.SecondOperator;
            SecondValue = valueObject.SecondValue;
        }
        public IssueHttpRequestHistoryStatusCodeConditionParamsVM(WorkflowConditionDto condition) : base(condition)
        {
            var valueObject = JsonConvert.DeserializeObject<IssueHttpRequestHistoryStatusCodeConditionParamsVM>(condition.RightOperandValue);
            FirstValue = valueObject.FirstValue;
            SecondOperator = valueObject.SecondOperator;
            SecondValue = valueObject.SecondValue;
        }
        public IssueHttpRequestHistoryStatusCodeConditionParamsVM(FormAttributeConditionDto condition) : base(condition)
        {
            var valueObject = JsonConvert.DeserializeObject<IssueHttpRequestHistoryStatusCodeConditionParamsVM>(condition.RightOperandValue);
            FirstValue = valueObject.FirstValue;
            SecondOperator = valueObject.SecondOperator;
            SecondValue = valueObject.SecondValue;
        }

        public IssueHttpRequestHistoryStatusCodeConditionParamsVM(IssueCommentTemplateConditionDto condition) : base(condition)
        {
            var valueObject = JsonConvert.DeserializeObject<IssueHttpRequestHistoryStatusCodeConditionParamsVM>(condition.RightOperandValue);
            FirstValue = valueObject.FirstValue;
            SecondOperator = valueObject.SecondOperator;
            SecondValue = valueObject.SecondValue;
        }

        public IssueHttpRequestHistoryStatusCodeConditionParamsVM(FormDefinitionConditionDto condition) : base(condition)
        {
            var valueObject = JsonConvert.DeserializeObject<IssueHttpRequestHistoryStatusCodeConditionParamsVM>(condition.RightOperandValue);
            FirstValue = valueObject.FirstValue;
            SecondOperator = valueObject.SecondOperator;
            SecondValue = valueObject.SecondValue;
        }

        public CreateIssueHttpRequestHistoryStatusCodeRuleConditionCommand GetCreateRuleConditionCommand()
        {
            // Dereferences RuleId.Value, so RuleId must hold a value. All four builders send the
            // same four values; they differ only in command type and in whether a parent id is
            // attached.
            return new CreateIssueHttpRequestHistoryStatusCodeRuleConditionCommand()
            {
                RuleId = RuleId.Value,
                Operator = Operator,
                FirstValue = FirstValue,
                SecondOperator = SecondOperator,
                SecondValue = SecondValue
            };

        }

        public UpdateIssueHttpRequestHistoryStatusCodeRuleConditionCommand GetUpdateRuleConditionCommand()
        {
            // The update command carries only the comparison values and no RuleId.
            return new UpdateIssueHttpRequestHistoryStatusCodeRuleConditionCommand()
            {
                Operator = Operator,
                FirstValue = FirstValue,
                SecondOperator = SecondOperator,
                SecondValue = SecondValue
            };
        }

        public CreateIssueHttpRequestHistoryStatusCodeWorkflowConditionCommand GetCreateWorkflowConditionCommand()
        {
            // WorkflowId must hold a value here, just as RuleId must in the rule builder.
            return new CreateIssueHttpRequestHistoryStatusCodeWorkflowConditionCommand()
            {
                WorkflowId = WorkflowId.Value,
                Operator = Operator,
                FirstValue = FirstValue,
                SecondOperator = SecondOperator,
                SecondValue = SecondValue
            };

        }

        public UpdateIssueHttpRequestHistoryStatusCodeWorkflowConditionCommand GetUpdateWorkflowConditionCommand()
        {
            // Like the other three commands, this one also sends the base Operator for the first
            // comparison.
            return new UpdateIssueHttpRequestHistoryStatusCodeWorkflowConditionCommand()
            {
                Operator = Operator,
                FirstValue = FirstValue,
                SecondOperator = SecondOperator,
                SecondValue = SecondValue
            };
        }
    }
}
