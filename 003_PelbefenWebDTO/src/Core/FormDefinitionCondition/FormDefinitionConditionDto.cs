/*
 * A condition on a form definition, held as an operator with left and right operand strings and an
 * optional integer condition type.
 */
using System;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Core.FormDefinitionCondition
{
    public class FormDefinitionConditionDto : BaseDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public int? ConditionType { get; set; }
        public string Operator { get; set; }
        public string LeftOperandValue { get; set; }
        public string RightOperandValue { get; set; }
        public Guid FormDefinitionId { get; set; }
    }
}
