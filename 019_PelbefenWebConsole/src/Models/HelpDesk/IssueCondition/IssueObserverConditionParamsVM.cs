/*
 * Holds a field name and a list of person ids for a condition of type IssueObserver. It can be
 * built from a rule condition DTO or a workflow condition DTO. FieldName comes from
 * LeftOperandValue and PersonIds from the JSON in RightOperandValue. Only rule commands are
 * produced, and they use the related-person command types.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Shared.Helpdesk;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Newtonsoft.Json;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
    public class IssueObserverConditionParamsVM : BaseConditionParamsVM
    {
        /// <summary>
        /// Has no validation attribute. It is taken as given from LeftOperandValue and sent
        /// unchanged in both commands.
        /// </summary>
        public string FieldName { get; set; }

        [Required(ErrorMessage = "Persons are required!")]
        [Display(Name = "Persons")]
        public List<Guid> PersonIds { get; set; }
        public override int ConditionType
        {
            get { return (int)RuleConditionType.IssueObserver; }
        }
        public IssueObserverConditionParamsVM() { }
        /// <summary>
        /// The person ids come from a temporary instance that JsonConvert builds through the
        /// parameterless constructor.
        /// </summary>
        public IssueObserverConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            this.FieldName = condition.LeftOperandValue;
            this.PersonIds = JsonConvert.DeserializeObject<IssueObserverConditionParamsVM>(condition.RightOperandValue).PersonIds;
        }
        /// <summary>
        /// Reads the same two values as the rule constructor, but passes a workflow DTO to the base
        /// class.
        /// </summary>
        public IssueObserverConditionParamsVM(WorkflowConditionDto condition) : base(condition)
        {
            this.FieldName = condition.LeftOperandValue;
            this.PersonIds = JsonConvert.DeserializeObject<IssueObserverConditionParamsVM>(condition.RightOperandValue).PersonIds;
        }
        /// <summary>
        /// Reads RuleId.Value even when the instance was built from a WorkflowConditionDto, so
        /// RuleId must hold a value before this is called.
        /// </summary>
        public CreateIssueRelatedPersonRuleConditionCommand GetCreateRuleConditionCommand()
        {
            return new CreateIssueRelatedPersonRuleConditionCommand()
            {
                RuleId = RuleId.Value,
                FieldName = this.FieldName,
                PersonIds = this.PersonIds,
            };
        }
        /// <summary>
        /// Sends the field name and person ids with no rule id.
        /// </summary>
        public UpdateIssueRelatedPersonRuleConditionCommand GetUpdateRuleConditionCommand()
        {
            return new UpdateIssueRelatedPersonRuleConditionCommand()
            {
                FieldName = this.FieldName,
                PersonIds = this.PersonIds,
            };
        }
    }
}
