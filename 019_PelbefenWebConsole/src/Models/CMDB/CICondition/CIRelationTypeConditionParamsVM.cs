/*
 * Describes a form condition that matches a set of CI relation types. A stored
 * FormDefinitionConditionDto is rebuilt by the base constructor plus a JSON read of
 * RightOperandValue, which restores CIRelationTypeIds. The current selection can then be turned
 * into a create or an update command.
 */
using NCalc;
using Newtonsoft.Json;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Models.CMDB.CIRelationType;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;
using Pelbefen.Web.Console.Views;
using Pelbefen.Web.DTO.Core.FormDefinitionCondition;
using Pelbefen.Web.DTO.Core.FormDefinitionCondition.Commands;
using Pelbefen.Web.DTO.Core.FormDefinitionCondition.Queries;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared.Helpdesk;
namespace Pelbefen.Web.Console.Models.CMDB.CICondition
{
    public class CIRelationTypeConditionParamsVM : BaseConditionParamsVM
    {
        /// <summary>
        /// Required fails when the list is null. An empty list is not rejected by this attribute
        /// alone.
        /// </summary>
        [Display(Name = "CI relation types")]
        [Required(ErrorMessage = "No CI relation type has been selected!")]
        public List<Guid> CIRelationTypeIds { get; set; }
        public override int ConditionType => (int)RuleConditionType.CIRelationType;
        public CIRelationTypeConditionParamsVM() { }
        /// <summary>
        /// RightOperandValue is deserialised as this same class, and only CIRelationTypeIds is
        /// taken from the result. Every other field comes from the base constructor.
        /// </summary>
        public CIRelationTypeConditionParamsVM(FormDefinitionConditionDto condition) : base(condition)
        {
            var rightOperandValue = JsonConvert.DeserializeObject<CIRelationTypeConditionParamsVM>(condition.RightOperandValue);

            CIRelationTypeIds = rightOperandValue.CIRelationTypeIds;
        }
        /// <summary>
        /// Needs FormDefinitionId to be set, since .Value throws InvalidOperationException when it
        /// is null. The command is tied to the form definition it belongs to.
        /// </summary>
        public CreateCIRelationTypeFormConditionCommand GetCreateFormConditionCommand()
        {
            var command = new CreateCIRelationTypeFormConditionCommand
            {
                FormDefinitionId = FormDefinitionId.Value,
                CIRelationTypeIds = CIRelationTypeIds
            };

            return command;
        }

        /// <summary>
        /// Only the relation type list is sent. The form definition is not part of the update
        /// command.
        /// </summary>
        public UpdateCIRelationTypeFormConditionCommand GetUpdateFormConditionCommand()
        {
            var command = new UpdateCIRelationTypeFormConditionCommand
            {
                CIRelationTypeIds = CIRelationTypeIds
            };

            return command;
        }
    }
}
