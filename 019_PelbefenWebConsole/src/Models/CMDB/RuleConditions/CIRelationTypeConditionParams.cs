/*
 * View model for a rule condition that matches CI relation types by id. The field name is fixed.
 * The id list comes from the JSON right operand of a stored condition, or from binding. Both
 * command builders pass the list through as is.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.CMDB.RuleConditionDefinitions.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;


namespace Pelbefen.Web.Console.Models.CMDB.RuleConditions
{
    public class CIRelationTypeConditionParams : BaseConditionParamsVM
    {
        public string FieldName { get; set; }

        /// <summary>
        /// CI relation type ids.
        /// </summary>
        /// <example>4cf4b3da-f4e4-ee11-9b0a-00e04c9e3b07</example>
        [Required(ErrorMessage = "CI relation type is required!")]
        public List<Guid> CIRelationTypeIds { get; set; }

        public override int ConditionType => (int)Pelbefen.Shared.Helpdesk.RuleConditionType.CMDBCIRelationType;

        public CIRelationTypeConditionParams()
        {
            // Both constructors use this fixed name, so the stored left operand is never read
            // back.
            FieldName = "CIRelationType.Id";
        }

        public CIRelationTypeConditionParams(RuleConditionDefinitionDto condition) : base(condition)
        {
            FieldName = "CIRelationType.Id";
            // Only CIRelationTypeIds is kept from the JSON right operand, e.g.
            // {"CIRelationTypeIds":["..."]}; JSON null would make this line throw.
            CIRelationTypeIds = Newtonsoft.Json.JsonConvert.DeserializeObject<CIRelationTypeConditionParams>(condition.RightOperandValue).CIRelationTypeIds;
        }

        public CreateCIRelationTypeConditionCommand GetCreateRuleConditionCommand()
        {
            var command = new CreateCIRelationTypeConditionCommand
            {
                RuleId = RuleId.Value,
                FieldName = FieldName,
                CIRelationTypeIds = CIRelationTypeIds,
            };

            return command;
        }

        public UpdateCIRelationTypeConditionCommand GetUpdateRuleConditionCommand()
        {
            // The update command carries only the ids, not the field name or rule id.
            var command = new UpdateCIRelationTypeConditionCommand
            {
                CIRelationTypeIds = CIRelationTypeIds,
            };

            return command;
        }

    }
}
