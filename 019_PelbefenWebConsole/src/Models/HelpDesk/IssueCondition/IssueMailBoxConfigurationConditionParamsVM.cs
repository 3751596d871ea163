/*
 * Holds the list of mailbox configuration ids for a condition of type IssueMailBoxConfiguration.
 * It can be built from a rule, an SLA or a workflow condition DTO. Each constructor passes its DTO
 * to the base class and takes the ids from the JSON in RightOperandValue. Create and update
 * commands are built for rules and for workflows. The create commands also need RuleId or
 * WorkflowId from the base class.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Shared.Helpdesk;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
    public class IssueMailBoxConfigurationConditionParamsVM : BaseConditionParamsVM
    {
        public override int ConditionType
        {
            get { return (int)RuleConditionType.IssueMailBoxConfiguration; }
        }

        /// <summary>
        /// [Required] rejects a null list but accepts an empty one.
        /// </summary>
        [Required(ErrorMessage = "No mailBox configuration has been selected!")]
        [Display(Name = "MailBox configurations")]
        public List<Guid> MailBoxConfigurationIds { get; set; }

        /// <summary>
        /// JsonConvert builds a temporary instance through the parameterless constructor, and only
        /// its id list is kept.
        /// </summary>
        public IssueMailBoxConfigurationConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            this.MailBoxConfigurationIds = JsonConvert.DeserializeObject<IssueMailBoxConfigurationConditionParamsVM>(condition.RightOperandValue).MailBoxConfigurationIds;
        }
        /// <summary>
        /// Same JSON read as the rule constructor, but the base class receives an SLA condition
        /// DTO.
        /// </summary>
        public IssueMailBoxConfigurationConditionParamsVM(SLAConditionDto condition) : base(condition)
        {
            this.MailBoxConfigurationIds = JsonConvert.DeserializeObject<IssueMailBoxConfigurationConditionParamsVM>(condition.RightOperandValue).MailBoxConfigurationIds;
        }
        /// <summary>
        /// Same JSON read as the rule constructor, but for a workflow condition DTO.
        /// </summary>
        public IssueMailBoxConfigurationConditionParamsVM(WorkflowConditionDto condition) : base(condition)
        {
            this.MailBoxConfigurationIds = JsonConvert.DeserializeObject<IssueMailBoxConfigurationConditionParamsVM>(condition.RightOperandValue).MailBoxConfigurationIds;
        }
        /// <summary>
        /// The JsonConvert calls above depend on this constructor. Without it, there would be
        /// several parameterized constructors and no default one for the deserializer to choose.
        /// </summary>
        public IssueMailBoxConfigurationConditionParamsVM() { }
        #region RuleCondition
        /// <summary>
        /// RuleId must already hold a value, because it is read through .Value.
        /// </summary>
        public CreateIssueMailBoxConfigurationRuleConditionCommand GetCreateRuleConditionCommand()
        {
            return new CreateIssueMailBoxConfigurationRuleConditionCommand()
            {
                RuleId = this.RuleId.Value,
                MailBoxConfigurationIds = this.MailBoxConfigurationIds,
            };
        }
        /// <summary>
        /// Sends only the id list, with no rule id.
        /// </summary>
        public UpdateIssueMailBoxConfigurationConditionCommand GetUpdateRuleConditionCommand()
        {
            return new UpdateIssueMailBoxConfigurationConditionCommand()
            {
                MailBoxConfigurationIds = this.MailBoxConfigurationIds,
            };
        }
        #endregion RuleCondition
        #region WorkflowCondition
        /// <summary>
        /// WorkflowId must already hold a value, because it is read through .Value.
        /// </summary>
        public CreateIssueMailBoxConfigurationWorkflowConditionCommand GetCreateWorkflowConditionCommand()
        {
            return new CreateIssueMailBoxConfigurationWorkflowConditionCommand()
            {
                WorkflowId = this.WorkflowId.Value,
                MailBoxConfigurationIds = this.MailBoxConfigurationIds,
            };
        }
        /// <summary>
        /// Sends only the id list, with no workflow id.
        /// </summary>
        public UpdateIssueMailBoxConfigurationWorkflowConditionCommand GetUpdateWorkflowConditionCommand()
        {
            return new UpdateIssueMailBoxConfigurationWorkflowConditionCommand()
            {
                MailBoxConfigurationIds = this.MailBoxConfigurationIds,
            };
        }
        #endregion WorkflowCondition
    }
}
