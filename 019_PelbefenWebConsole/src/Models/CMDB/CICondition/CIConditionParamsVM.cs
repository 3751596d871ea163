/*
 * Describes a form condition that matches selected configuration items, optionally narrowed by a
 * CI type. A stored FormDefinitionConditionDto is read back by letting the base take the common
 * fields. This class then deserialises RightOperandValue as its own type to recover CIIds and
 * CITypeId. The two Get methods turn the current values into create or update commands.
 */
using NCalc;
using Newtonsoft.Json;
using Pelbefen.Shared.Common;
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
    public class CIConditionParamsVM : BaseConditionParamsVM
    {
        [Display(Name = "Configuration items")]
        [Required(ErrorMessage = "No configuration item has been selected!")]
        public List<Guid> CIIds { get; set; }

        [Display(Name = "Configuration item types")]
        public Guid? CITypeId { get; set; }
        /// <summary>
        /// Reports the CI member of RuleConditionType as an int, which separates this condition
        /// from the CI type and relation type variants.
        /// </summary>
        public override int ConditionType => (int)RuleConditionType.CI;
        public CIConditionParamsVM() { }
        /// <summary>
        /// RightOperandValue must hold a JSON object of this same shape. The new instance keeps
        /// only CITypeId and CIIds from it, so any base fields inside the JSON are ignored.
        /// </summary>
        public CIConditionParamsVM(FormDefinitionConditionDto condition) : base(condition)
        {
            var rightOperandValue = JsonConvert.DeserializeObject<CIConditionParamsVM>(condition.RightOperandValue);

            CITypeId = rightOperandValue.CITypeId;
            CIIds = rightOperandValue.CIIds;
        }

        /// <summary>
        /// FormDefinitionId must be set, because .Value on a null Guid? throws
        /// InvalidOperationException. The same list instance is passed on, not a copy.
        /// </summary>
        public CreateCIFormConditionCommand GetCreateFormConditionCommand()
        {
            var command = new CreateCIFormConditionCommand
            {
                FormDefinitionId = FormDefinitionId.Value,
                CIIds = CIIds,
                CITypeId = CITypeId
            };

            return command;
        }

        /// <summary>
        /// Carries no FormDefinitionId, so the update command holds only the selection itself.
        /// </summary>
        public UpdateCIFormConditionCommand GetUpdateFormConditionCommand()
        {
            var command = new UpdateCIFormConditionCommand
            {
                CIIds = CIIds,
                CITypeId = CITypeId
            };

            return command;
        }

    }
}
