/*
 * Holds the communication channel list for an issue condition and moves it between stored
 * condition DTOs and command objects for rules, SLAs and workflows. Each DTO constructor lets the
 * base class take the shared fields, then parses the DTO's RightOperandValue JSON as an instance
 * of this same class and keeps only its CommunicationChannelIds. The Get methods copy that list
 * into a create or update command. Create commands also read nullable base properties through
 * .Value, so those must be set first or an InvalidOperationException is thrown.
 */
using Newtonsoft.Json;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.DTO.Core.FormAttributeCondition;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
    public class CommunicationChannelConditionParamsVM : BaseConditionParamsVM
    {
        /// <summary>
        /// RequiredAttribute only rejects a null list here, so an empty list passes validation and
        /// reaches the commands unchanged.
        /// </summary>
        [Display(Name = "Communication channels")]
        [Required(ErrorMessage = "No communication channel has been selected!")]
        public List<Guid> CommunicationChannelIds { get; set; }

        public override int ConditionType => (int)RuleConditionType.IssueCommunicationChannel;

        public CommunicationChannelConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            // Json.NET builds the temporary object through the parameterless constructor, so a
            // right operand such as {"CommunicationChannelIds":[...]} yields that list, while JSON
            // without the property leaves the list null.
            CommunicationChannelIds = JsonConvert.DeserializeObject<CommunicationChannelConditionParamsVM>(condition.RightOperandValue).CommunicationChannelIds;
        }

        public CommunicationChannelConditionParamsVM(SLAConditionDto condition) : base(condition)
        {
            CommunicationChannelIds = JsonConvert.DeserializeObject<CommunicationChannelConditionParamsVM>(condition.RightOperandValue).CommunicationChannelIds;
        }

        public CommunicationChannelConditionParamsVM(WorkflowConditionDto condition) : base(condition)
        {
            CommunicationChannelIds = JsonConvert.DeserializeObject<CommunicationChannelConditionParamsVM>(condition.RightOperandValue).CommunicationChannelIds;
        }

        public CommunicationChannelConditionParamsVM(FormAttributeConditionDto condition) : base(condition)
        {
            CommunicationChannelIds = JsonConvert.DeserializeObject<CommunicationChannelConditionParamsVM>(condition.RightOperandValue).CommunicationChannelIds;
        }


        /// <summary>
        /// Needed by the JSON parsing in the other constructors, which creates instances of this
        /// class without any DTO.
        /// </summary>
        public CommunicationChannelConditionParamsVM() { }

        /// <summary>
        /// Throws if RuleId is null, because its Value is read while building the command.
        /// </summary>
        public CreateCommunicationChannelRuleConditionCommand GetCreateRuleConditionCommand()
        {
            return new CreateCommunicationChannelRuleConditionCommand()
            {
                CommunicationChannelIds = this.CommunicationChannelIds,
                RuleId = this.RuleId.Value,
            };
        }

        /// <summary>
        /// Update commands for rules, SLAs and workflows carry only the channel list; no rule, SLA
        /// or workflow identifier is copied into them.
        /// </summary>
        public UpdateCommunicationChannelConditionCommand GetUpdateRuleConditionCommand()
        {
            return new UpdateCommunicationChannelConditionCommand()
            {
                CommunicationChannelIds = this.CommunicationChannelIds,
            };
        }

        /// <summary>
        /// SLAConditionActionTypeId is cast straight to SLAConditionActionType without a range
        /// check, and both it and SLADefinitionId must be non-null.
        /// </summary>
        public CreateCommunicationChannelSLAConditionCommand GetCreateSLAConditionCommand()
        {
            return new CreateCommunicationChannelSLAConditionCommand()
            {
                CommunicationChannelIds = this.CommunicationChannelIds,
                ActionType = (SLAConditionActionType)this.SLAConditionActionTypeId.Value,
                SLADefinitionId = this.SLADefinitionId.Value,
            };
        }

        public UpdateCommunicationChannelSLAConditionCommand GetUpdateSLAConditionCommand()
        {
            return new UpdateCommunicationChannelSLAConditionCommand()
            {
                CommunicationChannelIds = this.CommunicationChannelIds,
            };
        }

        /// <summary>
        /// WorkflowId must be set before this is called.
        /// </summary>
        public CreateCommunicationChannelWorkflowConditionCommand GetCreateWorkflowConditionCommand()
        {
            return new CreateCommunicationChannelWorkflowConditionCommand()
            {
                CommunicationChannelIds = this.CommunicationChannelIds,
                WorkflowId = this.WorkflowId.Value
            };
        }

        public UpdateCommunicationChannelWorkflowConditionCommand GetUpdateWorkflowConditionCommand()
        {
            return new UpdateCommunicationChannelWorkflowConditionCommand()
            {
                CommunicationChannelIds = this.CommunicationChannelIds,
            };
        }

    }
}
