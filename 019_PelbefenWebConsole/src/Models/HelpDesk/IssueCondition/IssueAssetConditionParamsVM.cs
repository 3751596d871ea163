/*
 * Holds a list of asset identifiers and a field name for an issue asset condition, and moves them
 * between rule, SLA, workflow and form attribute condition DTOs and the matching commands. Every
 * DTO constructor parses the RightOperandValue JSON as this class to get AssetIds. All but the
 * form attribute constructor also take FieldName from the left operand as plain text. Rule
 * commands are built by AutoMapper from this object, while workflow, SLA and form attribute
 * commands are filled by hand from this class and its base properties.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;
using Pelbefen.Shared.Helpdesk;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Core.FormAttributeCondition;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
    public class IssueAssetConditionParamsVM : BaseConditionParamsVM
    {
        public string FieldName { get; set; }

        public override int ConditionType => (int)RuleConditionType.IssueAsset;

        /// <summary>
        /// RequiredAttribute rejects only a null list; an empty list passes.
        /// </summary>
        [Display(Name = "Asset")]
        [Required(ErrorMessage = "Assetis required!")]
        public List<Guid> AssetIds { get; set; }

        public IssueAssetConditionParamsVM()
        {
        }

        public IssueAssetConditionParamsVM(SLAConditionDto condition) : base(condition)
        {
            this.AssetIds = JsonConvert.DeserializeObject<IssueAssetConditionParamsVM>(condition.RightOperandValue).AssetIds;
            this.FieldName = condition.LeftOperandValue;
        }

        /// <summary>
        /// FieldName is not set from this DTO, so it stays null after a form attribute condition is
        /// loaded.
        /// </summary>
        public IssueAssetConditionParamsVM(FormAttributeConditionDto condition) : base(condition)
        {
            this.AssetIds = JsonConvert.DeserializeObject<IssueAssetConditionParamsVM>(condition.RightOperandValue).AssetIds;
        }

        public IssueAssetConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            this.AssetIds = JsonConvert.DeserializeObject<IssueAssetConditionParamsVM>(condition.RightOperandValue).AssetIds;
            this.FieldName = condition.LeftOperandValue;
        }

        public IssueAssetConditionParamsVM(WorkflowConditionDto condition) : base(condition)
        {
            this.AssetIds = JsonConvert.DeserializeObject<IssueAssetConditionParamsVM>(condition.RightOperandValue).AssetIds;
            this.FieldName = condition.LeftOperandValue;

        }

        /// <summary>
        /// AssetIds is assigned after mapping, so the command always ends up with this instance's
        /// list, whatever the mapping configuration does with that member.
        /// </summary>
        public CreateIssueAssetRuleConditionCommand GetCreateCommand(IMapper mapper)
        {
            var command = mapper.Map<CreateIssueAssetRuleConditionCommand>(this);
            command.AssetIds = this.AssetIds;
            return command;
        }
        public UpdateIssueAssetConditionCommand GetUpdateCommand(IMapper mapper)
        {
            var command = mapper.Map<UpdateIssueAssetConditionCommand>(this);
            command.AssetIds = this.AssetIds;
            return command;
        }

        /// <summary>
        /// WorkflowId must be non-null; both AssetIds and FieldName travel with the create and
        /// update workflow commands.
        /// </summary>
        public CreateIssueAssetWorkflowConditionCommand GetCreateWorkflowConditionCommand()
        {
            return new CreateIssueAssetWorkflowConditionCommand()
            {
                AssetIds = this.AssetIds,
                FieldName = this.FieldName,
                WorkflowId = this.WorkflowId.Value
            };
        }

        public UpdateIssueAssetWorkflowConditionCommand GetUpdateWorkflowConditionCommand()
        {
            return new UpdateIssueAssetWorkflowConditionCommand()
            {
                AssetIds = this.AssetIds,
                FieldName = this.FieldName,
            };
        }

        #region Form Attribute Conditions

        /// <summary>
        /// Name and Operator come from the base class; only assets, name and operator are copied.
        /// </summary>
        public CreateIssueAssetFormAttributeConditionCommand GetCreateIssueAssetFormAttributeConditionCommand()
        {
            return new CreateIssueAssetFormAttributeConditionCommand()
            {
                AssetIds = this.AssetIds,
                Name = this.Name,
                Operator = this.Operator
            };
        }

        /// <summary>
        /// A null Id becomes its type's default value instead of throwing, unlike the Value reads
        /// in the create methods.
        /// </summary>
        public UpdateIssueAssetFormAttributeConditionCommand GetUpdateIssueAssetFormAttributeConditionCommand()
        {
            return new UpdateIssueAssetFormAttributeConditionCommand()
            {
                AssetIds = this.AssetIds,
                Name = this.Name,
                Operator = this.Operator,
                Id = this.Id.GetValueOrDefault()
            };
        }

        #endregion

        #region SLA Conditions
        /// <summary>
        /// SLADefinitionId and SLAConditionActionTypeId must both be non-null; the latter is cast
        /// straight to SLAConditionActionType.
        /// </summary>
        public CreateIssueAssetSLAConditionCommand GetCreateSLAConditionCommand()
        {
            return new CreateIssueAssetSLAConditionCommand()
            {
                AssetIds = this.AssetIds,
                SLADefinitionId = this.SLADefinitionId.Value,
                ActionType = (SLAConditionActionType)this.SLAConditionActionTypeId.Value,
                FieldName = this.FieldName
            };
        }

        /// <summary>
        /// Only AssetIds is copied for an SLA update; FieldName is left out.
        /// </summary>
        public UpdateIssueAssetSLAConditionCommand GetUpdateSLAConditionCommand()
        {
            return new UpdateIssueAssetSLAConditionCommand()
            {
                AssetIds = this.AssetIds,
            };
        }
        #endregion

    }
}
