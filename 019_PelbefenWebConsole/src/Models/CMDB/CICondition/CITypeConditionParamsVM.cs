/*
 * Describes a form condition that matches a set of CI types. Its constructor from a
 * FormDefinitionConditionDto lets the base read the common fields, then restores CITypeIds from
 * the JSON in RightOperandValue. GetCreateFormConditionCommand and GetUpdateFormConditionCommand
 * copy the selection into the matching command objects.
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
    public class CITypeConditionParamsVM : BaseConditionParamsVM
    {
        [Display(Name = "CI types")]
        [Required(ErrorMessage = "No CI type has been selected!")]
        public List<Guid> CITypeIds { get; set; }
        /// <summary>
        /// Reports the CIType member of RuleConditionType as an int, which separates this condition
        /// from the CI and relation type variants.
        /// </summary>
        public override int ConditionType => (int)RuleConditionType.CIType;
        public CITypeConditionParamsVM() { }
        /// <summary>
        /// The JSON in RightOperandValue is read as a CITypeConditionParamsVM, and only its
        /// CITypeIds list is kept on this instance.
        /// </summary>
        public CITypeConditionParamsVM(FormDefinitionConditionDto condition) : base(condition)
        {
            var rightOperandValue = JsonConvert.DeserializeObject<CITypeConditionParamsVM>(condition.RightOperandValue);

            CITypeIds = rightOperandValue.CITypeIds;
        }
        /// <summary>
        /// Dereferences FormDefinitionId.Value, so a null id throws InvalidOperationException
        /// before any command is built.
        /// </summary>
        public CreateCITypeFormConditionCommand GetCreateFormConditionCommand()
        {
            var command = new CreateCITypeFormConditionCommand
            {
                FormDefinitionId = FormDefinitionId.Value,
                CITypeIds = CITypeIds
            };

            return command;
        }

        /// <summary>
        /// Unlike the create command, the update command carries only CITypeIds.
        /// </summary>
        public UpdateCITypeFormConditionCommand GetUpdateFormConditionCommand()
        {
            var command = new UpdateCITypeFormConditionCommand
            {
                CITypeIds = CITypeIds
            };

            return command;
        }
    }
}
