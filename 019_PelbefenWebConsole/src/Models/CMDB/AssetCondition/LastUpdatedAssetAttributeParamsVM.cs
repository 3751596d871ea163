/*
 * Parameters for a rule condition on the last updated asset attributes, holding the chosen
 * attribute ids as strings. Like the protocol condition, it reads a stored condition's
 * RightOperandValue JSON back into this class. Its Get methods then copy the ids into create or
 * update commands.
 */
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.Web.Console.Models.CMDB.AssetCondition
{
    public class LastUpdatedAssetAttributeParamsVM : BaseConditionParamsVM
    {
        public override int ConditionType { get => 93; }

        /// <summary>
        /// Required fails only on a null list, so an empty list passes validation.
        /// </summary>
        [Required(ErrorMessage = "Protocol type is not selected!")]
        public List<string> SelectedAttributeIds { get; set; }


        public LastUpdatedAssetAttributeParamsVM() { }

        public LastUpdatedAssetAttributeParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            // Only SelectedAttributeIds is taken from the JSON. The base constructor handles the
            // rest of the condition.
            var rightOperand = JsonConvert.DeserializeObject<LastUpdatedAssetAttributeParamsVM>(condition.RightOperandValue);
            SelectedAttributeIds = rightOperand.SelectedAttributeIds;
        }
      

        public CreateLastUpdatedAssetAttributeConditionCommand GetCreateRuleConditionCommand()
        {
            // The command receives the same list instance, not a copy, and needs RuleId to hold a
            // value.
            var command = new CreateLastUpdatedAssetAttributeConditionCommand
            {
                RuleId = RuleId.Value,
                SelectedAttributeIds = SelectedAttributeIds
            };
            return command;
        }
        public UpdateLastUpdatedAssetAttributeConditionCommand GetUpdateRuleConditionCommand()
        {
            var command = new UpdateLastUpdatedAssetAttributeConditionCommand
            {   
                SelectedAttributeIds = SelectedAttributeIds
            };
            return command;
        }       
    }
}
