/*
 * Parameters for a rule condition on the last generated asset protocol: the selected protocol
 * types and two flags about the transfer protocol. Loading from a stored condition deserializes
 * its RightOperandValue JSON into this same class and copies the three values. The two Get methods
 * then turn the current values into create or update commands.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.Web.Console.Models.CMDB.AssetCondition
{
    public class LastGeneratedAssetProtocolParamsVM : BaseConditionParamsVM
    {
        /// <summary>
        /// A fixed type code that every instance returns, whatever its state.
        /// </summary>
        public override int ConditionType { get => 83; }

        [Required(ErrorMessage = "Protocol type is not selected!")]
        public List<string> SelectedProtocolTypes { get; set; }
        public bool IsTransferProtocolRelatedToUsedBy { get; set; } = false;
        public bool IsTransferProtocolRelatedToOldUsedBy { get; set; } = false;


        public LastGeneratedAssetProtocolParamsVM() { }

        public LastGeneratedAssetProtocolParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            // The JSON must use this class's property names. If RightOperandValue is the JSON
            // literal null, rightOperand is null and the copies below throw
            // NullReferenceException.
            var rightOperand = JsonConvert.DeserializeObject<LastGeneratedAssetProtocolParamsVM>(condition.RightOperandValue);
            SelectedProtocolTypes = rightOperand.SelectedProtocolTypes;
            IsTransferProtocolRelatedToUsedBy = rightOperand.IsTransferProtocolRelatedToUsedBy;
            IsTransferProtocolRelatedToOldUsedBy = rightOperand.IsTransferProtocolRelatedToOldUsedBy;     
        }
      

        public CreateLastGeneratedAssetProtocolConditionCommand GetCreateRuleConditionCommand()
        {
            // RuleId must hold a value here. The list is passed on as the same instance.
            var command = new CreateLastGeneratedAssetProtocolConditionCommand
            {
                RuleId = RuleId.Value,
                ProtocolTypes = SelectedProtocolTypes,
                IsTransferProtocolRelatedToUsedBy = IsTransferProtocolRelatedToUsedBy,
                IsTransferProtocolRelatedToOldUsedBy = IsTransferProtocolRelatedToOldUsedBy
            };
            return command;
        }
        public UpdateLastGeneratedAssetProtocolConditionCommand GetUpdateRuleConditionCommand()
        {
            // Unlike the create command, this one carries no RuleId, only the three values.
            var command = new UpdateLastGeneratedAssetProtocolConditionCommand
            {   
                ProtocolTypes = SelectedProtocolTypes,
                IsTransferProtocolRelatedToUsedBy = IsTransferProtocolRelatedToUsedBy,
                IsTransferProtocolRelatedToOldUsedBy = IsTransferProtocolRelatedToOldUsedBy
            };
            return command;
        }       
    }
}
