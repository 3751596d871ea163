/*
 * Holds the asset type identifiers and a field name of an issue asset type condition, and moves
 * them between rule or workflow condition DTOs and commands. Both DTO constructors parse the
 * RightOperandValue JSON as this class to get AssetTypeIds and take FieldName from the left
 * operand as plain text. Rule commands are produced by AutoMapper and then given the list
 * explicitly; workflow commands are filled by hand.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;
using Pelbefen.Shared.Helpdesk;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
    public class IssueAssetTypeConditionParamsVM : BaseConditionParamsVM
    {
        public string FieldName { get; set; }

        public override int ConditionType => (int)RuleConditionType.IssueAssetType;

        /// <summary>
        /// Only a null list fails RequiredAttribute; an empty list is accepted.
        /// </summary>
        [Display(Name = "Asset type")]
        [Required(ErrorMessage = "Asset type is required!")]
        public List<Guid> AssetTypeIds { get; set; }

        public IssueAssetTypeConditionParamsVM()
        {
        }

        public IssueAssetTypeConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            this.AssetTypeIds = JsonConvert.DeserializeObject<IssueAssetTypeConditionParamsVM>(condition.RightOperandValue).AssetTypeIds;
            this.FieldName = condition.LeftOperandValue;
        }

        public IssueAssetTypeConditionParamsVM(WorkflowConditionDto condition) : base(condition)
        {
            this.AssetTypeIds = JsonConvert.DeserializeObject<IssueAssetTypeConditionParamsVM>(condition.RightOperandValue).AssetTypeIds;
            this.FieldName = condition.LeftOperandValue;
        }

        /// <summary>
        /// Setting AssetTypeIds after Map makes sure the command holds this instance's list,
        /// regardless of how the mapping treats that member.
        /// </summary>
        public CreateIssueAssetTypeRuleConditionCommand GetCreateCommand(IMapper mapper)
        {
            var command = mapper.Map<CreateIssueAssetTypeRuleConditionCommand>(this);
            command.AssetTypeIds = this.AssetTypeIds;
            return command;
        }
        public UpdateIssueAssetTypeConditionCommand GetUpdateCommand(IMapper mapper)
        {
            var command = mapper.Map<UpdateIssueAssetTypeConditionCommand>(this);
            command.AssetTypeIds = this.AssetTypeIds;
            return command;
        }



        /// <summary>
        /// WorkflowId is read through Value, so it must be set first.
        /// </summary>
        public CreateIssueAssetTypeWorkflowConditionCommand GetCreateWorkflowConditionCommand()
        {
            return new CreateIssueAssetTypeWorkflowConditionCommand()
            {
                AssetTypeIds = this.AssetTypeIds,
                FieldName = this.FieldName,
                WorkflowId = this.WorkflowId.Value
            };
        }

        /// <summary>
        /// The update carries the list and the field name but no workflow identifier.
        /// </summary>
        public UpdateIssueAssetTypeWorkflowConditionCommand GetUpdateWorkflowConditionCommand()
        {
            return new UpdateIssueAssetTypeWorkflowConditionCommand()
            {
                AssetTypeIds = this.AssetTypeIds,
                FieldName = this.FieldName,
            };
        }

    }
}
