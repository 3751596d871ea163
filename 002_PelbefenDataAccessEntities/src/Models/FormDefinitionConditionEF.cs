
/*
 * Stores one condition on a whole form definition: an operator with left and right literal
 * operands, a nullable condition type and the required Id of its form.
 */
namespace Pelbefen.DataAccess.Entities.Models
{
    using System;
    
    public partial class FormDefinitionConditionEF : HorizonEntityBase
    {
        public string Name { get; set; }
        public Nullable<int> ConditionType { get; set; }
        public string Operator { get; set; }
        public string LeftOperandValue { get; set; }
        public string RightOperandValue { get; set; }
        public System.Guid FormDefinitionId { get; set; }
    
        public FormDefinitionEF FormDefinition { get; set; }
    }
}
